/*
 * Interaction sets the start-screen pause flag and begins the cutscene. When the dialogue sets
 * "Grave" to 1, the screen fades out and at 2 s the controlled character becomes m_kana. At 3 s
 * the pause flag is cleared, the target frame loads with a "1:00 PM" time fade and the cellphone
 * object is shown.
 */
using DialogueSystem;
using UnityEngine;

public class GraveScene : BaseUI
{
    public Cutscene m_cutscene;
    public Interactor m_kana;
    public SpawnPoint m_target;
    public GameObject m_cellphone;
    private bool runUpdate = true;

    private void Update()
    {
        if (runUpdate == true && (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Grave") == 1)
        {
            Debug.Log("A");
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, SwitchToKana);
        }
    }
    public override void Interact(Interactor source)
    {
        // The pause is held through the cutscene and the fade and is released only in
        // BeginChangeFrame.
        PauseGame.StartScreenPause = true;
        m_cutscene.begin = true;
        GetComponent<Collider2D>().enabled = false;
    }

    void SwitchToKana()
    {
        Singleton<GameManager>.Instance.ChangeCharacter(m_kana);
        // Counted from SwitchToKana, this puts the frame change 3 s after the flag was first seen.
        LeanTween.delayedCall(1f,BeginChangeFrame);
    }
    void BeginChangeFrame()
    {
        PauseGame.StartScreenPause = false;
        Singleton<GameManager>.Instance.ChangeCharacter(m_kana);
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        Singleton<TransitionMgr>.Instance.SetTimeText("1:00 PM");
        Singleton<TransitionMgr>.Instance.PlayTimeFade();
        m_cellphone.SetActive(true);
    }
}
