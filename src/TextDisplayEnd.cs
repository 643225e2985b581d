/*
 * Fades a UI text in and out using a list of timings for each frame. Each textFade call advances i
 * and stores a frame ID. Update raises alpha by 0.02 per frame during fade-in. Once entry i-1's
 * frameID matches the stored ID, it counts time up to that entry's startFade and then lowers alpha
 * by its fadeOutSpeed each frame. Reaching zero sets nextFrame and resets the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextDisplayEnd : MonoBehaviour
{
    [SerializeField]
    Text m_textDisplay;
    /// <summary>
    /// i counts textFade calls, so entry i-1 belongs to the latest call. After the first call i is
    /// 1 and entry 0 is used.
    /// </summary>
    public int i;
    [SerializeField]
    private List<CameraPanTextData> panTextDataList = new List<CameraPanTextData> { };
    public float timeElapsed = 0;
    CameraPanTextData c_panTextData;
    Color c;
    bool isFrameIDSame;
    public bool fadeIn = false;
    public bool nextFrame;
    public string IdHolder;
    private void Start()
    {
        c = m_textDisplay.GetComponent<Text>().color;
    }

    private void Update()
    {
        if(fadeIn == true)
        {
            // The step is per frame, not per second, so from alpha 0 about 50 frames reach full
            // opacity.
            c.a += 0.02f;
            c.a = Mathf.Max(0, c.a);
            m_textDisplay.GetComponent<Text>().color = c;
        }
        if (c.a >= 1f)
        {
            fadeIn = false;
        }
        // isFrameIDSame is latched true here and is cleared only by textFade.
        if (i > 0 && panTextDataList[i - 1].frameID == IdHolder)
        {
            isFrameIDSame = true;
        }
        if (isFrameIDSame)
        {
            if(nextFrame == false)
            {
                timeElapsed += Time.deltaTime;
            }

            if (timeElapsed >= panTextDataList[i - 1].startFade && i >= 0)
            {
                // For example, startFade 2 and fadeOutSpeed 0.01 give about 2 s of display, then
                // 100 frames from alpha 1 down to 0.
                c.a -= panTextDataList[i - 1].fadeOutSpeed;
                c.a = Mathf.Max(0, c.a);
                m_textDisplay.GetComponent<Text>().color = c;
            }
            if(c.a <= 0)
            {
                nextFrame = true;
                timeElapsed = 0;
            }
        }
    }
    public void textFade(string frameID)
    {
        nextFrame = false;
        fadeIn = true;
        isFrameIDSame = false;
        IdHolder = frameID;
        i++;
    }
    public void displayText(string display)
    {
        m_textDisplay.text = display;
    }
}
