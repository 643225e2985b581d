/*
 * Names one input and holds its keyboard and gamepad key codes, each with its own PlayerPrefs key,
 * as set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class InputData
{
    public string 		m_inputName;

    [Space]
    public string 		m_keyboardPlayerPrefKey;
    public KeyCode 		m_keyboardInputKeyCode;

    [Space]
    public string 		m_gamepadPlayerPrefKey;
    public KeyCode 		m_gamepadInputKeyCode;
}
