/*
 * When the player's character enters, this deactivates the game manager's blockers and hides
 * itself 0.2 seconds later, but only if its condition holds. Default always passes. AfterQuest
 * needs the Quest flag to be 1. FlagCondition needs the named flag to equal m_flagValue.
 */
using UnityEngine;

public class BlockerDeactivator : MonoBehaviour
{
    public ConditionType m_conditionType;
    public string m_flagName;
    public int m_flagValue;
    
    private int m_flagStatus;
    private int m_questStatus;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            if (m_conditionType == ConditionType.Default)
            {
                Singleton<GameManager>.Instance.DeactivateBlockers();
                Invoke("DisableSelf", 0.2f);
            }

            if (m_conditionType == ConditionType.AfterQuest)
            {
                // For AfterQuest, any Quest value other than 1 leaves the blockers in place and
                // the trigger active, so entering again re-checks the flag.
                m_questStatus = (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Quest");
                if (m_questStatus == 1)
                {
                    Singleton<GameManager>.Instance.DeactivateBlockers();
                    Invoke("DisableSelf", 0.2f);
                }

                if (m_questStatus == 0)
                {
                    return;
                }
            }

            if (m_conditionType == ConditionType.FlagCondition)
            {
                // If no flag name is set, this condition never passes and the trigger stays
                // active.
                if (m_flagName != null)
                {
                    m_flagStatus = (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue(m_flagName);
                    if (m_flagStatus == m_flagValue)
                    {
                        Singleton<GameManager>.Instance.DeactivateBlockers();
                        Invoke("DisableSelf", 0.2f);
                    }
                }
            }
        }
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
