/// <summary>
/// Scene transition kinds numbered with gaps, where NULL is 0 and Class is 1.
/// </summary>
public enum GameTransitionType
{
    NULL,
    Class = 1,
    PetShop = 10,
    Black = 19,
    Nightmare = 30,
    Wakeup = 40,
    FailedExam = 50,
    NightmareFalling = 60,
    NightmareFalling2 = 70,
    NightmareClimbed = 80
}
