/*
 * Watches the "MomoDone" dialogue flag every frame. When it reads 1, the screen fades out; 2 s
 * later the switch is flipped, the target spawn point's frame is loaded and a "9:00 AM" time fade
 * plays.
 */
using DialogueSystem;
using UnityEngine;

public class FDay6Scene : MonoBehaviour
{
    public Switch m_switchScript;
    public SpawnPoint m_target;
    public Interactor m_kana;
    private bool runUpdate = true;

    void Update()
    {
        // runUpdate goes false on the first match, so the sequence starts only once for each
        // component instance.
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("MomoDone") == 1 && runUpdate)
        {
            runUpdate = false;
            FDay6Sequence();
        }
    }

    void FDay6Sequence()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        LeanTween.delayedCall(2f, BeginChangeFrame);
    }

    void BeginChangeFrame()
    {
        m_switchScript.OnSwitch();
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        Singleton<TransitionMgr>.Instance.SetTimeText("9:00 AM");
        Singleton<TransitionMgr>.Instance.PlayTimeFade();
    }
}
