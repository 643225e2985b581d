/*
 * These xUnit tests drive the Unity dialogue, diary and prompt components through the Host
 * harness. Each test builds GameObjects in code and fills private fields by name with Host.Set. It
 * then starts the scene, steps frames or runs time, and presses keys, and asserts on the visible
 * Text, pause flags and lists. TestBase resets the scene, saved keys and pause flags before each
 * test. The Label, Speaker and Space helpers build the repeated pieces.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TextDialogueTests : TestBase
{
    /// <summary>
    /// Lines that the components join with the platform newline are expected with this value, while
    /// the diary log assertions use a literal "\n".
    /// </summary>
    static readonly string NewLine = System.Environment.NewLine;

    static Text Label(string name, GameObject parent = null)
    {
        var text = new GameObject(name).AddComponent<Text>();
        // Without a parent the label stays at the scene root, as the Speaker and Message fields in
        // the convo test do.
        if (parent != null) text.transform.SetParent(parent.transform);
        return text;
    }

    /// <summary>A speaker with its own DialogueUIold box: the object, its bubble (CanvasGroup, Image) and its text.</summary>
    static (DialogueInteractable, Text) Speaker(string id, bool repeat, bool typewriter)
    {
        var go = new GameObject(id);
        var bubble = new GameObject("Bubble", typeof(CanvasGroup), typeof(Image));
        bubble.transform.SetParent(go.transform);
        // The bubble is the only CanvasGroup under the speaker, so
        // GetComponentInChildren<CanvasGroup> later finds it.
        var text = Label("Text", bubble);
        var speaker = go.AddComponent<DialogueInteractable>();
        // Host.Set writes fields by name, so these strings must match the component's field names
        // exactly.
        Host.Set(speaker, "m_objectID", id);
        Host.Set(speaker, "repeatLines", repeat);
        Host.Set(go.AddComponent<DialogueUIold>(), "m_TypewriterEffect", typewriter);
        return (speaker, text);
    }

    /// <summary>Taps Space and lets it go, so the next tap is a new press.</summary>
    static void Space()
    {
        Host.Tap(KeyCode.Space);
        Host.Step();
    }

    [Fact]
    public void TextDiaryOpensWithItsLogAndChoicesAndWritesEntries()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        var menu = new GameObject("Menu");
        new GameObject("Write", typeof(Button)).transform.SetParent(menu.transform);
        // The menu starts inactive, so the check after Interact shows that Interact opened it.
        menu.SetActive(false);
        var diaryUI = new GameObject("DiaryMenu").AddComponent<DiaryUI>();
        Host.Set(diaryUI, "MainPanel", menu);
        var diary = new GameObject("Diary").AddComponent<Diaryx>();
        Host.Set(diary, "m_diaryUI", diaryUI);
        // Two sets of choice keys: the first holds two keys, the second one key. The assertions on
        // the choices map them to "Too tired to unpack."/"Tomorrow, then." and "Momo made tea.".
        var sets = new List<StringGroup> { new StringGroup(new List<string> { "Tired", "Glad" }), new StringGroup(new List<string> { "Lonely" }) };
        Host.Set(diary, "m_setID", sets);
        var page = new GameObject("Page").AddComponent<ReadDiaryUI>();
        var text = Label("Text");
        Host.Set(page, "textField", text);
        Host.StartScene();
        Host.Step();

        diary.Interact(null);
        Assert.True(menu.activeSelf);
        Assert.True(PauseGame.Paused);
        page.LoadText(diary.GetDiaryLog());
        // Each day is its header line, its entries one per line, then a blank line.
        Assert.Equal("Day 18\nMoved into the dorm.\n\nDay 19\nMet Momo.\n\n", text.text);
        var choices = diary.GetDiaryChoices();
        Assert.Equal(new[] { "Too tired to unpack.", "Tomorrow, then." }, choices[0].StringList);
        Assert.Equal(new[] { "Momo made tea." }, choices[1].StringList);

        // Writing the whole first group removes it, so index 0 of the same list now holds the
        // second group.
        diary.WriteToDiary(choices[0].StringList);
        Assert.Equal(new[] { "Momo made tea." }, choices[0].StringList);
        diary.WriteToDiary("Momo made tea.");
        diary.WriteToDiary("Tea is good.");
        diary.EndLog();
        diary.Interact(null); // every set used: the log stays as written
        page.LoadText(diary.GetDiaryLog());
        Assert.EndsWith("Met Momo.\n\nToo tired to unpack.\nTomorrow, then.\n\nMomo made tea.\nTea is good.\n\n", text.text);
        // Both the returned choices and the sets given in are expected empty, so the diary removes
        // used entries from those very list objects.
        Assert.Empty(choices);
        Assert.Empty(sets);
    }

    [Fact]
    public void ConvoTriggerPlaysItsDaysBlockWithChoicesAndJumps()
    {
        Play.Game();
        var buttonPrefab = Host.Prefab(new GameObject("Choice", typeof(Button)));
        // The label sits under the prefab so each spawned choice button finds its text with
        // GetComponentInChildren<Text>.
        Label("Label", buttonPrefab);
        var buttons = new GameObject("Buttons");
        var dialogue = new GameObject("Dialogue", typeof(CanvasGroup));
        var manager = dialogue.AddComponent<DialogueMgrold>();
        var convo = dialogue.AddComponent<DialogueConvo>();
        var ui = dialogue.AddComponent<DialogueConvoUI>();
        Host.Set(convo, "m_ui", ui);
        Text speaker = Label("Speaker"), message = Label("Message");
        Host.Set(ui, "m_canvasGroup", dialogue.GetComponent<CanvasGroup>());
        Host.Set(ui, "m_speakerTextbox", speaker);
        Host.Set(ui, "m_messageTextbox", message);
        Host.Set(ui, "m_buttonPrefab", buttonPrefab);
        Host.Set(ui, "ButtonGroup", buttons);
        var zone = new GameObject("Breakfast");
        // The zone shares Kana's y, so moving Kana to its position puts her inside the trigger.
        zone.transform.position = new Vector3(-4, Play.KanaAt.y);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Set(zone.AddComponent<DialogueConvoTrigger>(), "m_objectID", "Breakfast");
        Host.Run(21);
        var kana = Host.Named("Kana").transform;

        kana.position = zone.transform.position;
        Host.Step();
        // Entering the trigger opens the block's first line and pauses the game.
        Assert.Equal(("Momo:", "Morning, Kana.", true), (speaker.text, message.text, PauseGame.Paused));
        Space();
        Assert.Equal("Tea or coffee?", message.text);
        Space();
        Space(); // the choices are up: Space waits for a click
        var choices = buttons.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Tea, please.", "Coffee." }, choices.Select(b => b.GetComponentInChildren<Text>().text));
        // While choices wait, the question stays on screen.
        Assert.Equal("Tea or coffee?", message.text);

        // Choosing "Coffee." leads to a second pair of choices instead of ending the branch.
        choices[1].Click();
        Host.Step();
        choices = buttons.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Sugar, please.", "Black." }, choices.Select(b => b.GetComponentInChildren<Text>().text));
        choices[0].Click();
        Host.Step();
        // After the last choice the buttons are removed and the next line shows.
        Assert.Equal(("Coffee it is.", 0), (message.text, buttons.transform.childCount));
        Space();
        Assert.Equal("See you at dinner.", message.text);
        Space();
        // The final Space closes the dialogue: the game unpauses and the box is hidden by alpha 0.
        Assert.False(PauseGame.Paused);
        Assert.Equal(0f, dialogue.GetComponent<CanvasGroup>().alpha);

        // Once the sequence switches to Day20, entering the same zone plays that day's block.
        FrameMgr.Instance.ChangeSequence("Day20");
        Host.Step();
        kana.position = zone.transform.position;
        Host.Step();
        Assert.Equal("Hurry, class starts at nine.", message.text);
        Assert.True(manager.DialogueActive);
    }

    [Fact]
    public void InteractablesSayTheirDayLinesInTheirBoxes()
    {
        // The block is set before the scene starts, so the speakers load Day19 lines on start.
        DialogueMgrold.Instance.CurrentBlockID = "Day19";
        var (momo, momoText) = Speaker("Momo", false, true);
        var (radio, radioText) = Speaker("Radio", true, false);
        Host.StartScene();
        Host.Step();

        momo.Interact(null);
        // With the typewriter on, the text begins with a space and shows one more character as
        // time runs: " M", then " Mo" after 0.1 s.
        Assert.Equal(" M", momoText.text);
        Host.Run(0.1f);
        Assert.Equal(" Mo", momoText.text);
        // Holding Space for one frame finishes the line at once, and the result has no leading
        // space.
        Host.Hold(KeyCode.Space);
        Host.Step();
        Host.Release(KeyCode.Space);
        Assert.Equal("Morning, Kana.", momoText.text);
        // After 4 s the line is cleared back to a single space.
        Host.Run(4f);
        Assert.Equal(" ", momoText.text);
        momo.Interact(null);
        Host.Run(3f);
        // A multi-line entry is shown with its lines joined by the platform newline.
        Assert.Equal(" The kettle is on." + NewLine + "Tea?", momoText.text);
        Host.Run(4f);
        momo.Interact(null);
        Host.Run(1f);
        // With repeatLines off, a later Interact shows the kettle line again rather than going
        // back to the first line.
        Assert.StartsWith(" The kettle", momoText.text);
        Host.Run(5f);

        var said = new List<string>();
        // Without the typewriter each line appears in full at once; with repeatLines on, the two
        // lines wrap: 1, 2, 1.
        for (int i = 0; i < 3; i++) { radio.Interact(null); said.Add(radioText.text); }
        Assert.Equal(new[] { "Sunny today.", "Rain tonight.", "Sunny today." }, said);
        Host.Run(4f);
        // Four seconds after the last line the bubble fades to alpha 0.
        Assert.Equal(0f, radio.GetComponentInChildren<CanvasGroup>().alpha);

        DialogueMgrold.Instance.CurrentBlockID = "Day20";
        // Turning the objects off and on makes them take up the new Day20 block; the radio then
        // reports itself inactive.
        radio.gameObject.SetActive(false);
        radio.gameObject.SetActive(true);
        Assert.False(radio.Active());
        momo.gameObject.SetActive(false);
        momo.gameObject.SetActive(true);
        momo.Interact(null);
        Assert.Equal(" C", momoText.text);
    }

    [Fact]
    public void TriggerObjectCyclesItsLinesAndFileWriterWritesAndClears()
    {
        var sign = new GameObject("Sign");
        // The plain material is kept so DisablePrompt can be checked to restore this same
        // instance.
        var plain = new Material();
        var renderer = sign.AddComponent<SpriteRenderer>();
        renderer.material = plain;
        var trigger = sign.AddComponent<TriggerObject>();
        Host.Set(trigger, "m_ID", "Sign");
        var writer = new GameObject("Writer").AddComponent<FileWriter>();
        // One frame lets the trigger load its lines before they are read.
        Host.Step();

        Assert.Equal(new[] { "Dorm rules.", "No pets." + NewLine + "No exceptions." + NewLine + "Not even fish.", "Lights out at ten." }, Host.Get<List<string>>(trigger, "readLines"));
        var lines = new List<int>();
        for (int i = 0; i < 3; i++) { trigger.Interact(null); lines.Add(Host.Get<int>(trigger, "CurrentLine")); }
        // Each Interact advances CurrentLine, and after the last of the three lines it wraps to 0.
        Assert.Equal(new[] { 1, 2, 0 }, lines);
        trigger.EnablePrompt();
        Assert.Equal("Outline", renderer.material.name);
        trigger.DisablePrompt();
        Assert.Same(plain, renderer.material);

        writer.Init();
        // The writer works on files under the Dialogue folder in Application.dataPath, after Init.
        var file = Path.Combine(Application.dataPath, "Dialogue", "writer test.txt");
        try
        {
            writer.WriteLine("one", "writer test.txt");
            writer.WriteLine("two", "writer test.txt");
            // Each WriteLine appends its text and a newline; ClearTextFile leaves the file empty.
            Assert.Equal("one" + NewLine + "two" + NewLine, File.ReadAllText(file));
            writer.ClearTextFile("writer test.txt");
            Assert.Equal("", File.ReadAllText(file));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void NodeViewerLogsDay1NodesOnePerSpace()
    {
        new GameObject("DialogueUIMgr").AddComponent<DialogueSystem.DialogueUIMgr>();
        // Stands in for the prompts (BaseUI) that hear every dialogue begin in the game.
        DialogueSystem.DialogueMgr.Instance.BeginDialogueHandler += (sender, e) => { };
        // The viewer is added after the UI manager and handler so both are in place when it
        // starts.
        new GameObject("Viewer").AddComponent<DialogueUITest>();
        Host.Step();

        for (int i = 0; i < 3; i++) Space();
        // Each Space logs one node name of Day1: the day, then each speaker.
        Assert.Equal(new[] { "Day1", "Kana", "Momo" }, Host.Log);
        // After the third node no node is current, and the run logs no exception.
        Assert.Null(DialogueSystem.DialogueMgr.Instance.GetCurrentNode());
        Assert.Equal(0, Host.ExceptionCount);
    }
}
