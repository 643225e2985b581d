/*
 * Checks InputManager's lookups: built-in defaults for each device, a saved PlayerPrefs key
 * replacing the Run binding, and a keyboard rebind that leaves the gamepad key alone. An unknown
 * action gives KeyCode.None.
 */
using UnityEngine;
using Xunit;

public class InputManagerTests : TestBase
{
    [Fact]
    public void DefaultsSavedKeysRebindingAndUnknownActions()
    {
        // Saved before the manager exists and the scene starts, so start-up reads it.
        PlayerPrefs.SetString("RunKey", "RightShift");
        var input = new GameObject("InputManager").AddComponent<InputManager>();
        Host.StartScene();

        Assert.Equal(KeyCode.E, input.FindKeyCode("Action", InputType.Keyboard));
        Assert.Equal(KeyCode.JoystickButton0, input.FindKeyCode("Action", InputType.Gamepad));
        Assert.Equal(KeyCode.JoystickButton1, input.FindKeyCode("Cancel", InputType.Gamepad));
        Assert.Equal(KeyCode.RightShift, input.FindKeyCode("Run", InputType.Keyboard));

        input.AssignInput("Message", KeyCode.M, InputType.Keyboard);
        Assert.Equal(KeyCode.M, input.FindKeyCode("Message", InputType.Keyboard));
        Assert.Equal(KeyCode.JoystickButton2, input.FindKeyCode("Message", InputType.Gamepad));

        Assert.Equal(KeyCode.None, input.FindKeyCode("Jump", InputType.Keyboard));
        Assert.Same(input, InputManager.Instance);
    }
}
