/*
 * Once the TheEnd dialogue flag reads 1, fades out and enables the cutscene UI. Three seconds
 * later it switches to m_target's sequence with the end panning camera active. runUpdate limits
 * this to a single run.
 */
using System.Collections.Generic;
using DialogueSystem;
using UnityEngine;

public class WDay25GoToPanning : MonoBehaviour
{
    public SpawnPoint m_target;
    public List<CameraPanSequenceData> newList = new List<CameraPanSequenceData>();
    
    private bool runUpdate = true;

    void Update()
    {
        if ((int)Singleton<DialogueMgr>.Instance.GetFlagValue("TheEnd") == 1 && runUpdate) 
        {
            runUpdate = false;

            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            Singleton<DialogueUIMgr>.Instance.EnableCutsceneUI(true);
            LeanTween.delayedCall(3.0f, StartPanning);
        }
    }
    
    public void StartPanning()
    {
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PanningEnd);
    }
}
