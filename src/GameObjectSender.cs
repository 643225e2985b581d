/*
 * When the player's character enters, this registers m_gameObject with the game manager and hides
 * itself 0.2 seconds later.
 */
using UnityEngine;

public class GameObjectSender : MonoBehaviour
{
    public GameObject m_gameObject;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            Singleton<GameManager>.Instance.SetGameObject(m_gameObject);
            Invoke("DisableSelf", 0.2f);
        }
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
