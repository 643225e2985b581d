/// <summary>
/// Input devices with gapped values: keyboard 1, gamepad 10, touch 20.
/// </summary>
public enum InputType
{
    NULL,
    Keyboard,
    Gamepad = 10,
    Touch = 20
}
