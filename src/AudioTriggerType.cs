/// <summary>
/// Which audio a trigger targets: NULL, sound effect, or music.
/// </summary>
public enum AudioTriggerType
{
    NULL,
    SFX,
    BGM,
    Stop
}
