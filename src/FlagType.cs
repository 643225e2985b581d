/// <summary>
/// The value type a flag holds: string, integer, or boolean.
/// </summary>
public enum FlagType
{
    String,
    Integer,
    Boolean,
}
