/*
 * When the Confront flag reads 1, fades out once. Three seconds later it applies the first
 * m_layersList entry as the active sequence's global layers, then changes to m_target's frame.
 */
using System.Collections.Generic;
using DialogueSystem;
using UnityEngine;

public class WDay3DormRoomScene : MonoBehaviour
{
    public SpawnPoint m_target;
    public List<LayerListData> m_layersList = new List<LayerListData>();
    private bool runUpdate = true;
    void Update()
    {
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Confront") == 1 && runUpdate) 
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(3f, Teleport);
        }
    }
    
    void Teleport()
    {
        // m_layersList must hold at least one entry; only the first is used.
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
    }
}
