/*
 * Drives a full-screen fader and the day, season and time captions through their animators. Other
 * code sets m_fadeState to FadeIn or FadeOut, and Update then plays the matching clip once and
 * sets the state to Done, so each request fires a single time. Caption text comes from
 * m_textDataList, which is copied into a queue at Awake, and each NextDayText call consumes the
 * next entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransitionMgr : Singleton<TransitionMgr>
{
    public Image m_faderImage;
    public Animator m_faderAnimator;

    public Text m_dayTransitionText;
    public Text m_seasonTransitionText;
    public Text m_timeTransitionText;

    public Animator m_dayTextAnimator;
    public Animator m_seasonTextAnimator;
    public Animator m_timeTextAnimator;

    [HideInInspector]
    public FadeState m_fadeState;

    public List<TextData> m_textDataList = new List<TextData>();
    public Queue<TextData> m_textDataQueue = new Queue<TextData>();

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        for(int i = 0; i < m_textDataList.Count; i++)
        {
            m_textDataQueue.Enqueue(m_textDataList[i]);
        }
    }

    private void Update()
    {
        if(m_fadeState == FadeState.FadeIn)
        {
            PlayFadeIn();
        }

        if(m_fadeState == FadeState.FadeOut)
        {
            PlayFadeOut();
        }
    }

    public void PlayFadeIn()
    {
        // The fade-in is held back while the panning camera is active and its pan queue is empty.
        // Because the state stays FadeIn, Update retries every frame until that condition clears.
        if(Singleton<CameraMgr>.Instance.m_panSequenceDataQueue.Count == 0 && Singleton<CameraMgr>.Instance.m_activeCameraType == CameraType.PanningCamera)
        {
            return;
        }

        // Layer -1 lets Unity find the state by name, and time 0 restarts the clip from its first
        // frame even if it is already playing.
        m_faderAnimator.Play("FadeIn", -1, 0f);
        m_fadeState = FadeState.Done;
    }

    public void PlayFadeOut()
    {
        m_faderAnimator.Play("FadeOut", -1, 0f);
        m_fadeState = FadeState.Done;
    }

    public void SetDayText(string textDisplay)
    {
        m_dayTransitionText.text = textDisplay;
    }

    public void SetSeasonText(string textDisplay)
    {
        m_seasonTransitionText.text = textDisplay;
    }

    public void SetTimeText(string textDisplay)
    {
        m_timeTransitionText.text = textDisplay;
    }

    public void PlayTextFade()
    {
        m_dayTextAnimator.Play("DayFade", -1, 0f);
        m_seasonTextAnimator.Play("SeasonFade", -1, 0f);
    }

    public void PlayTimeFade()
    {
        m_timeTextAnimator.Play("TimeFade", -1, 0f);
    }

    public void NextDayText()
    {
        // Peek throws InvalidOperationException on an empty queue, so the number of calls must not
        // exceed the entries in m_textDataList.
        SetSeasonText(m_textDataQueue.Peek().m_season);
        SetDayText(m_textDataQueue.Peek().m_day);
        m_textDataQueue.Dequeue();
    }
}
