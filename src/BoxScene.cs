/*
 * Plays the box-unpacking cutscene when a collider enters. The game pauses and fades out, and the
 * entering object is moved into the room at 1.1 seconds. At 3.7 seconds the reach animation starts
 * a chain of timed steps that show the red book and clip, set two dialogue flags and unpause 3.3
 * seconds after the reach ends.
 */
using UnityEngine;
using DialogueSystem;

public class BoxScene : MonoBehaviour
{
    public Cutscene m_boxCutScene;
    public Animator m_kanaAnimator;
    public GameObject m_redBook;
    public GameObject m_bookShelfStuff;
    public GameObject m_box;
    public GameObject m_clip;
    public GameObject m_dialogueTrigger;

    private Vector3 m_kanaOrigPosition;
    private GameObject m_kana;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        PauseGame.StartScreenPause = true;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        m_kanaOrigPosition = other.GetComponent<Transform>().position;
        // m_kana is whatever collider entered, since nothing here checks it, and BeginCutScene
        // moves that object.
        m_kana = other.gameObject;
        Invoke("BeginCutScene", 1.1f);
        Invoke("PlayReachLeft", 3.7f);

    }

    void BeginCutScene()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        m_bookShelfStuff.SetActive(true);
        m_box.SetActive(true);
        m_kana.transform.position = new Vector3(-5.168f, -0.088f, 0);
        m_boxCutScene.begin = true;
    }

    void PlayFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }

    void PlayReachLeft()
    {
        m_kanaAnimator.Play("ReachLeft");
        Invoke("ActivateRedBook", 0.5f);
        LeanTween.delayedCall(0.7f, ActivateClip);
        // Timing from the reach start is red book at 0.5 s, clip at 0.7 s, and idle plus flags at
        // 1.2 s.
        Invoke("AfterReach", 1.2f);

    }

    void AfterReach()
    {
        // Scheduled through LeanTween so the call is held outside this object, which DisableSelf
        // deactivates in the same step.
        LeanTween.delayedCall(3.3f, Unpause);
        m_kanaAnimator.Play("Idle");
        Singleton<DialogueMgr>.Instance.AddToDictionary("BoxCut", 1);
        DisableSelf();
    }
    void ActivateClip()
    {
        m_clip.SetActive(true);
        Singleton<DialogueMgr>.Instance.AddToDictionary("Unpack my stuff in my room.", 1);
    }

    void ActivateDialogue()
    {
        m_dialogueTrigger.SetActive(true);
    }

    void Unpause()
    {
        PauseGame.StartScreenPause = false;
    }
    void DisableBox()
    {
        m_box.SetActive(false);
    }

    void ActivateRedBook()
    {
        m_redBook.SetActive(true);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
