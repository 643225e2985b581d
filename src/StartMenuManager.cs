/*
 * Moves play from the title screen into the first day. It switches to the follow camera, clears
 * both pause flags, swaps background music for ambience, shows the season and day banner, hides
 * the seated figure and places the character at the start point.
 */
using UnityEngine;

public class StartMenuManager : MonoBehaviour
{
    public Transform m_mainCharacterTransform;
    public GameObject m_kanaSit;
    
    public void StartNewGame()
    {
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        PauseGame.Paused = false;
        PauseGame.StartScreenPause = false;
        Singleton<AudioMgr2>.Instance.m_audioSourceBGM.Stop();
        Singleton<AudioMgr2>.Instance.m_audioSourceAmbience.Play();
        Singleton<TransitionMgr>.Instance.SetSeasonText("SUMMER");
        Singleton<TransitionMgr>.Instance.SetDayText("DAY 19");
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        m_kanaSit.SetActive(false);
        m_mainCharacterTransform.position = new Vector3(-2.20f, -4.114f, 0);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

}
