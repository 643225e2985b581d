/// <summary>
/// Sequence action kinds: camera panning, dialogue, or cinematic fade.
/// </summary>
public enum ActionType
{
    cinematicPanning,
    dialogue,
    cinematicFade
}
