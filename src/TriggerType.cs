/// <summary>
/// Trigger owners: NPC, main character, or infinite NPC, starting at 1, so no member is zero.
/// </summary>
public enum TriggerType
{
    NPC = 1,
    MainCharacter = 2,
    InfiniteNPC = 3
}
