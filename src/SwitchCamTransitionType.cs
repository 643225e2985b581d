/// <summary>
/// Camera switch styles: MoveTowardsSmooth at 0 and Quick at 11.
/// </summary>
public enum SwitchCamTransitionType
{
    MoveTowardsSmooth = 0,
    Quick = 11,
}
