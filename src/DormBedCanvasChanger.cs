/*
 * When the player's character enters and the Quest flag reads 1, this hands m_canvasGroup to the
 * dorm bed's ChangeFrame and hides itself 0.2 seconds later.
 */
using UnityEngine;

public class DormBedCanvasChanger : MonoBehaviour
{
    public ChangeFrame m_dormBed;
    public CanvasGroup m_canvasGroup;
    private int questStatus = 0;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            // If the flag is missing, questStatus keeps its previous value, which starts at 0, so
            // a missing flag counts as not done.
            if (Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Quest") != null) 
            {
                questStatus = (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Quest");
            }
            
            if (questStatus == 1)
            {
                m_dormBed.canvasGroup = m_canvasGroup;
                Invoke("DeactivateSelf", 0.2f);
            }

            if (questStatus == 0)
            {
                return;
            }
        }
    }
    
    void DeactivateSelf()
    {
        this.gameObject.SetActive(false);
    }
}
