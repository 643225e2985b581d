/*
 * While the player's CharacterMovement overlaps this trigger and the set condition holds,
 * activates an optional GameObject and an optional NPC, passes m_startCount to the NPC and
 * disables itself 0.2 s later. Default acts at once. AfterQuest needs the "Quest" flag to equal 1.
 * FlagCondition needs the named flag to equal m_flagValue.
 */
using DialogueSystem;
using UnityEngine;

public class ObjectActivator : MonoBehaviour
{
    public ConditionType m_conditionType;
    public AISystem m_NPC;
    public GameObject m_gameObject;
    public string m_flagName;
    public int m_flagValue;
    public bool m_startCount;

    private int m_flagStatus;
    private int m_questStatus;

	void OnTriggerStay2D(Collider2D other)
	{
        if (other.GetComponent<CharacterMovement>() != null)
        {
            if(m_conditionType == ConditionType.Default)
            {
                ActivateGameObject();
            }
            if (m_conditionType == ConditionType.AfterQuest)
            {                
                m_questStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Quest");
                // A quest value of 0 keeps the trigger waiting, and it is checked again on the
                // next physics step while the player stays inside.
                if (m_questStatus == 0)
                {
                    return;
                }
                if (m_questStatus == 1)
                {
                    ActivateGameObject();
                }
            }
            // A null flag name skips this branch entirely, so the trigger never fires.
            if(m_conditionType == ConditionType.FlagCondition && m_flagName != null)
            {
                m_flagStatus = (int)Singleton<DialogueMgr>.Instance.GetFlagValue(m_flagName);
                if (m_flagStatus == m_flagValue)
                {
                    ActivateGameObject();
                }
            }
        }
	}

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }

    void ActivateGameObject()
    {
        // Each target is null-checked on its own, so the trigger can activate one, both or
        // neither.
        if(m_gameObject != null)
        {
            m_gameObject.SetActive(true);
        }
        if(m_NPC != null)
        {
            m_NPC.gameObject.SetActive(true);
            // startCount is copied from this trigger's m_startCount every time it fires.
            m_NPC.startCount = m_startCount;
        }
        // Stay callbacks keep arriving until the deactivation, so activation may repeat within
        // those 0.2 s, re-applying the same state.
        Invoke("DisableSelf", 0.2f);
    }
}
