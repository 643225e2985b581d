/*
 * When the DocksSleep flag reads 1, runs a one-time sleep sequence. It resets Quest to 0, sets the
 * distortion and greyscale effects, plays the sleep sound, fades out and deactivates blockers.
 * Invoke timers then run the nightmare transition at 5 seconds, hide the cutscene UI and change
 * frame at 9 seconds, and fade in with the player camera at 9.1 seconds.
 */
using DialogueSystem;
using UnityEngine;

public class WDay3DocksScene : MonoBehaviour
{
    public SpawnPoint m_target;
    private bool runUpdate = true;
    void Update()
    {
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("DocksSleep") == 1 && runUpdate) 
        {
            runUpdate = false;
            Singleton<DialogueMgr>.Instance.AddToDictionary("Quest", 0);
            Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1f);
            Singleton<CameraMgr>.Instance.SmoothGreyScaleEffect(0);
            Singleton<AudioMgr2>.Instance.playSFX("Sleep");
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            Singleton<GameManager>.Instance.DeactivateBlockers();
            Invoke("NightmareTransition", 5.0f);
            Invoke("BeginChangeFrame", 9.0f);
            // The 0.1-second gap makes the frame change come before the fade-in and camera switch.
            Invoke("BeginActivateCamera", 9.1f);
        }
    }
    
    private void NightmareTransition()
    {
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Nightmare);
    }

    void BeginChangeFrame()
    {
        Singleton<DialogueUIMgr>.Instance.EnableCutsceneUI(false);
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
    }
    
    void BeginActivateCamera()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
    }
}
