/*
 * While any collider stays in the trigger and the "DavidTalk" flag reads 1, replaces the
 * sequence's global active layers with the first entry of m_layersList and deactivates itself.
 */
using DialogueSystem;
using System.Collections.Generic;
using UnityEngine;

public class WDay10DavidTalk : MonoBehaviour
{
    public List<LayerListData> m_layersList = new List<LayerListData>();
    private bool runUpdate = true;

    private void OnTriggerStay2D(Collider2D other)
    {
        // The check repeats each physics step, so it fires as soon as the flag is set while
        // something is inside.
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("DavidTalk") == 1 && runUpdate == true)
        {
            runUpdate = false;
            ChangeLayers();
            gameObject.SetActive(false);
        }
    }

    void ChangeLayers()
    {
        Singleton<FrameMgr>.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
    }
}
