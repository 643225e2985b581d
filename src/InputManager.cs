/*
 * Keeps a list of named actions, each holding a keyboard and a gamepad KeyCode with the
 * PlayerPrefs key each came from. Awake fills it with defaults, using any saved PlayerPrefs string
 * in place of a default, so scripts that read codes through FindKeyCode in their Start, such as
 * Interactor, see the loaded values. AssignInput changes codes only in memory; Init reads
 * PlayerPrefs again on the next Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : Singleton<InputManager>
{
    [SerializeField]
    List<InputData> m_inputDataList = new List<InputData>();

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // Each action is added once per device, keyboard first; the gamepad call finds the entry
        // by name and fills its other half, so nine entries result and Run gets no gamepad code
        // here. Action and NextLine share E and JoystickButton0, so one press matches both.
        CreateInput("Action", "ActionKey", "E", InputType.Keyboard);
        CreateInput("Run", "RunKey", "LeftShift", InputType.Keyboard);
        CreateInput("ToDo", "ToDoKey", "K", InputType.Keyboard);
        CreateInput("Message", "MessageKey", "J", InputType.Keyboard);
        CreateInput("Cancel", "CancelKey", "Escape", InputType.Keyboard);
        CreateInput("NextLine", "NextLineKey", "E", InputType.Keyboard);
        CreateInput("ChoiceOne", "ChoiceOneKey", "Alpha1", InputType.Keyboard);
        CreateInput("ChoiceTwo", "ChoiceTwoKey", "Alpha2", InputType.Keyboard);
        CreateInput("ChoiceThree", "ChoiceThreeKey", "Alpha3", InputType.Keyboard);
        CreateInput("Action", "ActionPad", "JoystickButton0", InputType.Gamepad);
        CreateInput("ToDo", "ToDoPad", "JoystickButton3", InputType.Gamepad);
        CreateInput("Message", "MessagePad", "JoystickButton2", InputType.Gamepad);
        CreateInput("Cancel", "CanelPad", "JoystickButton1", InputType.Gamepad);
        CreateInput("NextLine", "NextLinePad", "JoystickButton0", InputType.Gamepad);
        CreateInput("ChoiceOne", "ChoiceOnePad", "JoystickButton2", InputType.Gamepad);
        CreateInput("ChoiceTwo", "ChoiceTwoPad", "JoystickButton3", InputType.Gamepad);
        CreateInput("ChoiceThree", "ChoiceThreePad", "JoystickButton1", InputType.Gamepad);
    }

    private void CreateInput(string inputName, string playerPrefKey, string inputKeyCode, InputType inputType)
    {
        InputData data = new InputData();

        // The saved string wins when the key exists; Enum.Parse throws if the string isn't a
        // KeyCode name.
        KeyCode result = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(playerPrefKey, inputKeyCode));

        data.m_inputName = inputName;

        // The list is serialized, so it may already hold entries from the inspector; a name match
        // updates the first such entry in place and the new data object is dropped.
        foreach (InputData dataEntry in m_inputDataList)
        {
            if (inputName == dataEntry.m_inputName)
            {
                if (inputType == InputType.Keyboard)
                {
                    dataEntry.m_keyboardPlayerPrefKey = playerPrefKey;
                    dataEntry.m_keyboardInputKeyCode = result;
                }

                if (inputType == InputType.Gamepad)
                {
                    dataEntry.m_gamepadPlayerPrefKey = playerPrefKey;
                    dataEntry.m_gamepadInputKeyCode = result;
                }

                return;
            }
        }
        if (inputType == InputType.Keyboard)
        {
            data.m_keyboardPlayerPrefKey = playerPrefKey;
            data.m_keyboardInputKeyCode = result;
        }

        if (inputType == InputType.Gamepad)
        {
            data.m_gamepadPlayerPrefKey = playerPrefKey;
            data.m_gamepadInputKeyCode = result;
        }

        m_inputDataList.Add(data);
    }

    /// <summary>
    /// Updates only the first entry with that name; an unknown name does nothing. Interactor caches
    /// its codes in Start, so it won't see changes made later.
    /// </summary>
    public void AssignInput(string inputName, KeyCode inputKeyCode, InputType inputType)
    {
        foreach (InputData dataEntry in m_inputDataList)
        {
            if (inputName == dataEntry.m_inputName)
            {
                if (inputType == InputType.Keyboard)
                {
                    dataEntry.m_keyboardInputKeyCode = inputKeyCode;
                    break;
                }

                if (inputType == InputType.Gamepad)
                {
                    dataEntry.m_gamepadInputKeyCode = inputKeyCode;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns KeyCode.None when no entry has that name; a known name returns whatever the entry
    /// holds for that device.
    /// </summary>
    public KeyCode FindKeyCode(string inputName, InputType inputType)
    {
        KeyCode result = KeyCode.None;

        foreach (InputData dataEntry in m_inputDataList)
        {
            if (inputName == dataEntry.m_inputName)
            {
                if (inputType == InputType.Keyboard)
                {
                    result = dataEntry.m_keyboardInputKeyCode;
                    break;
                }

                if (inputType == InputType.Gamepad)
                {
                    result = dataEntry.m_gamepadInputKeyCode;
                    break;
                }
            }
        }

        return result;
    }
}
