using UnityEngine;

/// <summary>The example's game scene, as the tests play it.</summary>
public static class Play
{
    /// <summary>Loads the game scene; it opens on the panning camera.</summary>
    public static void Game()
    {
        GameScene.Register();
        Host.LoadScene(1);
    }

    /// <summary>The game scene after its opening: Day 19 in the dorm room, Kana free, the dialogue UI settled.</summary>
    public static void Day19()
    {
        Game();
        Host.Run(21);
    }

    /// <summary>Runs typed commands as the example does.</summary>
    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    public static T Get<T>(string name) => Host.Named(name).GetComponent<T>();

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static Vector3 KanaAt => Host.Named("Kana").transform.position;
}
