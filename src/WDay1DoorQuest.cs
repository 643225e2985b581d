/*
 * On interaction, checks the Keys flag. With no keys (missing or 0), it plays a doorknob sound and
 * starts m_cutscene, activating its object first if needed. With Keys at 1, it plays the door
 * sound, sets MomoSpeak to 2, changes to m_target's frame and hides the door.
 */
using DialogueSystem;
using UnityEngine;

public class WDay1DoorQuest : BaseUI
{
    public Cutscene m_cutscene;
    public SpawnPoint m_target;
    
    public override void Interact(Interactor source)
    {
        // Keys values other than missing, 0 or 1 make the interaction do nothing.
        if (Singleton<DialogueMgr>.Instance.GetFlagValue("Keys") == null || (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Keys") == 0)
        {
            Singleton<AudioMgr2>.Instance.playSFX("DoorKnobSFX");
            if (m_cutscene.gameObject.activeInHierarchy)
            {
                m_cutscene.begin = true;
            }

            if (!m_cutscene.gameObject.activeInHierarchy)
            {
                m_cutscene.gameObject.SetActive(true);
                m_cutscene.begin = true;
            }
        }
        
        else if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Keys") == 1)
        {
            Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
            Singleton<DialogueMgr>.Instance.AddToDictionary("MomoSpeak", 2);
            Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
            this.gameObject.SetActive(false);
        }
    }
}
