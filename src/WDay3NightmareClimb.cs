/*
 * Interacting disables the collider, pauses the game and plays the MonsterFade animation. About
 * 1.7 seconds later it wakes up: a fade-in with the Wakeup transition, a fade-out 7 seconds after
 * that, and 2 seconds later a switch to m_target's sequence. That switch restores the player
 * camera, shows the next-day text, re-shows Cellphone if set, unpauses and hides the object.
 */
using DialogueSystem;
using UnityEngine;

public class WDay3NightmareClimb : BaseUI
{
    public Animator m_monsterAnimation;
    public SpawnPoint m_target;
    public GameObject Cellphone;

    public override void Interact(Interactor source)
    {
        GetComponent<Collider2D>().enabled = false;
        
        PauseGame.Paused = true;
        m_monsterAnimation.Play("MonsterFade");

        LeanTween.delayedCall(1.7f, WakeUp);
    }

    void WakeUp()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
        LeanTween.delayedCall(7f, PlayFadeOut);
        // Measured from the interaction, the fade-out comes at 8.7 seconds and the sequence change
        // at 10.7 seconds.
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
        if (Cellphone != null)
        {
            Cellphone.SetActive(true);
        }
        PauseGame.Paused = false;
        Invoke("DisableSelf", 0.2f);
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
