using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The caption shown on the transition camera.
/// </summary>
public class TransitionTextDisplay : MonoBehaviour
{
    [SerializeField]
    private Text m_textDisplay = default;

    public void displayTransitionText(string display)
    {
        m_textDisplay.text = display;
    }
}
