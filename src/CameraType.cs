/// <summary>
/// Camera modes. TransitionMgr holds fade-ins while PanningCamera is active, and PanningEnd is 99.
/// </summary>
public enum CameraType
{
    PlayerFollowCamera,
    PanningCamera,
    TransitionCamera,
    CinematicCamera,
    PanningEnd = 99
}
