/*
 * Plays a door knock when the player interacts and, 0.4 s later, starts a cutscene, first
 * activating the cutscene's object if it is inactive in the hierarchy.
 */
using DialogueSystem;
using UnityEngine;

public class FDay6KnockKnock : BaseUI
{
    public Cutscene m_cutscene;
    private Collider2D m_collider;

    private void Awake()
    {
        m_collider = GetComponent<Collider2D>();
    }

    public override void Interact(Interactor source)
    {
        // The collider is switched off before anything else, so later physics contacts with this
        // object stop.
        m_collider.enabled = false;
        Singleton<DialogueMgr>.Instance.AddToDictionary("MomoSpeak", 1);
        Singleton<AudioMgr2>.Instance.playSFX("DoorKnock");
        LeanTween.delayedCall(0.4f, ActivateDialogue);
    }

    void ActivateDialogue()
    {
        // If the cutscene object is inactive, it is switched on before begin is set.
        if (!m_cutscene.gameObject.activeInHierarchy)
        {
            m_cutscene.gameObject.SetActive(true);
            m_cutscene.begin = true;
        }
        if (m_cutscene.gameObject.activeInHierarchy)
        {
            m_cutscene.begin = true;
        }
    }
}
