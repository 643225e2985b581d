/*
 * Shows one line at a time, either typed letter by letter or all at once, then clears and hides it
 * after m_FadeTimer seconds. Each box that prints is handed to DialogueMgrold. Holding Space while
 * a line is being typed shows the whole line at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueUIold : MonoBehaviour
{
    [SerializeField]
    protected bool m_TypewriterEffect = default;

    protected Image m_imgBackground = default;
    protected Text m_textBox = default;

    protected bool m_writingLine = default;
    protected string m_currentLine = default;

    protected float m_imgAlpha = default;

    protected CanvasGroup canvasGroup = default;

    [SerializeField]
    protected float m_FadeTimer = 4f;

    protected void Awake()
    {
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        m_textBox = GetComponentInChildren<Text>();
        m_writingLine = false;

        //Finds the background image and stores its alpha
        m_imgBackground = m_textBox.gameObject.transform.parent.GetComponentInParent<Image>();
        m_imgAlpha = m_imgBackground.color.a;

        ClearText();
    }

    protected void Update()
    {
        //Checks for input to skip typing
        if (m_writingLine && Input.GetKey(KeyCode.Space))
        {
            // Skipping cancels any pending clear and turns the typewriter off just long enough for
            // PrintText to show the full line; the ClearText call inside PrintText stops the
            // typing coroutine.
            CancelInvoke();
            m_writingLine = false;
            m_TypewriterEffect = false;

            PrintText(m_currentLine);

            m_TypewriterEffect = true;

        }
    }

    //Prints text to the dialogue box
    public void PrintText(string line)
    {
        // A new line that arrives while another is still being typed is dropped, not queued.
        if (m_writingLine || line == null)
            return;

        ClearText();

        m_currentLine = line;

        //Typing effect
        if (m_TypewriterEffect)
        {
            StartCoroutine(PrintLetters());
        }
        //No typing effect
        else
        {
            m_textBox.text = line;
            Invoke("ClearText", m_FadeTimer);
        }

        canvasGroup.alpha = 1;

        DialogueMgrold.Instance.AddDialogueBox(this);
    }

    //Clears text
    public void ClearText()
    {
        StopAllCoroutines();

        m_textBox.text = " ";

        canvasGroup.alpha = 0;

        m_writingLine = false;
    }

    //Clears the text with a timer
    public void ClearWIthTimer(float timer)
    {
        Invoke("ClearText", timer);
    }

    //Types out the letters one by one with time inbetween each letter
    protected IEnumerator PrintLetters()
    {
        //Checks to see if in the middle of printing text
        m_writingLine = true;

        //Grabs the string and places it in our dialogue box
        foreach (char letter in m_currentLine)
        {
            //Delay for each space to follow proper rhythm
            if (letter == ' ')
                yield return new WaitForSeconds(.040f);

            m_textBox.text += letter;
            // Each letter waits 0.075 seconds and each space waits 0.04 more, so hello there takes
            // 11 times 0.075 plus 0.04, or 0.865 seconds, before the m_FadeTimer wait begins.
            yield return new WaitForSeconds(.075f);
        }

        m_writingLine = false;

        //Wait between lines, then clear
        yield return new WaitForSeconds(m_FadeTimer);
        ClearText();
    }
}
