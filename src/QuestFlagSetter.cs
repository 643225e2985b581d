/*
 * Each time the player's CharacterMovement enters, overwrites the bed ChangeFrame's m_questFlag
 * with newQuestFlagValue. The trigger stays active, so entering again writes it again.
 */
using UnityEngine;

public class QuestFlagSetter : MonoBehaviour
{
    public ChangeFrame m_dormBed;
    public int newQuestFlagValue;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<CharacterMovement>() != null)
        {
            m_dormBed.m_questFlag = newQuestFlagValue;
        }
    }
}
