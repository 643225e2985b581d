/*
 * When the "HallwayScene" flag reads 1, starts a fade-out and at once replaces the sequence's
 * global active layers with the first list entry. It changes to the target frame 5 s later.
 */
using DialogueSystem;
using System.Collections.Generic;
using UnityEngine;

public class HallwayCutScene : MonoBehaviour
{
    public SpawnPoint m_target;
    private bool runUpdate = true;
    public List<LayerListData> m_layers = new List<LayerListData>();

    private void Update()
    {
        if((int)Singleton<DialogueMgr>.Instance.GetFlagValue("HallwayScene") == 1 && runUpdate)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            // The layer swap is not delayed, so it happens as the fade begins rather than after
            // it. The list must hold at least one entry.
            Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layers[0].Layers;
            LeanTween.delayedCall(5f, BeginChangeFrame);
            Debug.Log("HALLWAYSCENE");
        }
    }

    void BeginChangeFrame()
    {
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
    }
}
