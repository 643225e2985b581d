/*
 * Plays the eating scene in two stages. Interact pauses through PauseGame.Paused, hides the
 * cellphone, sets KanaSpeak to 4 and fades out. At 4 seconds it seats Kana with the food and fades
 * in, and at 4.5 seconds it starts m_cutscene. When the EatFood flag later reads 1, Update sets
 * the Quest flag that DocksCutScene polls, fades to a light greyscale and changes frame at 2
 * seconds. At 2.4 seconds it fades in with a door sound and shows the cellphone again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FDay20EatFoodScene : BaseUI
{
    public Animator m_kanaAnimator;
    public GameObject m_shadow, m_food;
    /// <summary>
    /// Makes the EatFood branch of Update run only once.
    /// </summary>
    private bool runUpdate = true;
    public Cutscene m_cutscene;
    public SpawnPoint m_target;
    public List<LayerListData> m_layersList = new List<LayerListData>();
    public GameObject m_cellphone;

    private void Update()
    {
        if (runUpdate && (int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("EatFood") == 1)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Quest", 1);
            Singleton<CameraMgr>.Instance.SmoothGreyScaleEffect(0.2f);
            LeanTween.delayedCall(2f, BeginChangeFrame);
            LeanTween.delayedCall(2.4f, PlayFadeIn);
        }
    }

    public override void Interact(Interactor source)
    {
        // Uses PauseGame.Paused rather than the StartScreenPause flag the other scenes set;
        // BeginPlayFadeInSequuence clears it.
        PauseGame.Paused = true;
        m_cellphone.SetActive(false);
        GetComponent<Collider2D>().enabled = false;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("KanaSpeak", 4);
        LeanTween.delayedCall(4f, BeginPlayFadeInSequuence);
        LeanTween.delayedCall(4.5f, BeginCutscene);
    }

    private void BeginCutscene()
    {
        m_cutscene.begin = true;
    }

    void PlayFadeIn()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
        m_cellphone.SetActive(true);
    }

    void BeginPlayFadeInSequuence()
    {
        m_food.SetActive(true);
        m_kanaAnimator.Play("SittingRight");
        m_shadow.SetActive(false);
        m_kanaAnimator.transform.position = new Vector3(-0.683f, -0.246f, 0f);
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        PauseGame.Paused = false;
    }

    void PlayIdle()
    {
        m_kanaAnimator.Play("Idle");
    }

    void PlayDoor()
    {
        Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
    }

    void BeginChangeFrame()
    {
        m_kanaAnimator.Play("Idle");
        m_shadow.SetActive(true);
        // Requires m_layersList to hold at least one entry; only index 0 is applied before
        // ChangeFrame.
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
