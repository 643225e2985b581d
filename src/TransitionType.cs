/// <summary>
/// Lowercase transition directions, left, right, up and down, valued 0 to 3.
/// </summary>
public enum TransitionType
{
    left,
    right,
    up,
    down
}
