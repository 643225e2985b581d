/// <summary>
/// Layer kinds grouped by numeric range: time of day from 0, Nightmare at 10, seasonal days at 20,
/// seasonal nights at 30 and weather at 40. Specific days count up from 50, so S_Day20 is 51 and
/// Sp_Day1 is 69.
/// </summary>
public enum LayerType
{
    Default,
    Day,
    Afternoon,
    Night,
    Nightmare = 10,
    SpringDay = 20,
    AutumnDay = 21,
    WinterDay = 22,
    SpringNight = 30,
    AutmunNight = 31,
    WinterNight = 32,
    Rain = 40,
    Snow = 41,
    S_Day19 = 50,
    S_Day20,
    S_Day21,
    S_Day26,
    S_Day27,
    S_Day30,
    F_Day1,
    F_Day6,
    F_Day7,
    F_Day13,
    F_Day14,
    F_Day20,
    F_Day30,
    W_Day1,
    W_Day3,
    W_Day10,
    W_Day11,
    W_Day20,
    W_Day25,
    Sp_Day1
}
