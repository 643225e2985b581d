/*
 * Watches two dialogue flags each frame. When ComeIn reaches 1 it pauses the game, plays a door
 * sound, fades in and starts the cutscene with m_momo shown. When Fight reaches 1 it fades out
 * and, 2 seconds later, moves play to m_target and shows the next day's banner before unpausing.
 */
using UnityEngine;
using DialogueSystem;

public class ConfrontationScenee : MonoBehaviour
{
    public DialogueUI m_momo;
    public SpawnPoint m_target;
    public Cutscene m_cutscene;
    /// <summary>
    /// Each flag has its own one-shot guard, so both reactions fire at most once per instance.
    /// </summary>
    private bool runUpdate = true;
    private bool runUpdate2 = true;

    void Update()
    {
        if (runUpdate && (int)Singleton<DialogueMgr>.Instance.GetFlagValue("ComeIn") == 1)
        {
            runUpdate = false;
            PauseGame.Paused = true;
            Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
            Singleton<TransitionMgr>.Instance.PlayFadeIn();
            m_momo.gameObject.SetActive(true);
            m_cutscene.begin = true;
        }

        if (runUpdate2 && (int)Singleton<DialogueMgr>.Instance.GetFlagValue("Fight") == 1)
        {
            runUpdate2 = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, BeginChangeSequence);
        }
    }

    private void BeginChangeSequence()
    {
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        PauseGame.Paused = false;
    }
}
