using UnityEngine;

public class AICountStarter : MonoBehaviour
{
    public TriggerType m_type;                  // Set enum type of Damage Trigger
    public AISystem m_NPC;                      // Serialized AI to set bool startCount to true
    public bool m_runUpdate = false;            // Checks for AI Flag to begin counter

    private AISystem m_AISystem;                // Private AI system to regularly grab component
    private CharacterMovement m_characterMovement;
    
    // Update is called once per frame
    void Update()
    {
        if (m_runUpdate && (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("AI") == 1)
        {
            m_NPC.startCount = true;
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("AI", 0);
        }
    }

    // ON TRIGGER STAY - once in collider
    void OnTriggerStay2D(Collider2D other)
    {
        if (m_type == TriggerType.NPC)
        {
            if (m_AISystem == null)
            {
                m_AISystem = other.GetComponent<AISystem>();
            }
            // if can grab AISystem component, count down
            if (m_AISystem != null)
            {
                if (!m_AISystem.startCount)
                {
                    m_AISystem.startCount = true;
                    Invoke("DisableSelf", 0.2f);
                }
            }
        }
        if (m_type == TriggerType.MainCharacter)
        {
            if (m_characterMovement == null)
            {
                m_characterMovement = other.GetComponent<CharacterMovement>();
            }
            // if can grab CharacterMovement component, start the NPC count down
            if (m_characterMovement != null)
            {
                if (!m_NPC.startCount)
                {
                    m_NPC.startCount = true;
                    Invoke("DisableSelf", 0.2f);
                }
            }
        }
        
        if (m_type == TriggerType.InfiniteNPC)
        {
            if (other.GetComponent<AISystem>() != null)
            {
                other.GetComponent<AISystem>().startCount = true;
            }
        }
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
