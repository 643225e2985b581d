/*
 * Backquote toggles a text console that pauses the game. Typed text goes to
 * FrameMgr.ChangeSequence as a sequence name, after which the console closes and the input is
 * cleared.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    public bool isConsoleOn;
    public string m_cheatCodeInput = "CHEATER";

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            Debug.Log("cheat");
            EnableCheat(!isConsoleOn);
        }
    }

    private void EnableCheat(bool value)
    {
        isConsoleOn = value;
        // The console and the pause share this flag, so closing the console also unpauses.
        PauseGame.Paused = value;
        m_cheatCodeInput = string.Empty;
    }

    private void OnGUI()
    {
        if (isConsoleOn)
        {
            PauseGame.Paused = true;
            // The name "input" ties the field below, a 200×20 box at the top-left capped at 25
            // characters, to the refocus check.
            GUI.SetNextControlName("input");
            // Display the text field and store the user's input in m_cheatCodeInput
            m_cheatCodeInput = GUI.TextField(new Rect(0, 0, 200, 20), m_cheatCodeInput, 25);

            // Check if the user pressed the Enter key or the Esc key
            if (Event.current.type == EventType.KeyDown)
            {
                if (Event.current.keyCode == KeyCode.Escape)
                {
                    m_cheatCodeInput = "CHEATER";
                    EnableCheat(false);
                }
                else if (Event.current.keyCode == KeyCode.Return) SubmitInput();
            }

            // If the text field is not currently focused, set it to focus
            if (GUI.GetNameOfFocusedControl() == string.Empty)
            {
                // Restoring focus on every GUI pass lets typing reach the field without a click.
                GUI.FocusControl("input");
            }
        }
      
    }

    private void SubmitInput()
    {
        Singleton<FrameMgr>.Instance.ChangeSequence(m_cheatCodeInput);

        EnableCheat(false);
        Debug.Log("SUBMIT YO");
    }
}
