/*
 * Interacting disables the collider, pauses the game and starts m_cutscene. Once the KanaGrave
 * flag reads 1, Update fades out. Two seconds later it applies the first m_layersList entry as the
 * active sequence's global layers, changes to m_target's frame, unpauses and hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class WDay11GraveScene : BaseUI
{
    public Cutscene m_cutscene;
    public SpawnPoint m_target;
    public List<LayerListData> m_layersList = new List<LayerListData>();
    
    private bool runUpdate = true;
    
    void Update()
    {
        if ((int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("KanaGrave") == 1 && runUpdate) 
        {
            runUpdate = false;
            
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2.0f, BeginChangeFrame);
        }
    }

    public override void Interact(Interactor source)
    {
        GetComponent<Collider2D>().enabled = false;
        PauseGame.Paused = true;
        m_cutscene.begin = true;
    }

    void BeginChangeFrame()
    {
        // m_layersList must hold at least one entry; only the first is used.
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        PauseGame.Paused = false;
        Invoke("DisableSelf", 0.2f);
    }

    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
