/*
 * When the player enters and the spawn point is inactive, activates the spawn point, hides the
 * optional blocker and turns this trigger off 0.2 s later.
 */
using UnityEngine;

public class SpawnPointActivator : MonoBehaviour
{
    public SpawnPoint m_spawnPoint;
    public Blocker m_blocker;
    private void OnTriggerEnter2D(Collider2D other)
    {
        // If the spawn point is already active in the hierarchy, the entry is ignored and the
        // trigger stays on.
        if (other.GetComponent<CharacterMovement>() != null && !m_spawnPoint.gameObject.activeInHierarchy)
        {
            m_spawnPoint.gameObject.SetActive(true);
            if (m_blocker != null)
            {
                m_blocker.gameObject.SetActive(false);
            }
            Invoke("DisableSelf", 0.2f);
        }
    }
    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
