/// <summary>
/// Condition kinds: default, after a quest, or flag check, plus NULL.
/// </summary>
public enum ConditionType
{
    NULL,
    Default,
    AfterQuest,
    FlagCondition
}
