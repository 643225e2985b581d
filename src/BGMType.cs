/// <summary>
/// Background music selection: a NULL default and an Intro track.
/// </summary>
public enum BGMType
{
    NULL,
    Intro
}
