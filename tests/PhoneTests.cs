/*
 * Tests the phone UI in the Day 19 scene by tapping keys, typing walk commands and setting flags,
 * then reading UI texts, active flags and the pause state back through Play and Host. Messages
 * arrive from walk-in zones or from MessageManager calls. Quests and ticks come from DialogueMgr
 * flags, and short notices come from Notification or from a "notif" flag. Every test starts from
 * Play.Day19, so Kana is free and the dialogue UI has settled before any phone key is tried. Most
 * tests end by checking that no exception was logged.
 */
using DialogueSystem;
using UnityEngine;
using Xunit;

public class PhoneTests : TestBase
{
    /// <summary>
    /// Reads the object's own active flag, so a child of a hidden parent still counts as on.
    /// </summary>
    static bool On(string name) => Host.Named(name).activeSelf;

    static string Notice => Play.Text("Notice");

    /// <summary>Runs frames until the notice shows that text, for at most 10 seconds.</summary>
    static bool Shows(string text)
    {
        // Returns as soon as the text appears. If it never does, the loop stops after 500 frames
        // and the result is false.
        for (int frame = 0; frame < 500 && Notice != text; frame++) Host.Step();
        return Notice == text;
    }

    [Fact]
    public void JShowsMessagesKShowsToDoEscapeHidesThePhone()
    {
        Play.Day19();
        // The marker is switched on by hand so the test can see that opening the messages screen
        // clears it.
        Host.Named("Phone.NewMessageMarker").SetActive(true);
        Host.Tap(KeyCode.J);
        Assert.True(On("Phone.Screen") && On("Phone.Messages") && !On("Phone.ToDo"));
        Assert.False(On("Phone.NewMessageMarker"));
        Assert.True(PauseGame.Paused);
        // Both walks last one second. The first is made while the phone keeps the game paused. The
        // second, made after Escape, ends 1 unit further right, at -1.2 instead of -2.2.
        Play.Do("RightArrow 1");
        Assert.Equal(-2.2f, Play.KanaAt.x, 2);

        Host.Tap(KeyCode.Escape);
        Assert.False(On("Phone.Screen") || PauseGame.Paused);
        Play.Do("RightArrow 1");
        Assert.Equal(-1.2f, Play.KanaAt.x, 2);

        Host.Named("Phone.ToDoMarker").SetActive(true);
        // K opens the to-do screen straight from the closed phone, and only that page is shown.
        Host.Tap(KeyCode.K);
        Assert.True(On("Phone.Screen") && On("Phone.ToDo") && !On("Phone.Messages"));
        Assert.False(On("Phone.ToDoMarker"));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void PhoneKeysWaitForKanaFreeAndUnpausedAndPadKeysWorkToo()
    {
        Play.Day19();
        var phone = Play.Get<CellphoneManager>("Cellphone");
        var kana = Play.Get<CharacterMovement>("Kana");
        var rin = new GameObject("Rin");
        rin.SetActive(false);
        // Sets one blocking state, then checks that neither J nor K opens the phone while it
        // holds. Each call undoes the previous call's state, so only one block is in force at a
        // time.
        void Ignored(System.Action state)
        {
            state();
            Host.Tap(KeyCode.J);
            Host.Tap(KeyCode.K);
            Assert.False(phone.ShowCellphone);
        }
        Ignored(() => PauseGame.Paused = true);
        Ignored(() => { DialogueUIMgr.Instance.EnableCutsceneUI(true); PauseGame.Paused = false; });
        Ignored(() => { DialogueUIMgr.Instance.EnableCutsceneUI(false); kana.disableKey = true; });
        // Control passes to an Interactor on an inactive object that is not Kana, and that alone
        // keeps the phone shut.
        Ignored(() => { kana.disableKey = false; GameManager.Instance.currentControlledChar = rin.AddComponent<Interactor>(); });

        // Control must go back to Kana before the pad buttons can open the phone.
        GameManager.Instance.currentControlledChar = GameManager.Instance.m_Kana;
        // Joystick button 2 opens messages, button 1 closes the phone and button 3 opens the to-do
        // list, matching J, Escape and K.
        Host.Tap(KeyCode.JoystickButton2);
        Assert.True(phone.showMessageScreen);
        Host.Tap(KeyCode.JoystickButton1);
        Assert.False(phone.ShowCellphone);
        Host.Tap(KeyCode.JoystickButton3);
        Assert.True(phone.showToDoScreen);
    }

    [Fact]
    public void WalkingIntoMessagesDeliversThemAndLongOnesScroll()
    {
        Play.Day19();
        // Moving to the left hallway spawn point puts Kana in the hallway, where two seconds of
        // walking right take her into its message zone.
        FrameMgr.Instance.ChangeSequence(Play.Get<SpawnPoint>("Hallway.Left"));
        Play.Do("wait 1", "RightArrow 2");
        // Delivery fills in the sender and the text with a leading ">", raises the notice and the
        // marker, and hides the zone object.
        Assert.Equal("Momo", Play.Text("Phone.Sender"));
        Assert.Equal(">Don't forget dinner tonight!", Play.Text("Phone.Message"));
        Assert.Equal("New message", Notice);
        Assert.True(On("Phone.NewMessageMarker"));
        Assert.False(On("Hallway.Message"));

        // The box grows with its text: a short message stays put, a long one scrolls with the vertical axis.
        var text = (RectTransform)Host.Named("Phone.Message").transform;
        // With the short text open, a tenth of a second of UpArrow leaves the box at y 0, so it
        // does not scroll.
        Play.Do("J", "UpArrow 0.1");
        Assert.Equal(0, text.anchoredPosition.y);
        Play.Do("Escape");
        var phone = Host.Named("Cellphone");
        phone.SetActive(false); // the zone wakes while the phone is off
        var zone = new GameObject("Message.Long");
        // The new zone sits on Kana, so she is inside it as soon as it wakes.
        zone.transform.position = Play.KanaAt;
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        var message = zone.AddComponent<ReceiveMessage>();
        message.Sender = "Momo";
        message.Message = "Bring the plates from your room, and the rice cooker if you can carry it. Rin is making curry.";
        phone.SetActive(true);
        // The long text scrolls: UpArrow takes the box to y 25, and 0.06 s of DownArrow brings it
        // back by 15 to y 10.
        Play.Do("wait 0.1", "J", "UpArrow 0.1");
        Assert.Equal(25, text.anchoredPosition.y);
        Play.Do("DownArrow 0.06");
        Assert.Equal(10, text.anchoredPosition.y);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void MessagesGroupBySenderAndBumpersStep()
    {
        Play.Day19();
        var messages = Play.Get<MessageManager>("Cellphone");
        // The messages screen is open while the messages arrive, which is why no notice or marker
        // appears for them.
        Host.Tap(KeyCode.J);
        messages.MessageReceive("Momo", "Dinner?");
        messages.MessageReceive("Rin", "Hi");
        // A second message from Momo joins her first under one entry, with the two texts split by
        // a blank line.
        messages.MessageReceive("Momo", "At seven.");
        Assert.Equal("Momo", Play.Text("Phone.Sender"));
        Assert.Equal(">Dinner?\n\n>At seven.", Play.Text("Phone.Message"));
        // The newest sender is shown at once, so the screen jumps to Dad.
        messages.MessageReceive("Dad", "Call me");
        Assert.Equal("Dad", Play.Text("Phone.Sender"));
        Assert.False(On("Phone.NewMessageMarker"));
        Assert.Equal("", Notice);

        // Taps a bumper and lets a frame run. It then checks which sender is shown and which
        // bumper icons are on.
        void Bumper(KeyCode key, string sender, bool right, bool left)
        {
            Host.Tap(key);
            Host.Step();
            Assert.Equal(sender, Play.Text("Phone.Sender"));
            Assert.Equal((right, left), (On("Phone.RightBumper"), On("Phone.LeftBumper")));
        }
        // Senders sit in order of first arrival: Momo, Rin, Dad. Button 5 on Dad, the last, stays
        // put with only the left bumper on. Button 4 steps back to Rin and then Momo, a further
        // press on Momo stays there, and button 5 steps forward to Rin again.
        Bumper(KeyCode.Joystick1Button5, "Dad", false, true);
        Bumper(KeyCode.Joystick1Button4, "Rin", true, true);
        Bumper(KeyCode.Joystick1Button4, "Momo", true, false);
        Bumper(KeyCode.Joystick1Button4, "Momo", true, false);
        Bumper(KeyCode.Joystick1Button5, "Rin", true, true);
    }

    [Fact]
    public void TodoFlagAddsAQuestATrueFlagTicksItANewDayClearsIt()
    {
        Play.Day19();
        DialogueMgr.Instance.AddToDictionary("todo", "Write in my diary");
        Assert.Equal("[   ]Write in my diary", Play.Text("Phone.ToDoList"));
        Assert.Equal("Todo list updated", Notice);
        Assert.True(On("Phone.ToDoMarker"));

        // A true flag named after the quest ticks it to "[/]". The completion notice comes up
        // within 500 frames, so Shows waits for it rather than reading it at once.
        DialogueMgr.Instance.AddToDictionary("Write in my diary", true);
        Assert.Equal("[/]Write in my diary", Play.Text("Phone.ToDoList"));
        Assert.True(Shows("Task completed"));

        // Moving to Day20 empties the list.
        FrameMgr.Instance.ChangeSequence("Day20");
        Assert.Equal("", Play.Text("Phone.ToDoList"));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void QuestsAreAddedOnceAndTickedOnlyByATrueFlagOfTheirName()
    {
        Play.Day19();
        var flags = DialogueMgr.Instance;
        flags.AddToDictionary("todo", "Eat");
        flags.AddToDictionary("todo", "Eat");
        flags.AddToDictionary("Eat", false);
        // Sleep is set true before its quest exists, and the quest still appears open afterwards,
        // so the earlier flag does not carry over.
        flags.AddToDictionary("Sleep", true);
        var trigger = new GameObject("SleepQuest", typeof(BoxCollider2D));
        trigger.transform.position = new Vector3(-1, -4.114f, 0);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        // The trigger's private fields are set through Host.Set. The walk right then takes Kana
        // into its box and adds "Sleep" as the second quest.
        Host.Set(trigger.AddComponent<QuestTrigger>(), "questName", "Sleep");
        Host.Set(trigger.GetComponent<QuestTrigger>(), "cellphoneManager", Host.Named("Cellphone"));
        Play.Do("RightArrow 1");
        Assert.Equal("[   ]Eat\n[   ]Sleep", Play.Text("Phone.ToDoList"));

        // Only a true flag set after the quest exists ticks it.
        flags.AddToDictionary("Sleep", true);
        Assert.Equal("[   ]Eat\n[/]Sleep", Play.Text("Phone.ToDoList"));
    }

    [Fact]
    public void NoticesShowInTurnThenThePanelSlidesOut()
    {
        Play.Day19();
        var panel = (RectTransform)Host.Named("NoticePanel").transform;
        // Three notices queued at once are shown one after another, about two seconds each.
        foreach (var text in new[] { "A", "B", "C" }) Notification.Instance.DisplayNotif(text);
        // Each check lands mid-notice: A at 1.5 s, B at 3.5 s and C at 5.5 s, with the panel in at
        // x -10. At 7 s the panel is out at x 300.
        Host.Run(1.5f);
        Assert.Equal(("A", -10f), (Notice, panel.anchoredPosition.x));
        Host.Run(2);
        Assert.Equal(("B", -10f), (Notice, panel.anchoredPosition.x));
        Host.Run(2);
        Assert.Equal(("C", -10f), (Notice, panel.anchoredPosition.x));
        Host.Run(1.5f);
        Assert.Equal(300, panel.anchoredPosition.x);

        // The queue is emptied first so the flag's notice is shown straight away.
        Notification.Instance.ClearNotifs();
        DialogueMgr.Instance.AddToDictionary("notif", "Dinner at seven");
        Assert.Equal("Dinner at seven", Notice);
        Host.Run(3);
        Assert.Equal(300, panel.anchoredPosition.x); // shown once
        Assert.Equal(0, Host.ExceptionCount);
    }
}
