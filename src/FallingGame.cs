using UnityEngine;
using UnityEngine.UI;

public class FallingGame : MonoBehaviour
{
    [SerializeField]
    private int Life;
    [SerializeField]
    private Text LifeText;
    [SerializeField]
    private GameObject Cellphone;

    private bool onStartNightmare = false;
    private bool hasDied = false;

    public SpawnPoint m_target;

    public void Start()
    {
        LifeText.text = string.Empty;
    }

    public void Init()
    {
        onStartNightmare = true;
        LifeText.text = "Life: " + Life;
    }

    // Update is called once per frame
    void Update()
    {
        if(Singleton<FrameMgr>.Instance.m_activeFrame.FrameID == "Nightmare" && onStartNightmare)
        {
            if(Cellphone != null)
                Cellphone.SetActive(false);
            onStartNightmare = false;
        }
    }

    public void DecreaseLife()
    {
        if(Life > 0)
        {
            Life--;
            LifeText.text = "Life: " + Life;
        }

        if(Life <= 0 && !hasDied)
        {
            hasDied = true;
            LifeText.text = string.Empty;
            WakeUpSequence();
        }
    }

    // The transition where the character is supposed to wake up and return to the starting level
    private void WakeUpSequence()
    {	
		PauseGame.Paused = true;

		Singleton<TransitionMgr>.Instance.PlayFadeOut();
		
		LeanTween.delayedCall(2.0f, WakeUp);
    }

    // This is the wakeup sequence
    private void WakeUp()
	{
        // slowly increase distortion
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(0.8f);

		Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
		Singleton<TransitionMgr>.Instance.PlayFadeIn();
		
		// Wait until they start moving before you play the second fade in
		LeanTween.delayedCall(8.0f, BeginPlayFadeOut);
		LeanTween.delayedCall(10.0f, BeginChangeFrame);
	}
	
	private void BeginPlayFadeOut()
	{
	    Singleton<TransitionMgr>.Instance.PlayFadeOut();
	}
	
	private void BeginChangeFrame()
	{
        if(Cellphone != null)
            Cellphone.SetActive(true);

        // slowly decrease distortion
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1);
		Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
		Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
		
		Singleton<TransitionMgr>.Instance.NextDayText();
		Singleton<TransitionMgr>.Instance.PlayTextFade();

		PauseGame.Paused = false;
	}
}
