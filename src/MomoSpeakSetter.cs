/*
 * When the player's character enters, this stores m_momoSpeakInt under the MomoSpeak dialogue key
 * and hides itself 0.2 seconds later.
 */
using UnityEngine;

public class MomoSpeakSetter : MonoBehaviour
{
    public int m_momoSpeakInt;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoSpeak", m_momoSpeakInt);
            Invoke("DisableSelf", 0.2f);
        }
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
