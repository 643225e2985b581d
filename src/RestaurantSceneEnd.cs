/*
 * When the "Restaurant" flag reads 1, fades out, sets "Quest" to 1 and plays the door sound at 3
 * s. At 3.1 s it returns Kana's animator to Idle, shows the shadow, loads the target frame, clears
 * the start-screen pause flag, shows the cellphone and deactivates itself.
 */
using DialogueSystem;
using UnityEngine;

public class RestaurantSceneEnd : MonoBehaviour
{
    public Animator m_kanaAnimator;
    public GameObject m_shadow;
    public GameObject Cellphone;
    public SpawnPoint m_target;

    bool runUpdate;

    private void Start()
    {
        // runUpdate starts false and is armed here, so the flag check can pass only from the first
        // Update after Start.
        runUpdate = true;
    }
    private void Update()
    {
        if((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Restaurant") == 1 && runUpdate)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            Singleton<DialogueMgr>.Instance.AddToDictionary("Quest", 1);
            LeanTween.delayedCall(3f, PlayDoor);
            // The 0.1 s gap puts the door sound just before the frame change.
            LeanTween.delayedCall(3.1f, BeginChangeFrame);
        }
    }

    void PlayDoor()
    {
        Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
    }
    void BeginChangeFrame()
    {
        m_kanaAnimator.Play("Idle");
        m_shadow.SetActive(true);
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        PauseGame.StartScreenPause = false;
        Cellphone.SetActive(true);
        DisableSelf();
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
