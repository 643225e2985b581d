/*
 * When a collider carrying CharacterMovement enters, pauses the game and runs a timed wake-up
 * sequence: fade out, then the wake-up transition with a fade in, then a jump to m_target with the
 * follow camera, next-day text and unpause.
 */
using UnityEngine;

public class WakeUpTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject Cellphone;
    public SpawnPoint m_target;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            PauseGame.Paused = true;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            // Invoke finds methods by name, so renaming any scheduled method silently breaks the
            // chain.
            Invoke("ChangeSequence",2f);
        }
    }
    private void ChangeSequence()
    {
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        // Both delays count from this call, so the fade-out gets 2 seconds before the frame
        // change.
        Invoke("BeginPlayFadeOut", 8f);
        Invoke("BeginChangeFrame",10f);
    }
    private void PlayWakeUpSFX()
    {

    }
    private void BeginPlayFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }
    private void BeginChangeFrame()
    {
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        if(Cellphone!=null)
        {
            Cellphone.SetActive(true);
        }
        PauseGame.Paused = false;
        Invoke("DisableSelf", 0.2f);
    }

    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
