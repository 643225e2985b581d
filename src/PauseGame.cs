/// <summary>
/// Game-wide pause flags: Paused stops play (dialogue, menus, cutscenes), StartScreenPause holds
/// the characters while the start screen or a scene's fade is up.
/// </summary>
public static class PauseGame
{
    public static bool Paused;
    public static bool StartScreenPause;
}
