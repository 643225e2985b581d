/// <summary>
/// Scopes for setting flags: single, NPC, per location, all objects, or everything.
/// </summary>
public enum FlagSetterType
{
    NULL,
    Single,
    NPC = 5,
    DormRoom = 10,
    Hallway = 11,
    DormLobby = 12,
    Docks = 13,
    ShoppingDistrict = 14,
    City = 15,
    University = 16,
    AllObjects = 99,
    ALL = 100,
    Bridge,
}
