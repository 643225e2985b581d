/// <summary>
/// Four movement directions, left, right, up and down, valued 0 to 3.
/// </summary>
public enum MoveDirection
{
    Left,
    Right,
    Up,
    Down
}
