/*
 * Interaction runs a timed nightmare sequence. The screen fades out; at 3 s it fades in with the
 * falling camera transition, and at 5 s the wake-up transition plays. At 12 s another fade-out
 * starts. At 14 s the target sequence loads with the follow camera, next-day text and optional
 * cellphone, after which pausing ends and the trigger shuts off.
 */
using UnityEngine;

public class WDay10Climb : BaseUI
{
    public SpawnPoint m_target;
    public GameObject Cellphone;
    public override void Interact(Interactor source)
    {
        GetComponent<Collider2D>().enabled = false;
        // This sets PauseGame.Paused, which is cleared again in BeginChangeFrame.
        PauseGame.Paused = true;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        LeanTween.delayedCall(3f, FallDown);
    }

    void FallDown()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.NightmareFalling);
        LeanTween.delayedCall(2f,WakeUp);
    }

    void WakeUp()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
        LeanTween.delayedCall(7f,PlayFadeOut);
        // These delays count from WakeUp, which itself runs 5 s after Interact.
        LeanTween.delayedCall(9f, BeginChangeFrame);
    }

    void PlayFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }

    void BeginChangeFrame()
    {
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        // The cellphone is optional here and is skipped when unassigned.
        if(Cellphone != null)
        {
            Cellphone.SetActive(true);
        }
        PauseGame.Paused = false;
        Invoke("DisableSelf", 0.2f);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
