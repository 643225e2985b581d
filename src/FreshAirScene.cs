/*
 * Interaction sets the start-screen pause flag, sets "KanaSpeak" to 3 and begins the cutscene.
 * Once the dialogue sets "FreshAir" to 1, the screen fades out and the active layers are swapped
 * at 2 s. At 3 s it fades back in, sets "Quest" to 1, eases in a grey-scale effect and clears the
 * pause flag.
 */
using DialogueSystem;
using System.Collections.Generic;
using UnityEngine;

public class FreshAirScene : BaseUI
{
    public Cutscene m_cutscene;
    public List<LayerListData> m_layersList = new List<LayerListData>();
    bool runUpdate = true;
    public override void Interact(Interactor source)
    {
        // This flag stays true from here until AfterFadeOut clears it, covering the whole cutscene
        // and fade.
        PauseGame.StartScreenPause = true;
        GetComponent<Collider2D>().enabled = false;
        Singleton<DialogueMgr>.Instance.AddToDictionary("KanaSpeak", 3);
        m_cutscene.begin = true;
    }

    private void Update()
    {
        if (runUpdate == true && (int)Singleton<DialogueMgr>.Instance.GetFlagValue("FreshAir") == 1)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, ChangeLayers);
            LeanTween.delayedCall(3f, AfterFadeOut);
        }
    }

    void ChangeLayers()
    {
        // Only the first entry of m_layersList is read, and an empty list makes this index throw.
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
    }

    void AfterFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<DialogueMgr>.Instance.AddToDictionary("Quest", 1);
        Singleton<CameraMgr>.Instance.SmoothGreyScaleEffect(0.3f);
        PauseGame.StartScreenPause = false;
    }
}
