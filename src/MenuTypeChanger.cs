/*
 * While the player's CharacterMovement overlaps this trigger and the set condition holds, writes
 * the chosen menu type and target spawn point into a ChangeFrame, then turns itself off after 0.2
 * s. Default always passes. AfterQuest needs the "Quest" flag to equal 1. FlagCondition needs the
 * named flag to equal m_flagValue.
 */
using DialogueSystem;
using UnityEngine;

public class MenuTypeChanger : MonoBehaviour
{
    public ConditionType m_conditionType;
    public MenuType m_menuType;
    public ChangeFrame m_changeFrame;
    public SpawnPoint m_targetSpawnPoint;
    public string m_flagName;
    public int m_flagValue;

    private int m_flagStatus;
    private int m_questStatus;

    /// <summary>
    /// OnTriggerStay2D runs each physics step during the overlap, so a condition that becomes true
    /// while the player is already inside still fires.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            if (m_conditionType == ConditionType.Default)
            {
                ChangeMenu();
            }
            if (m_conditionType == ConditionType.AfterQuest)
            {
                m_questStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Quest");
                // A quest value of 0 leaves the trigger active so it is checked again on the next
                // step. Any value other than 1 also does nothing.
                if (m_questStatus == 0)
                {
                    return;
                }
                if (m_questStatus == 1)
                {
                    ChangeMenu();
                }
            }
            if (m_conditionType == ConditionType.FlagCondition && m_flagName != null)
            {
                m_flagStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue(m_flagName);
                if (m_flagStatus == m_flagValue)
                {
                    ChangeMenu();
                }
            }
        }
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }

    void ChangeMenu()
    {
        m_changeFrame.m_menuType = m_menuType;
        m_changeFrame.m_target = m_targetSpawnPoint;
        // Invoke finds the method by its string name, so renaming DisableSelf means changing this
        // string too.
        Invoke("DisableSelf", 0.2f);
    }
}
