/*
 * Fades a caption in when a frame starts and fades it out after a delay set for each frame. Each
 * textFade call moves i to the next CameraPanTextData entry and starts the fade-in. Once that
 * entry's frameID matches the frame passed in, Update counts time until startFade, then lowers
 * alpha by fadeOutSpeed each frame until it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CameraPanTextData
{
    public string frameID = default;

    public float startFade = default;

    public float fadeOutSpeed = 0.01f; // use this to adjust fade speed in editor
}

public class TextDisplay : MonoBehaviour
{
#pragma warning disable 0414
    [SerializeField]
    private Text m_textDisplay = default;
#pragma warning restore 0414

    /// <summary>
    /// i is one-based: entry i-1 belongs to the current frame, and at 0 Update does nothing past
    /// the fade-in.
    /// </summary>
    public int i = default;
    public float timeElapsed = default;
    private bool isFrameIDSame;

    public bool fadeIn = false;
    public bool nextFrame;

    public string IdHolder = default;

    private CameraPanTextData c_panTextData = default;

    [SerializeField]
    List<CameraPanTextData> panTextDataList = new List<CameraPanTextData>();

    Color c;

    void Start()
    {
        c = m_textDisplay.GetComponent<Text>().color;
    }

    private void Update()
    {
        if (fadeIn == true)
        {
            // Alpha rises 0.02 a frame, so a full fade-in takes 50 frames.
            c.a += 0.02f;
            c.a = Mathf.Max(0, c.a);
            m_textDisplay.GetComponent<Text>().color = c;
        }

        if (c.a >= 1)
        {
            fadeIn = false;
        }

        if (i <= 0 || i > panTextDataList.Count)
        {
            return;
        }

        // Restores current scene's frameid data into our script
        // Better than to have a million variables

        if (panTextDataList[i-1].frameID == IdHolder)
        {
            isFrameIDSame = true;
        }

        // Fade Out (after a set amount of time)
        // literally 70% math and 30% guess and check lol

        if (isFrameIDSame)
        {
            if (nextFrame == false)
            {
                // The delay timer stops once the caption has faded out, until textFade resets
                // nextFrame.
                timeElapsed += Time.deltaTime; // timer starts when frame has ID
            }

            if (timeElapsed >= panTextDataList[i-1].startFade && i >= 0)
            {
                // With the default of 0.01 a frame, fading from 1 to 0 takes 100 frames.
                c.a -= panTextDataList[i-1].fadeOutSpeed;
                c.a = Mathf.Max(0, c.a);
                m_textDisplay.GetComponent<Text>().color = c;
            }

          if (c.a <= 0)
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

    // creates text
    public void displayText(string display)
    {
        m_textDisplay.text = display;
    }
}
