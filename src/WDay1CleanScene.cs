/*
 * Waits for the Clean dialogue flag to read 1, then fades out. Four seconds later it switches
 * control to m_kana, applies the first m_layersList entry as the global active layers, changes to
 * m_target's frame and hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class WDay1CleanScene : MonoBehaviour
{
    public Interactor m_kana;
    public SpawnPoint m_target;
    public List<LayerListData> m_layersList = new List<LayerListData>();
    /// <summary>
    /// This is cleared on the first match, so the fade and switch run once even while the flag
    /// stays 1.
    /// </summary>
    private bool runUpdate = true;
    void Update()
    {
        if ((int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Clean") == 1 && runUpdate) 
        {
            runUpdate = false;
            PlayFade();
            
            LeanTween.delayedCall(4f, SwitchToKana);
        }
    }

    void PlayFade()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }

    void SwitchToKana()
    {
        Singleton<GameManager>.Instance.ChangeCharacter(m_kana);
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
        Singleton<FrameMgr>.Instance.ChangeFrame(m_target);
        
        this.gameObject.SetActive(false);
    }
}
