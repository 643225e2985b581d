/// <summary>
/// Page positions: empty, one page, first entry and last entry, with Default at 10.
/// </summary>
public enum PageState
{
    Empty,
    One,
    FirstEntry,
    LastEntry,
    Default = 10
}
