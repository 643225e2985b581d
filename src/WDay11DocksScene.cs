/*
 * Polls dialogue flags every frame to drive a scripted scene. As TearStory goes through 1, 2, 3
 * and 4, it shows the four flashback animators in turn, hiding the one before. When DramaTime
 * reaches 1, it fades out, runs the nightmare camera transition 3 seconds later, and 3 seconds
 * after that changes to m_target's frame with the player camera.
 */
using DialogueSystem;
using UnityEngine;

public class WDay11DocksScene : MonoBehaviour
{
    public GameObject m_cellphone;
    public SpawnPoint m_target;

    public Animator m_flashBack1;
    public Animator m_flashBack2;
    public Animator m_flashBack3;
    public Animator m_flashBack4;
    
    /// <summary>
    /// runUpdate opens the flashback chain, and each step clears its own flag and sets the next. A
    /// TearStory value reached out of order is ignored: jumping straight to 3 shows nothing,
    /// because steps 1 and 2 have not run.
    /// </summary>
    private bool runUpdate = true;
    private bool runUpdate2 = false;
    private bool runUpdate3 = false;
    private bool runUpdate4 = false;
    private bool runUpdate5 = true;
    
    void Update()
    {
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("TearStory") == 1 && runUpdate) 
        {
            runUpdate = false;
            runUpdate2 = true;
            m_flashBack1.Play("Show");
        }
        
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("TearStory") == 2 && runUpdate2) 
        {
            runUpdate2 = false;
            runUpdate3 = true;
            // Hiding the previous flashback before playing the next keeps only one on screen.
            m_flashBack1.gameObject.SetActive(false);
            m_flashBack2.Play("Show");
        }
        
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("TearStory") == 3 && runUpdate3) 
        {
            runUpdate3 = false;
            runUpdate4 = true;
            m_flashBack2.gameObject.SetActive(false);
            m_flashBack3.Play("Show");
        }
        
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("TearStory") == 4 && runUpdate4) 
        {
            runUpdate4 = false;
            // This last flashback step sets no further flag, so the chain ends here.
            m_flashBack3.gameObject.SetActive(false);
            m_flashBack4.Play("Show");
        }
        
        // runUpdate5 is separate from the flashback chain, so DramaTime can fire at any point in
        // it, but only once.
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("DramaTime") == 1 && runUpdate5) 
        {
            runUpdate5 = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(3.0f, NightmareTransition);
            // Hiding this object 0.2 seconds later stops further polling in Update.
            LeanTween.delayedCall(0.2f, DisableSelf);
        }
    }
    
    private void NightmareTransition()
    {
        m_cellphone.SetActive(false);
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Nightmare);
        LeanTween.delayedCall(3f, BeginChangeFrame);
    }

    void BeginChangeFrame()
    {
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Invoke("DisableSelf", 0.2f);
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
