/*
 * Polls dialogue flags every frame. When LandladyCutScene becomes 1 it runs a paused fade once,
 * applies the first layer list entry, moves to m_spawnPoint and starts m_cutScene. Once Quest is 1
 * it unpauses and deactivates both m_docB and itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class DocksCutScene : MonoBehaviour
{
    public List<LayerListData> m_layerList = new List<LayerListData>();
    public Cutscene m_cutScene;
    public SpawnPoint m_spawnPoint;
    public GameObject m_docB;

    /// <summary>
    /// Limits the LandladyCutScene sequence to one run even while that flag stays at 1.
    /// </summary>
    private bool runUpdate = true;

    // Update is called once per frame
    void Update()
    {
        // Landlady Cutscene Flag
        if ((int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("LandladyCutScene") == 1 && runUpdate)
        {
            runUpdate = false;
            SequenceStart();
        }

        // After quest
        if ((int)Singleton<DialogueSystem.DialogueMgr>.Instance.GetFlagValue("Quest") == 1)
        {
            PauseGame.StartScreenPause = false;
            m_docB.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    void SequenceStart()
    {
        PauseGame.StartScreenPause = true;
        m_docB.GetComponent<Collider2D>().enabled = false;

        Singleton<TransitionMgr>.Instance.PlayFadeOut();

        // StartCutscene runs 0.1 seconds after the fade-in starts.
        LeanTween.delayedCall(4f, Singleton<TransitionMgr>.Instance.PlayFadeIn);

        LeanTween.delayedCall(4.1f, StartCutscene);
    }

    void StartCutscene()
    {
        // Needs at least one entry in m_layerList; only the first is used.
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layerList[0].Layers;
        Singleton<FrameMgr>.Instance.ChangeFrame(m_spawnPoint);

        m_cutScene.begin = true;
    }
}
