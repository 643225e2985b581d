/*
 * Runs a timed, paused transition when a 2D collider enters the trigger. It fades out at once,
 * switches to the wakeup camera transition and fades in at 2 seconds, and fades out again at 8. At
 * 10 seconds it applies distortion, moves to m_target's sequence, restores the follow camera,
 * shows next-day text and unpauses. Nothing disables the trigger, so every new entry restarts this
 * timeline.
 */
using UnityEngine;

public class DiaryNightmareTrigger : MonoBehaviour
{
    public SpawnPoint m_target;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        PauseGame.StartScreenPause = true;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();

        LeanTween.delayedCall(2f, GoToWakeUp);

        LeanTween.delayedCall(8f, BeginPlayFadeOut);

        LeanTween.delayedCall(10f, BeginChangeFrame);
    }

    private void GoToWakeUp()
    {
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
    }

    private void BeginPlayFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }

    private void BeginChangeFrame()
    {
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1f);
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);

        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        PauseGame.StartScreenPause = false;
    }
}
