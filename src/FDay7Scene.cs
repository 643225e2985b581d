/*
 * Once the "FoodDone" flag reads 1, the food object appears at once. A fade-out starts 1 s later,
 * and at 2 s the switch is flipped, the target frame loads and a "7:30 PM" time fade plays.
 */
using DialogueSystem;
using UnityEngine;

public class FDay7Scene : MonoBehaviour
{
    public Switch m_switchScript;
    public SpawnPoint m_target;
    public GameObject m_food;
    private bool runUpdate = true;

    void Update()
    {
        // The runUpdate latch stops the scheduled steps from being queued again on later frames
        // while the flag stays 1.
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("FoodDone") == 1 && runUpdate)
        {
            runUpdate = false;
            FDay7Sequence();
        }
    }

    void FDay7Sequence()
    {
        m_food.SetActive(true);
        // Both delays count from the same moment, so the frame change lands 1 s after the fade-out
        // begins.
        LeanTween.delayedCall(1f,PlayFade);
        LeanTween.delayedCall(2f, BeginChangeFrame);
    }

    void BeginChangeFrame()
    {
        m_switchScript.OnSwitch();
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        Singleton<TransitionMgr>.Instance.SetTimeText("7:30 PM");
        Singleton<TransitionMgr>.Instance.PlayTimeFade();
    }

    void PlayFade()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }
}
