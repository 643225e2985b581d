/// <summary>
/// Sound effect kinds: door and walk, with NULL as zero.
/// </summary>
public enum SFXType
{
    NULL,
    Door,
    Walk
}
