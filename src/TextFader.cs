/*
 * Fades a UI Text to transparent. Once startFade seconds have passed since updates began, each
 * frame lowers the alpha by fadeOutSpeed, clamped at zero.
 */
using UnityEngine;

public class TextFader : MonoBehaviour
{
    public int frameId;
    public float fadeOutSpeed = 0.01f;
    public float startFade;
    float timeElapsed = 0f;

    // Update is called once per frame
    void Update()
    {
        timeElapsed += Time.deltaTime;

        Color textColor = GetComponent<UnityEngine.UI.Text>().color;

        if (timeElapsed >= startFade)
        {
            // The step is applied per frame, not scaled by time. At 0.01, a fully opaque text
            // takes 100 frames to vanish.
            textColor.a -= fadeOutSpeed;
            textColor.a = Mathf.Max(0f, textColor.a);
            GetComponent<UnityEngine.UI.Text>().color = textColor;

        }
    }
}
