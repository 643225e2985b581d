/*
 * Tests dialogue and flag-driven scripts: Momo's conversation with its choices, flags and branch,
 * dialogue triggers, setter and condition zones, an NPC walking route, a flag-bound portal, a sent
 * object, a character switch and a cutscene. Helpers place trigger zones on the Floor line, read
 * the line in a speaker's bubble, and read or write flags in DialogueMgr's dictionary. Dispose
 * makes every test fail if the host counted any exception.
 */
using System.Collections.Generic;
using System.Linq;
using DialogueSystem;
using UnityEngine;
using Xunit;

public class DialogueFlagTests : TestBase
{
    const float Floor = -4.114f;

    /// <summary>
    /// The count is taken first and asserted only after base.Dispose, so teardown still runs when
    /// the assertion fails.
    /// </summary>
    public override void Dispose()
    {
        int exceptions = Host.ExceptionCount;
        base.Dispose();
        Assert.Equal(0, exceptions);
    }

    const string First = "Kana! You're finally up.";

    static bool Shown(string name) => Host.Named(name).activeInHierarchy;

    /// <summary>
    /// Returns null when the speaker's bubble is hidden, so a silent speaker can be told apart from
    /// any line.
    /// </summary>
    static string Said(string who) => Shown(who + ".TextBubble") ? Play.Text(who + ".Line") : null;

    static GameObject Thing(string name, bool active = true)
    {
        var thing = new GameObject(name);
        thing.SetActive(active);
        return thing;
    }

    static void Flag(string name, object value) => DialogueMgr.Instance.AddToDictionary(name, value);

    static object FlagValue(string name) => DialogueMgr.Instance.GetFlagValue(name);

    static void Put(string name, float x) => Host.Named(name).transform.position = new Vector3(x, Floor);

    /// <summary>
    /// Moves Kana 3 units right, steps, then puts her back. This gives a zone at x a fresh entry
    /// even if she was already inside it.
    /// </summary>
    static void Enter(float x)
    {
        Put("Kana", x + 3);
        Host.Step();
        Put("Kana", x);
        Host.Run(0.5f);
    }

    static T Zone<T>(float x) where T : Component
    {
        var zone = new GameObject(typeof(T).Name);
        zone.transform.position = new Vector3(x, Floor);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        return zone.AddComponent<T>();
    }

    static void Tap(params KeyCode[] keys)
    {
        foreach (var key in keys) Host.Tap(key);
    }

    [Fact]
    public void MomosConversationRunsItsLinesChoicesFlagsAndBranch()
    {
        Play.Day19();
        // Three seconds right puts Kana at 0.8 beside Momo. E opens the first line and pauses the
        // game.
        Play.Do("RightArrow 3");
        Tap(KeyCode.E);
        Assert.Equal(First, Said("Momo"));
        Assert.True(PauseGame.Paused);
        Tap(KeyCode.E);
        Assert.Equal(("Morning, Momo.", null), (Said("Kana"), Said("Momo")));
        Tap(KeyCode.E);
        Assert.Equal("Will you write in your diary today?", Said("Momo"));
        // After the question, the choices are still hidden at 0.9 s and shown by 1.1 s.
        Host.Run(0.9f);
        Assert.False(Shown("Kana.Choice1"));
        Host.Run(0.2f);
        Assert.Equal(("Sure, I will.", "Maybe later."), (Play.Text("Kana.Choice1"), Play.Text("Kana.Choice2")));

        Tap(KeyCode.Alpha3); // two choices only
        Tap(KeyCode.Alpha2);
        Assert.Equal("I'm too tired for that.", Said("Kana"));
        Tap(KeyCode.E);
        Assert.Equal("Good. See you tonight!", Said("Momo"));
        Assert.Equal(new object[] { "Write in my diary", 1, true }, new[] { FlagValue("todo"), FlagValue("Quest"), FlagValue("Write in my diary") });
        Assert.Equal(("[/]Write in my diary", "Todo list updated"), (Play.Text("Phone.ToDoList"), Play.Text("Notice")));

        // E ends the talk, unpauses the game and brings back the talk prompt. An E right after
        // does nothing, while after 0.1 s E starts again from the first line.
        Tap(KeyCode.E);
        Assert.True(Said("Momo") == null && !PauseGame.Paused && Shown("Momo.DialoguePrompt"));
        Tap(KeyCode.E);
        Assert.Null(Said("Momo"));
        Host.Run(0.1f);
        Tap(KeyCode.E);
        Assert.Equal(First, Said("Momo"));
        Host.Run(2);
        Assert.Equal("Task completed", Play.Text("Notice"));
    }

    [Fact]
    public void BranchTakesDefaultOtherwiseAndAMissingJsonEndsAtOnce()
    {
        Play.Day19();
        var dialogue = DialogueMgr.Instance;
        // The loop runs once with Quest 0 and once with no Quest flag set after Init. Node s3
        // leads to the default line both times.
        foreach (var quest in new object[] { 0, null })
        {
            dialogue.Init();
            if (quest != null) Flag("Quest", quest);
            dialogue.BeginDialogue("Momo", "Day19");
            dialogue.SetHeadNode("s3");
            Assert.Equal("Never mind, then.", ((Text)dialogue.MoveHead()).value);
            dialogue.EndDialogue();
        }

        // With an ID that has no json, E logs the missing file, shows no bubble and leaves the
        // game unpaused.
        Play.Get<DialogueUI>("Momo").ObjectID = "Nobody";
        Host.Run(0.2f);
        Enter(0.8f);
        Tap(KeyCode.E);
        Assert.Equal("Nobody.json does not exist.", Host.Log.Last(line => line.Contains("json")));
        Assert.Null(Said("Momo") ?? Said("Kana"));
        Assert.False(PauseGame.Paused);
    }

    [Fact]
    public void DialogueTriggerStartsMomosDialogueAsStatic()
    {
        Play.Day19();
        var momo = Play.Get<DialogueUI>("Momo");
        // A trigger at -4 with Momo as its private target is entered by walking left. It starts
        // her dialogue as Static and turns itself off.
        var trigger = Zone<DialogueTrigger>(-4);
        Host.Set(trigger, "targetObject", momo);
        Play.Do("LeftArrow 1");
        Assert.Equal((First, DialogueType.Static), (Said("Momo"), momo.DialogueType));
        Assert.False(trigger.gameObject.activeSelf);
    }

    [Fact]
    public void WalkingToTheBedSetsFlagsAndBedFields()
    {
        Play.Day19();
        var bed = Play.Get<ChangeFrame>("Bed");
        // The zones sit at -1, 0, 2.5, 4 and 4.5. Kana walks 7.7 s from -2.2 to about 5.5, so she
        // passes every zone.
        var momoSpeak = Zone<MomoSpeakSetter>(-1);
        momoSpeak.m_momoSpeakInt = 2;
        var time = Zone<TimeTextSetterChangeFrame>(0);
        (time.m_changeFrame, time.m_time) = (bed, "9:00 PM");
        var quest = Zone<QuestCompleter>(2.5f);
        var menu = Zone<MenuTypeChanger>(4);
        (menu.m_conditionType, menu.m_changeFrame, menu.m_menuType, menu.m_targetSpawnPoint) = (ConditionType.Default, bed, MenuType.Nap, Play.Get<SpawnPoint>("DormRoom.Left"));
        var canvas = Zone<DormBedCanvasChanger>(4.5f);
        (canvas.m_dormBed, canvas.m_canvasGroup) = (bed, new GameObject("NapMenu").AddComponent<CanvasGroup>());

        Play.Do("RightArrow 7.7");
        Assert.Equal(new object[] { 2, 1 }, new[] { FlagValue("MomoSpeak"), FlagValue("Quest") });
        Assert.Equal(("9:00 PM", MenuType.Nap, 2), (bed.m_timeText, bed.m_menuType, bed.m_questFlag));
        Assert.Same(menu.m_targetSpawnPoint, bed.m_target);
        Assert.Same(canvas.m_canvasGroup, bed.canvasGroup);
        Assert.All(new Component[] { momoSpeak, time, quest, menu, canvas }, setter => Assert.False(setter.gameObject.activeSelf));
    }

    [Fact]
    public void EachFlagSetterKindSetsItsOwnFlagsAndTurnsOffButBridge()
    {
        Play.Day19();
        var kinds = new Dictionary<FlagSetterType, string>
        {
            [FlagSetterType.Single] = "Tea",
            [FlagSetterType.NPC] = "MomoSpeak KanaSpeak LandladySpeak IanSpeak FSpeak DavidSpeak",
            [FlagSetterType.DormRoom] = "Fridge Sword Stove Laptop Bookshelf",
            [FlagSetterType.Hallway] = "TipBox MomoRoom DahyunRoom ChaeyoungRoom",
            [FlagSetterType.DormLobby] = "Bonsai BulletinBoard ShoeRack",
            [FlagSetterType.Docks] = "Sea",
            [FlagSetterType.ShoppingDistrict] = "PetShop Ramen Store",
            [FlagSetterType.City] = "City Hachiko",
            [FlagSetterType.University] = "Locker M101 SchoolBulletin OfficeShelf",
        };
        // Skip(2) drops the Single and NPC entries. Removing "City " keeps Hachiko but not City,
        // so ALL is the objects plus the NPC names.
        var objects = string.Join(" ", kinds.Values.Skip(2)).Replace("City ", "");
        kinds[FlagSetterType.AllObjects] = objects;
        kinds[FlagSetterType.ALL] = objects + " " + kinds[FlagSetterType.NPC];
        var set = kinds.Keys.ToDictionary(kind => (int)kind, kind => new SortedSet<string>());
        // Each setter's value is its kind as an int, and the handler files each flag name under
        // that value, so names are grouped by kind. The two extra Single setters with blank IDs
        // must add nothing, or the Single group would no longer be just Tea.
        DialogueMgr.Instance.SetFlagHandler += e => set[e.i_Value].Add(e.Name);
        foreach (var (kind, id) in kinds.Keys.Select(kind => (kind, "Tea")).Append((FlagSetterType.Single, "")).Append((FlagSetterType.Single, " ")).Append((FlagSetterType.Bridge, "Tea")))
        {
            var setter = Zone<DialogueFlagSetter>(-4);
            (setter.m_flagSetterType, setter.m_flagID, setter.m_flagValue) = (kind, id, (int)kind);
        }

        Put("Kana", -4);
        Host.Run(0.3f);
        // Every kind set exactly its listed names, and only the Bridge setter is still present
        // afterwards.
        Assert.All(kinds, kind => Assert.Equal(kind.Value.Split(' ').OrderBy(name => name), set[(int)kind.Key]));
        Assert.Equal(FlagSetterType.Bridge, Object.FindObjectsOfType<DialogueFlagSetter>().Single().m_flagSetterType);
    }

    /// <summary>
    /// Makes a zone at -4 that waits on flag Rain = 2 (or Quest, by type) and gives it a target
    /// through a private field.
    /// </summary>
    static T Condition<T>(ConditionType type, string field, object target) where T : Component
    {
        var zone = Zone<T>(-4);
        Host.Set(zone, "m_conditionType", type);
        Host.Set(zone, "m_flagName", "Rain");
        Host.Set(zone, "m_flagValue", 2);
        return Host.Set(zone, field, target);
    }

    [Fact]
    public void ConditionsWaitForQuestOneOrTheirFlagValue()
    {
        Play.Day19();
        var bed = Play.Get<ChangeFrame>("Bed");
        var canvas = Zone<DormBedCanvasChanger>(-4);
        (canvas.m_dormBed, canvas.m_canvasGroup) = (bed, new GameObject("NapMenu").AddComponent<CanvasGroup>());
        // AfterQuest waits for Quest = 1 and FlagCondition for Rain = 2. Until then nothing
        // changes and every zone stays active. After the flag is set and the zone re-entered, the
        // objects swap, the bed's menu type becomes NULL and the zones turn off.
        foreach (var (type, flag, value) in new[] { (ConditionType.AfterQuest, "Quest", 1), (ConditionType.FlagCondition, "Rain", 2) })
        {
            Flag("Quest", 0);
            Flag("Rain", 0);
            bed.m_menuType = MenuType.DormBed;
            GameObject shown = Thing("Shown", false), hidden = Thing("Hidden");
            var zones = new Component[] { Condition<ObjectActivator>(type, "m_gameObject", shown), Condition<ObjectDeactivator>(type, "m_gameObject", hidden), Condition<MenuTypeChanger>(type, "m_changeFrame", bed) };
            Enter(-4);
            Assert.True(!shown.activeSelf && hidden.activeSelf && bed.m_menuType == MenuType.DormBed);
            // The canvas changer has no condition. In the first pass it is asserted not to have
            // set the canvas yet; in the second pass the bed still holds the canvas from the first
            // pass, so the check expects it set.
            Assert.Equal(type != ConditionType.AfterQuest, bed.canvasGroup == canvas.m_canvasGroup);
            Assert.All(zones, zone => Assert.True(zone.gameObject.activeSelf));
            Flag(flag, value);
            Enter(-4);
            Assert.True(shown.activeSelf && !hidden.activeSelf && bed.m_menuType == MenuType.NULL);
            Assert.Same(canvas.m_canvasGroup, bed.canvasGroup);
            Assert.All(zones, zone => Assert.False(zone.gameObject.activeSelf));
        }
    }

    [Fact]
    public void AnActivatedNpcWalksThroughItsZonesAndFadesAway()
    {
        Play.Day19();
        var npc = new GameObject("Ian", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
        Put("Ian", -6);
        npc.SetActive(false);
        var walker = npc.AddComponent<AISystem>();
        // Ian starts inactive at -6 with one move to x = 4 at speed 2.
        Host.Set(walker, "AIMoveList", new List<AIControl> { new AIControl { MoveTo = new Vector2(4, Floor), Speed = 2 } });
        var calls = Zone<ObjectActivator>(-3);
        (calls.m_conditionType, calls.m_NPC, calls.m_startCount) = (ConditionType.Default, walker, true);
        var boils = Zone<ObjectActivatorAI>(-1);
        boils.m_gameObject = Thing("Kettle", false);
        var leaves = Zone<NPCDeactivator>(2.5f);
        var bag = Zone<ObjectDeactivator>(-4);
        (bag.m_conditionType, bag.m_gameObject) = (ConditionType.Default, new GameObject("Bag"));

        // Walking left through -3 activates Ian and starts his count, and the bag zone at -4
        // switches the bag off.
        Play.Do("LeftArrow 1");
        Assert.True(npc.activeSelf && walker.startCount && !bag.m_gameObject.activeSelf);
        // As Ian walks, the AI zone at -1 turns the kettle on and later turns itself off. The NPC
        // deactivator at 2.5 hides Ian with alpha 0 and turns itself off.
        Host.Run(1.2f);
        Assert.True(boils.m_gameObject.activeSelf && boils.gameObject.activeSelf);
        Assert.False(calls.gameObject.activeSelf || bag.gameObject.activeSelf);
        Host.Run(1);
        Assert.False(boils.gameObject.activeSelf);
        Host.Run(1);
        Assert.False(npc.activeSelf || leaves.gameObject.activeSelf);
        Assert.Equal(0f, npc.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void PortalFollowsItsFlagAndANewDayResetsIt()
    {
        Play.Day19();
        var portal = Thing("Portal").AddComponent<PortalDisabler>();
        (portal.flagName, portal.dialogue, portal.changeFrame) = ("DoorOpen", Thing("Talk"), Thing("Door"));
        // One step after creation, the portal has turned off both its dialogue and its door.
        Host.Step();
        Assert.False(portal.dialogue.activeSelf || portal.changeFrame.activeSelf);
        // The door opens only when the portal's value equals the DoorOpen flag; -1 never opens it,
        // and the Other flag has no effect. The dialogue stays on at 0.4 s and is off by 0.6 s.
        foreach (var (value, flag, open) in new[] { (2, 2, true), (2, 3, false), (2, 2, true), (-1, 2, false), (2, 2, true) })
        {
            portal.value = value;
            portal.dialogue.SetActive(true);
            Flag("DoorOpen", flag);
            Flag("Other", 2);
            Host.Run(0.4f);
            Assert.True(portal.dialogue.activeSelf);
            Host.Run(0.2f);
            Assert.Equal((false, open), (portal.dialogue.activeSelf, portal.changeFrame.activeSelf));
        }
        // Changing the sequence closes the door again.
        FrameMgr.Instance.ChangeSequence("Day20");
        Assert.False(portal.changeFrame.activeSelf);
    }

    [Fact]
    public void SentObjectAppearsAfterTheKnock()
    {
        Play.Day19();
        bool Playing(string sound) => AudioMgr2.Instance.m_SFXAudios.First(data => data.SFXName == sound).source.isPlaying;
        var momo = Host.Named("Momo");
        momo.SetActive(false);
        Zone<GameObjectSender>(-3).m_gameObject = momo;
        var door = Thing("Door", false);
        door.transform.position = new Vector3(-4.5f, Floor);
        door.AddComponent<BoxCollider2D>().isTrigger = true;
        // The door carries a copy of Momo's bubble, which the test script uses as its UI.
        var bubble = Object.Instantiate(Host.Named("Momo.Bubble"), door.transform);
        Host.Set(door.AddComponent<ATestScript>(), "uiCanvas", bubble.GetComponent<UIElement>());
        door.SetActive(true);

        // Walking left 2.4 s reaches the door at -4.5. E logs the knock, plays DoorKnock and sets
        // the start-screen pause.
        Play.Do("LeftArrow 2.4");
        Tap(KeyCode.E);
        Assert.Contains("knock knock", Host.Log);
        Assert.True(Playing("DoorKnock") && PauseGame.StartScreenPause);
        // At 1.3 s Momo and the door are both off. By 1.5 s Momo appears with DoorSFX, the pause
        // clears and the fader plays FadeIn.
        Host.Run(1.3f);
        Assert.False(momo.activeSelf || door.activeSelf);
        Host.Run(0.2f);
        Assert.True(momo.activeSelf && Playing("DoorSFX") && !PauseGame.StartScreenPause);
        Assert.Equal("FadeIn", Play.Get<Animator>("ScreenFader").CurrentState);
    }

    [Fact]
    public void SwitchPassesControlAndCameraToItsCharacter()
    {
        Play.Day19();
        var momo = new GameObject("MomoPlayable", typeof(Rigidbody2D));
        Put("MomoPlayable", 2);
        momo.SetActive(false);
        // The playable Momo starts inactive at x = 2 with her own movement and prompt.
        momo.AddComponent<CharacterMovement>().Weight = 0.1f;
        var interactor = momo.AddComponent<Interactor>();
        Host.Set(interactor, "m_prompt", Thing("MomoPrompt"));
        var change = Zone<Switch>(-4);
        change.m_targetCharacter = interactor;

        // Entering the switch at -4 hands control to Momo's interactor, shows her and hides Kana.
        // A second later the zone is off and the camera sits near x = 2.
        Play.Do("LeftArrow 1");
        Assert.Same(interactor, GameManager.Instance.currentControlledChar);
        Assert.True(momo.activeSelf && !Host.Named("Kana").activeSelf);
        Host.Run(1);
        Assert.False(change.gameObject.activeSelf);
        Assert.Equal(2, CameraMgr.Instance.m_activeCamera.transform.position.x, 1);
    }

    static Transform Point(float x)
    {
        var point = new GameObject("Point").transform;
        point.position = new Vector3(x, -3);
        return point;
    }

    /// <summary>
    /// Builds a cutscene action and sets its type and private fields by name.
    /// </summary>
    static CutsceneAction Action(ActionType type, params (string, object)[] fields)
    {
        var action = new CutsceneAction();
        Host.Set(action, "m_actionType", type);
        foreach (var (field, value) in fields) Host.Set(action, field, value);
        return action;
    }

    [Fact]
    public void CutscenePansTalksAndFadesInTurn()
    {
        Play.Day19();
        var momo = Play.Get<DialogueUI>("Momo");
        var phone = Play.Get<CellphoneManager>("Cellphone");
        var pan = Action(ActionType.cinematicPanning, ("m_startPos", Point(-2)), ("m_endPos", Point(2)), ("m_speed", 2f));
        var talk = Action(ActionType.dialogue, ("m_dialogueType", DialogueType.Static), ("m_targetObject", momo));
        var cutscene = Zone<Cutscene>(-4);
        cutscene.list = new List<CutsceneAction> { pan, talk, Action(ActionType.cinematicFade) };
        bool CutsceneUI() => PauseGame.Paused && Host.Get<bool>(phone, "isCutsceneActive");

        // Entering the cutscene switches to the cinematic camera, pauses the game, marks the
        // phone's cutscene state and keeps the dialogue in standby while the pan runs.
        Play.Do("LeftArrow 1");
        Assert.Equal(CameraType.CinematicCamera, CameraMgr.Instance.m_activeCameraType);
        Assert.Equal(ActionState.standby, talk.ActionState);
        Assert.True(CutsceneUI());
        // After two seconds the pan has ended and Momo's first line shows as Static. Two E
        // presses, the 1.1 s wait for choices, then choice 1 and two more E presses end the talk,
        // and the type goes back to Default.
        Host.Run(2);
        Assert.Equal(ActionState.end, pan.ActionState);
        Assert.Equal((First, DialogueType.Static), (Said("Momo"), momo.DialogueType));
        Tap(KeyCode.E, KeyCode.E);
        Host.Run(1.1f);
        Tap(KeyCode.Alpha1, KeyCode.E, KeyCode.E);
        Assert.Equal(DialogueType.Default, momo.DialogueType);
        Assert.Equal("FadeOut", Play.Get<Animator>("ScreenFader").CurrentState);
        Assert.True(CutsceneUI());
        // The cutscene is still active 2.3 s into the fade. By 2.5 s the follow camera is back and
        // the cutscene state and zone are off.
        Host.Run(2.3f);
        Assert.True(CutsceneUI() && cutscene.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.Equal(CameraType.PlayerFollowCamera, CameraMgr.Instance.m_activeCameraType);
        Assert.False(CutsceneUI() || cutscene.gameObject.activeSelf);
    }
}
