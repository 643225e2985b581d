using UnityEngine;

/// <summary>
/// A blob's health; Damage lowers it and destroys the blob at zero.
/// </summary>
public class BlobHealth : MonoBehaviour
{
    [SerializeField]
    private float m_health = 1f;

    public void Damage(float amount)
    {
        m_health -= amount;
        if (m_health <= 0)
            Destroy(gameObject);
    }
}
