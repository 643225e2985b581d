/*
 * The game's start: does the engine's part only. It registers the title and game scenes, loads the
 * title, and runs frames from typed commands, one a line:
 *   RightArrow 1.5            hold a key (or keys joined by +) for some seconds
 *   E                         press a key for one frame
 *   wait 3                    let the game run
 *   click Write               click the active button of that name (or label)
 *   type Day20                type characters, one a frame
 * After each command it prints what the screen shows. Debug.Log lines go to standard error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main()
    {
        GameScene.Register();
        Host.LoadScene(0);
        Console.WriteLine("Title screen: press any key.");
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("  ? " + e.Message); continue; }
            Show();
        }
    }

    /// <summary>Runs one typed command.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', 2);
        switch (words[0])
        {
            case "wait":
                for (float left = float.Parse(words[1]); left > 0; left -= 1)
                {
                    Host.Run(Math.Min(1, left));
                    ShowTexts();
                }
                break;
            case "click":
                Click(words[1]);
                Host.Step();
                break;
            case "type":
                Host.Type(words[1]);
                while (Input.Typing) Host.Step();
                Host.Step();
                break;
            default:
                var keys = words[0].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToList();
                if (words.Length == 1) { keys.ForEach(Host.Press); Host.Step(); break; }
                keys.ForEach(Host.Hold);
                Host.Run(float.Parse(words[1]));
                keys.ForEach(Host.Release);
                break;
        }
    }

    /// <summary>A mouse click on the active button of that name or label.</summary>
    public static void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name || b.GetComponentInChildren<Text>()?.text == name)
            ?? throw new ArgumentException("no active button " + name);
        button.Click();
    }

    static void Show()
    {
        var frames = UnityEngine.Object.FindObjectOfType<FrameMgr>();
        var kana = Host.Named("Kana")?.GetComponent<CharacterMovement>();
        if (frames != null && kana != null)
        {
            string pace = kana.IsIdle ? "idles" : kana.IsRunning ? "runs" : "walks";
            var phone = UnityEngine.Object.FindObjectOfType<CellphoneManager>();
            string screen = phone == null || !phone.ShowCellphone ? "off" : phone.showMessageScreen ? "messages" : "to-do list";
            Console.WriteLine($"  {frames.m_activeSequence?.sequenceID} | {frames.m_activeFrame?.FrameName} | Kana x={kana.transform.position.x:F2} {pace} | camera: {CameraMgr.Instance.m_activeCameraType} | phone: {screen}");
        }
        ShowTexts();
    }

    static void ShowTexts()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!text.enabled || shown.TryGetValue(text, out var before) && before == text.text) continue;
            shown[text] = text.text;
            if (text.text.Trim().Length > 0) Console.WriteLine($"  {text.name}: {text.text.Replace("\n", " / ")}");
        }
    }
}
