/// <summary>
/// Action lifecycle: waiting, starting, running, then finished.
/// </summary>
public enum ActionState
{
    standby,
    begin,
    inProgress,
    end
}
