/*
 * Runs a sequence driven by two flags. Any collider entering sets the start-screen pause flag and
 * begins Kana's cutscene. When "Stumble" reads 1, Kana plays a stumble; 3 s later the tear
 * animation reverses and a second cutscene begins. When "Fade" reads 1, the screen fades out, the
 * wake-up camera transition plays at 2 s and a second fade-out starts at 8 s. At 10 s control
 * moves to Momo on the target sequence, with the follow camera, next-day text and cellphone.
 */
using DialogueSystem;
using UnityEngine;

public class StumbleTrigger : MonoBehaviour
{
    public Animator m_kanaAnimator;
    public Animator m_tearAnimator;
    public AnimationMgr m_kanaAnimMgr;
    public Cutscene m_cutscene;
    public Cutscene m_kanaCutscene;
    public SpawnPoint m_target;
    public Interactor m_momo;
    public GameObject Cellphone;
    bool runUpdate = true;
    /// <summary>
    /// Separate latches let each flag trigger its own branch once, independently of the other.
    /// </summary>
    bool runUpdate2 = true;

    private void Update()
    {
        if((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Stumble") == 1 && runUpdate2)
        {
            runUpdate2 = false;
            m_kanaAnimator.Play("SnowStumbleRight");
            LeanTween.delayedCall(3f, ActivateTear);
        }
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Fade") == 1 && runUpdate)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, WakeUp);
            LeanTween.delayedCall(8f, PlayFade);
            LeanTween.delayedCall(10f, BeginChangeFrame);
            // The pause flag is cleared and this object deactivated right away, before the delayed
            // steps run.
            PauseGame.StartScreenPause = false;
            gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        PauseGame.StartScreenPause = true;
        m_kanaCutscene.begin = true;
    }

    void PlayFade()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }
    void BeginChangeFrame()
    {
        // Kana's animator and animation manager are reset before control passes to Momo.
        m_kanaAnimator.Play("Idle");
        m_kanaAnimMgr.ResetAnim();
        Singleton<GameManager>.Instance.ChangeCharacter(m_momo);
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        Cellphone.SetActive(true);
    }

    void ActivateTear()
    {
        m_tearAnimator.Play("ReverseFade");
        m_cutscene.begin = true;
    }
    void WakeUp()
    {
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
    }
}
