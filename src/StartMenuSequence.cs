/*
 * Runs the title sequence. A one-shot 12-second fade-in of the title image leads to a screen
 * fade-out, and 3 seconds later StartGame sets up the first day. StartGame also shows the guide
 * animation and reverses it 8 seconds later. StartGame is public, so calling it directly skips the
 * title fade.
 */
using UnityEngine;

public class StartMenuSequence : MonoBehaviour
{
    public GameObject titleImage;
    public GameObject m_cellphone;
    public Transform m_mainCharacterTransform;
    public GameObject m_kanaSit;
    public Animator m_guide;

    private bool showTitle;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        showTitle = true;
    }

    public void ShowTitle()
    {
        // The flag makes ShowTitle one-shot, so repeated calls cannot stack tweens that would each
        // call BeginGame.
        if(showTitle)
        {
            showTitle = false;
            // Tweens the title's alpha to 1 over 12 seconds, and BeginGame runs only when that
            // tween completes.
            LeanTween.alpha(titleImage.GetComponent<RectTransform>(), 1, 12)
                .setOnComplete(BeginGame);
        }
    }

    private void BeginGame()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        // The 3-second delay gives the fade-out time to cover the screen before StartGame moves
        // the character and fades back in.
        LeanTween.delayedCall(3f, StartGame);
    }

    public void StartGame()
    {
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        PauseGame.Paused = false;
        PauseGame.StartScreenPause = false;
        m_guide.Play("Guide");
        Singleton<AudioMgr2>.Instance.m_audioSourceBGM.Stop();
        Singleton<AudioMgr2>.Instance.m_audioSourceAmbience.Play();
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<TransitionMgr>.Instance.SetSeasonText("SUMMER");
        Singleton<TransitionMgr>.Instance.SetDayText("DAY 19");
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        // The guide animation starts above and is reversed 8 seconds later by VanishGuide.
        LeanTween.delayedCall(8f, VanishGuide);
        m_kanaSit.SetActive(false);
        m_mainCharacterTransform.position = new Vector3(-2.20f, -4.114f, 0);
        Singleton<DialogueSystem.DialogueUIMgr>.Instance.EnableCutsceneUI(false);
        m_cellphone.SetActive(true);
    }

    private void VanishGuide()
    {
        m_guide.Play("GuideReverse");
    }

}
