/*
 * Drives a two-stage photo scene. Interacting pauses the game, disables the collider, plays the
 * FadePhoto animation, and after 8 seconds hides the picture and starts m_cutScene. Update then
 * waits for the Photo flag to read 1, fades out, and switches control to m_momo at 2 seconds. At 3
 * seconds it moves to m_target, shows a 10:00 AM time fade and lifts the pause set in Interact.
 */
using UnityEngine;

public class FDay14DiaryScene : BaseUI
{
    public Animator m_picture;
    private bool runUpdate = true;
    public Cutscene m_cutScene;
    public SpawnPoint m_target;
    public Interactor m_momo;
    private void Update()
    {
        if(runUpdate && (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Photo") == 1)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, SwitchToMomo);
        }
    }

    public override void Interact(Interactor source)
    {
        PauseGame.StartScreenPause = true;
        GetComponent<Collider2D>().enabled = false;
        m_picture.Play("FadePhoto");
        LeanTween.delayedCall(8f, DeactivatePhoto);
    }

    void DeactivatePhoto()
    {
        m_picture.gameObject.SetActive(false);
        m_cutScene.begin = true;
    }

    void SwitchToMomo()
    {
        Singleton<GameManager>.Instance.ChangeCharacter(m_momo);
        LeanTween.delayedCall(1f, BeginChangeFrame);
    }

    void BeginChangeFrame()
    {
        Singleton<GameManager>.Instance.ChangeCharacter(m_momo);
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        Singleton<TransitionMgr>.Instance.SetTimeText("10:00 AM");
        Singleton<TransitionMgr>.Instance.PlayTimeFade();
        PauseGame.StartScreenPause = false;
    }
}
