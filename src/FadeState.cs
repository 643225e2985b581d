/// <summary>
/// Fade request read by TransitionMgr.Update, where Done marks a request already played.
/// </summary>
public enum FadeState
{
    NULL,
    FadeIn,
    FadeOut,
    Done
}
