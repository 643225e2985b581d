/// <summary>
/// Menu contexts: bus stop, dorm bed, classroom, nightmare and nap, plus NULL.
/// </summary>
public enum MenuType
{
    NULL,
    BusStop,
    DormBed,
    Classroom,
    Nightmare,
    Nap
}
