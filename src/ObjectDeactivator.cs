/*
 * When the player's CharacterMovement enters the trigger and the set condition holds, deactivates
 * m_gameObject and then this trigger after 0.2 s. The conditions are Default, AfterQuest ("Quest"
 * equals 1) and FlagCondition (the named flag equals m_flagValue).
 */
using DialogueSystem;
using UnityEngine;

public class ObjectDeactivator : MonoBehaviour
{
    public ConditionType m_conditionType;
    public GameObject m_gameObject;
    public string m_flagName;
    public int m_flagValue;

    private int m_flagStatus;
    private int m_questStatus;

    /// <summary>
    /// This check runs only at the moment of entry. If the condition becomes true while the player
    /// is already inside, nothing happens until the player leaves and enters again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            if (m_conditionType == ConditionType.Default)
            {
                DeactivateGameObject();
            }
            if (m_conditionType == ConditionType.AfterQuest)
            {
                m_questStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Quest");
                // A quest value of 0 returns without acting, and this trigger stays active for a
                // later entry.
                if (m_questStatus == 0)
                {
                    return;
                }
                if (m_questStatus == 1)
                {
                    DeactivateGameObject();
                }
            }
            if (m_conditionType == ConditionType.FlagCondition && m_flagName != null)
            {
                m_flagStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue(m_flagName);
                if (m_flagStatus == m_flagValue)
                {
                    DeactivateGameObject();
                }
            }
        }
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }

    void DeactivateGameObject()
    {
        // m_gameObject has no null check, so it must be assigned.
        m_gameObject.SetActive(false);
        Invoke("DisableSelf", 0.2f);
    }
}
