/*
 * Builds each frame menu and story scene into the loaded Day 19 game scene, then steps simulated
 * time to check its fades, pauses, flags, sounds, frames and day changes. The static helpers read
 * live state from the singleton managers, so every assertion sees the scene as it stands after the
 * last Host step. Build places a scene's trigger box on Kana's spot and fills its fields while the
 * object is still inactive, so the script wakes with them set. Many scenes wait on dialogue flags:
 * tests set them to 0, build the scene, then set them to 1 through Flags, which steps once so the
 * scene can react before the assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DialogueSystem;
using UnityEngine;
using Xunit;

/// <summary>The frame menu and story scenes, built into the game scene on Day 19.</summary>
public class FrameMenuAndStoryTests : TestBase
{
    /// <summary>
    /// The ground height in the dorm room. Kana stands at y = -4.114 on Day 19, as the opening test
    /// also asserts.
    /// </summary>
    const float Floor = -4.114f;
    static ChangeFrame Bed => Play.Get<ChangeFrame>("Bed");
    static string Fade => Play.Get<Animator>("ScreenFader").CurrentState;
    static string Day => FrameMgr.Instance.m_activeSequence.sequenceID;
    static string FrameID => FrameMgr.Instance.m_activeFrame.FrameID;
    static CameraType Camera => CameraMgr.Instance.m_activeCameraType;
    static List<LayerType> Layers => FrameMgr.Instance.m_activeSequence.GlobalActiveLayers;
    static float KanaX => Play.KanaAt.x;
    /// <summary>
    /// Counts either pause, the in-game one or the start-screen one, so "not Paused" needs both to
    /// be clear.
    /// </summary>
    static bool Paused => PauseGame.Paused || PauseGame.StartScreenPause;
    static bool MenuShown => Bed.canvasGroup.gameObject.activeSelf;
    static Interactor Controlled => GameManager.Instance.currentControlledChar;
    static bool Shown(string name) => Host.Named(name).activeSelf;
    static object Flag(string name) => DialogueMgr.Instance.GetFlagValue(name);
    /// <summary>
    /// Finds the named effect's source and reports whether it is playing right now. First throws if
    /// no effect has that name.
    /// </summary>
    static bool Played(string sfx) => AudioMgr2.Instance.m_SFXAudios.First(s => s.SFXName == sfx).source.isPlaying;
    static float Grey => Play.Get<GrayscaleFX>("FollowCamera").GrayScaleAmount;
    static SpawnPoint Spawn(string name) => Play.Get<SpawnPoint>(name);
    /// <summary>
    /// A new list holding only the Day 20 layer. Scenes given it are expected to show Hallway.Day20
    /// or to leave S_Day20 as the only active layer.
    /// </summary>
    static LayerListData Day20Layer => new LayerListData { Layers = { LayerType.S_Day20 } };

    /// <summary>Each test ends with nothing thrown.</summary>
    public override void Dispose()
    {
        // The count is taken before base.Dispose, so it covers only what the test itself ran. The
        // assertion comes after teardown, so a failing test still gets cleaned up.
        int exceptions = Host.ExceptionCount;
        base.Dispose();
        Assert.Equal(0, exceptions);
    }

    /// <summary>Day 19 in the dorm room, and a cutscene of no actions: begun, it ends at once.</summary>
    static Cutscene Day19()
    {
        Play.Day19();
        // The cutscene is active and has no actions. Tests hand it to a scene and use Began to see
        // whether the scene started it.
        return Thing(true).AddComponent<Cutscene>();
    }

    static void Flags(int value, params string[] names)
    {
        foreach (var name in names) DialogueMgr.Instance.AddToDictionary(name, value);
        // One step lets scripts that watch the dictionary react before the caller asserts.
        Host.Step();
    }

    static GameObject Thing(bool active = false)
    {
        var go = new GameObject();
        go.SetActive(active);
        return go;
    }

    /// <summary>A script on a trigger box where Kana stands, its fields set before it wakes.</summary>
    static T Build<T>(Action<T> setup) where T : Component
    {
        var go = Thing();
        // This is Kana's Day 19 start (-2.2, Floor), so the trigger overlaps her as soon as it is
        // switched on.
        go.transform.position = new Vector3(-2.2f, Floor, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var script = go.AddComponent<T>();
        // UI scenes get the bed's uiCanvas, copied through Host, so they have a canvas to draw on.
        if (script is BaseUI) Host.Set(script, "uiCanvas", Host.Get(Bed, "uiCanvas"));
        setup(script);
        // Activating last means the script wakes with every field that setup wrote.
        go.SetActive(true);
        return script;
    }

    /// <summary>
    /// Counts as begun if the begin flag is set or if the object has already switched off. A
    /// cutscene with no actions may end within the same step.
    /// </summary>
    static bool Began(Cutscene cutscene) => cutscene.begin || !cutscene.gameObject.activeSelf;

    /// <summary>
    /// Gives Momo an interactor whose prompt is an inactive object, so control can be switched to
    /// her.
    /// </summary>
    static Interactor MomoInteractor() => Host.Set(Host.Named("Momo").AddComponent<Interactor>(), "m_prompt", Thing());

    /// <summary>The transition's place, captioned with its name.</summary>
    static void Place(GameTransitionType type) => Host.Get<List<TransitionCameraData>>(CameraMgr.Instance, "m_transitionCameraDataList")
        .Add(new TransitionCameraData { m_transitionType = type, m_frameLocation = Thing().transform, m_dialogueTransition = type.ToString() });

    static void Use()
    {
        // The step comes first so the newly activated trigger has run a frame with Kana inside it
        // before E is pressed.
        Host.Step();
        Host.Tap(KeyCode.E);
    }

    /// <summary>The bed's menu made that kind (as MenuTypeChanger does) and led to the hallway; Kana at the bed (its quest
    /// becomes 2) with Quest at that value opens it and confirms.</summary>
    static void UseBed(MenuType kind, int quest = 2)
    {
        Bed.m_menuType = kind;
        Bed.m_target = Spawn("Hallway.Left");
        // (5.5, Floor) is the bed's spot in the dorm room, beside the desk.
        Host.Named("Kana").transform.position = new Vector3(5.5f, Floor, 0);
        Flags(quest, "Quest");
        Host.Tap(KeyCode.E);
        Host.Tap(KeyCode.E);
    }

    [Fact]
    public void DormBedCancelsOrSleepsToTheNextDayOnlyAtItsQuest()
    {
        Day19();
        // With Quest 0 the bed refuses: it logs its line and leaves the menu closed and the game
        // unpaused.
        UseBed(MenuType.DormBed, 0);
        Assert.Contains("I don't feel sleepy.", Host.Log);
        Assert.False(MenuShown || Paused);
        // Six seconds pass and the day is still Day19, so the refusal started no sleep.
        Host.Run(6);
        Assert.Equal("Day19", Day);
        // A plain E at Quest 0 still opens the menu and pauses, and Escape closes it and unpauses.
        Host.Tap(KeyCode.E);
        Assert.True(MenuShown && PauseGame.Paused);
        Host.Tap(KeyCode.Escape);
        Assert.False(MenuShown || Paused);

        UseBed(MenuType.DormBed);
        // Confirming at the bed's quest resets Quest to 0 at once, plays Sleep and pauses during
        // the fade out.
        Assert.Equal(("FadeOut", 0, true, true), (Fade, Flag("Quest"), Played("Sleep"), Paused));
        Host.Run(5);
        // Five seconds later the sequence is Day20, with its caption shown. Kana stands at x = 24,
        // the Hallway.Left spawn given as m_target, and play has resumed.
        Assert.Equal(("Day20", "DAY 20", 24f, false), (Day, Play.Text("DayCaption"), KanaX, Paused));

        // A later night asks the Quest afresh.
        FrameMgr.Instance.ChangeFrame(Spawn("DormRoom.Left"));
        Host.Run(0.2f);
        // Quest 1 is below the 2 the bed wants, so the flag stays at 1 and no menu or pause
        // follows.
        UseBed(MenuType.DormBed, 1);
        Assert.Equal((1, false, false), (Flag("Quest"), MenuShown, Paused));
    }

    [Fact]
    public void BusStopBringsTheBusThenChangesFrame()
    {
        Day19();
        var bus = Thing(true).AddComponent<Animator>();
        bus.gameObject.AddComponent<BusScript>();
        // A second ChangeFrame set up as a bus stop. It shares the bed's canvas group and gets a
        // bare animated bus through Host.
        var stop = Build<ChangeFrame>(c => { c.m_menuType = MenuType.BusStop; c.canvasGroup = Bed.canvasGroup; c.m_target = Spawn("Hallway.Left");
            c.m_busTargetLocation = Spawn("DormRoom.Right").transform; Host.Set(c, "Bus", bus.gameObject); });
        Use();
        Host.Tap(KeyCode.E);
        Assert.Equal("BusMove", bus.CurrentState);
        // 2.52 s covers the bus's drive. It ends idle at x = 7.5, the DormRoom.Right spawn, while
        // the frame is still the dorm room.
        Host.Run(2.52f);
        Assert.Equal((7.5f, "BusIdle", "DormRoom"), (bus.transform.position.x, bus.CurrentState, FrameID));
        Host.Run(1);
        // One second later the frame has changed to the hallway, with Kana at its left spawn.
        Assert.Equal(("Hallway", 24f, false), (FrameID, KanaX, Paused));
    }

    [Fact]
    public void ClassroomOnDay20GoesToClassWithItsLayers()
    {
        Day19();
        FrameMgr.Instance.ChangeSequence("Day20");
        Place(GameTransitionType.Class);
        // An empty layer list, so the test expects no active layers after the transition.
        Bed.m_layersList.Add(new LayerListData());
        UseBed(MenuType.Classroom);
        // Confirming switches at once to the transition camera captioned "Class", sets Quest to 1
        // and MomoSpeak to 4, clears the layers and hides the cellphone.
        Assert.Equal((CameraType.TransitionCamera, "Class", 1, 4, 0, false), (Camera, Play.Text("TransitionCaption"), Flag("Quest"), Flag("MomoSpeak"), Layers.Count, Shown("Cellphone")));
        Host.Run(0.2f);
        Assert.True(Paused && !Shown("Bed"));
        // About eight seconds later the hallway, the follow camera and the cellphone return.
        // Hallway.Day20 stays hidden because the list was empty.
        Host.Run(7.8f);
        Assert.Equal(("Hallway", 24f, CameraType.PlayerFollowCamera, false, false, true), (FrameID, KanaX, Camera, Shown("Hallway.Day20"), Paused, Shown("Cellphone")));
    }

    [Fact]
    public void NapLoadsItsLayersThenClearsTheQuest()
    {
        Day19();
        Bed.m_layersList.Add(Day20Layer);
        // Nap at Quest 1 does nothing, since it needs 2.
        UseBed(MenuType.Nap, 1);
        Assert.False(MenuShown || Paused);
        UseBed(MenuType.Nap);
        // Quest drops to -1 while Nap becomes 1. Quest reaches 0 only after the fade back in, 5.2
        // s later.
        Assert.Equal(("FadeOut", -1, 1, true, true), (Fade, Flag("Quest"), Flag("Nap"), Played("Sleep"), Paused));
        Host.Run(5);
        Assert.Equal(("Hallway", 24f, true), (FrameID, KanaX, Shown("Hallway.Day20")));
        Host.Run(0.2f);
        Assert.Equal(("FadeIn", CameraType.PlayerFollowCamera, 0, false), (Fade, Camera, Flag("Quest"), Paused));
    }

    [Fact]
    public void NightmareGoesToTheNightmareThenChangesFrame()
    {
        Day19();
        Place(GameTransitionType.Nightmare);
        // At Quest 0 the nightmare menu stays shut.
        UseBed(MenuType.Nightmare, 0);
        Assert.False(MenuShown || Paused);
        UseBed(MenuType.Nightmare);
        Assert.Equal(("FadeOut", 0, true, true, false), (Fade, Flag("Quest"), Played("Sleep"), Paused, Shown("Cellphone") || MenuShown));
        Host.Run(5);
        // Five seconds after the fade, the nightmare transition shows full distortion (1) and no
        // grey (0).
        Assert.Equal((CameraType.TransitionCamera, "Nightmare", 1f, 0f), (Camera, Play.Text("TransitionCaption"), Play.Get<DistortionFX>("FollowCamera").Amount, Grey));
        Host.Run(4);
        Assert.Equal(("Hallway", 24f, false), (FrameID, KanaX, Paused));
    }

    [Fact]
    public void BoxSceneUnpacksTheBox()
    {
        var cut = Day19();
        var kana = Play.Get<Animator>("Kana");
        // Every object field gets a new inactive object, so the test can watch which ones the
        // scene switches on.
        var box = Build<BoxScene>(b => { b.m_boxCutScene = cut; b.m_kanaAnimator = kana; b.m_redBook = Thing(); b.m_bookShelfStuff = Thing(); b.m_box = Thing(); b.m_clip = Thing(); });
        // No key is pressed: the scene starts once its trigger, placed on Kana, has run a step.
        Host.Step();
        Assert.True(Paused && Fade == "FadeOut");
        Host.Run(1.1f);
        // By 1.1 s the scene has faded in, shown the shelf and the box, begun the cutscene and
        // moved Kana to (-5.168, -0.088).
        Assert.True(Fade == "FadeIn" && box.m_bookShelfStuff.activeSelf && box.m_box.activeSelf && Began(cut) && Play.KanaAt == new Vector3(-5.168f, -0.088f, 0));
        Host.Run(2.6f);
        Assert.Equal("ReachLeft", kana.CurrentState);
        Host.Run(0.5f);
        // The red book appears 3.1 s after the fade in, 0.5 s after ReachLeft began, and the clip
        // is still off.
        Assert.True(box.m_redBook.activeSelf && !box.m_clip.activeSelf);
        Host.Run(0.2f);
        // 0.2 s later the clip appears and the unpack quest flag is set to 1.
        Assert.Equal((true, 1), (box.m_clip.activeSelf, Flag("Unpack my stuff in my room.")));
        Host.Run(0.5f);
        // By now Kana is idle, BoxCut is 1 and the scene's object is off, but the pause lasts
        // about 3.3 s longer.
        Assert.Equal(("Idle", 1, false, true), (kana.CurrentState, Flag("BoxCut"), box.gameObject.activeSelf, Paused));
        Host.Run(3.3f);
        Assert.False(Paused);
    }

    [Fact]
    public void BookCutsceneReachesThenShowsTheString()
    {
        Day19();
        var book = Build<BookCutscene>(b => { b.gameObject.AddComponent<SpriteRenderer>(); b.StringObj = Thing(true); b.StringActivator = Thing(true); b.Convo = Thing(true); });
        Use();
        // Using it triggers Kana's Reach. The conversation object, active when built, is switched
        // off right after.
        Assert.True(Play.Get<Animator>("Kana").IsTriggered("Reach") && !book.Convo.activeSelf);
        Host.Run(2);
        // Two seconds later the conversation, the string and the string activator are all on.
        Assert.True(book.Convo.activeSelf && book.StringObj.activeSelf && book.StringActivator.activeSelf);
    }

    [Fact]
    public void ConfrontationSceneeBringsMomoInThenTheNextDay()
    {
        var cut = Day19();
        var momo = Play.Get<DialogueUI>("Momo");
        // Momo starts hidden and the screen starts faded out, so the scene's fade in and her
        // arrival can be seen.
        momo.gameObject.SetActive(false);
        TransitionMgr.Instance.PlayFadeOut();
        Build<ConfrontationScenee>(c => { c.m_momo = momo; c.m_target = Spawn("DormRoom.BedSide"); c.m_cutscene = cut; });
        // Both flags start at 0. Setting ComeIn alone to 1 pauses, knocks, fades in, shows Momo
        // and begins the cutscene.
        Flags(0, "ComeIn", "Fight");
        Flags(1, "ComeIn");
        Assert.True(PauseGame.Paused && Played("DoorSFX") && Fade == "FadeIn" && Shown("Momo") && Began(cut));
        // Fight at 1 fades out. Two seconds later Day 20 starts with Kana at the bed side, x = 5.
        Flags(1, "Fight");
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        Assert.Equal(("Day20", "DAY 20", 5f, false), (Day, Play.Text("DayCaption"), KanaX, PauseGame.Paused));
    }

    [Fact]
    public void CrumblingTransitionTriggerStartsTheFallingGame()
    {
        var cut = Day19();
        // Two spawners with maxSpawnTime 3. Once the falling game runs, each is expected to have
        // spawnTime 3.
        var debris = new[] { 1, 2 }.Select(_ => Host.Set(Thing().AddComponent<DebrisSpawning>(), "maxSpawnTime", 3f)).ToList();
        var life = Thing().AddComponent<UnityEngine.UI.Text>();
        Flags(0, "Crumble");
        var crumble = Build<CrumblingTransitionTrigger>(c => { c.m_floorAnimator = Thing().AddComponent<Animator>(); c.m_cutscene = cut;
            c.m_debrisSpawning1 = debris[0]; c.m_debrisSpawning2 = debris[1]; c.m_fallingGame = Host.Set(Thing().AddComponent<FallingGame>(), "LifeText", life); });
        Flags(1, "Crumble");
        // Crumble at 1 collapses the floor and fades out at once. The cutscene begins within 2 s
        // and the fade in comes 3 s after that.
        Assert.Equal(("FloorCollapse", "FadeOut"), (crumble.m_floorAnimator.CurrentState, Fade));
        Host.Run(2);
        Assert.True(Began(cut));
        Host.Run(3);
        Assert.Equal("FadeIn", Fade);
        Host.Run(2);
        Assert.All(debris, d => Assert.Equal(3f, Host.Get(d, "spawnTime")));
        // The falling game's Life was never set, so its text reads "Life: 0".
        Assert.Equal("Life: 0", life.text);
    }

    [Fact]
    public void DiaryNightmareTriggerWakesIntoTheNextDay()
    {
        Day19();
        // The trigger starts on contact with Kana, and its target is where she wakes.
        Build<DiaryNightmareTrigger>(d => d.m_target = Spawn("DormRoom.BedSide"));
        Host.Step();
        Assert.True(Paused && Fade == "FadeOut");
        Host.Run(2);
        // Two seconds after the fade out, the transition camera shows "Kana wakes up." and fades
        // in.
        Assert.Equal((CameraType.TransitionCamera, "Kana wakes up.", "FadeIn"), (Camera, Play.Text("TransitionCaption"), Fade));
        Host.Run(6);
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        // Six seconds later a fade out leads to Day 20 at the bed side, x = 5, with the follow
        // camera back.
        Assert.Equal(("Day20", "DAY 20", 5f, CameraType.PlayerFollowCamera, false), (Day, Play.Text("DayCaption"), KanaX, Camera, Paused));
    }

    [Fact]
    public void DocksCutSceneShowsItsFrameUntilTheQuest()
    {
        var cut = Day19();
        var dock = Thing(true).AddComponent<BoxCollider2D>();
        Flags(0, "LandladyCutScene", "Quest");
        var docks = Build<DocksCutScene>(d => { d.m_layerList.Add(Day20Layer); d.m_cutScene = cut; d.m_spawnPoint = Spawn("Hallway.Left"); d.m_docB = dock.gameObject; });
        // LandladyCutScene at 1 pauses, disables dock B's collider and fades out.
        Flags(1, "LandladyCutScene");
        Assert.True(Paused && !dock.enabled && Fade == "FadeOut");
        Host.Run(4);
        Assert.Equal("FadeIn", Fade);
        Host.Run(0.1f);
        // The fade in comes after 4 s. By 4.1 s Kana is at the hallway's left spawn, with the Day
        // 20 layer shown and the cutscene begun.
        Assert.Equal(("Hallway", 24f, true, true), (FrameID, KanaX, Shown("Hallway.Day20"), Began(cut)));
        // Quest at 1 ends the scene: the pause lifts and both dock B and the scene's object switch
        // off.
        Flags(1, "Quest");
        Assert.False(Paused || dock.gameObject.activeSelf || docks.gameObject.activeSelf);
    }

    [Fact]
    public void FDay14DiaryScenePhotoThenMomo()
    {
        var cut = Day19();
        var photo = Thing(true).AddComponent<Animator>();
        var momo = MomoInteractor();
        Flags(0, "Photo");
        var diary = Build<FDay14DiaryScene>(d => { d.m_picture = photo; d.m_cutScene = cut; d.m_target = Spawn("DormRoom.Right"); d.m_momo = momo; });
        Use();
        // Using it pauses, disables its own collider so it cannot be used twice, and starts the
        // photo's FadePhoto.
        Assert.True(Paused && !diary.GetComponent<Collider2D>().enabled && photo.CurrentState == "FadePhoto");
        Host.Run(8);
        // Eight seconds later the photo is off and the cutscene has begun.
        Assert.True(!photo.gameObject.activeSelf && Began(cut));
        Flags(1, "Photo");
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        // Two seconds after Photo reaches 1, control passes to Momo and Kana is hidden.
        Assert.Equal((momo, false), (Controlled, Shown("Kana")));
        Host.Run(1);
        // Momo ends at DormRoom.Right (x = 7.5) with the clock at 10:00 AM, and play resumes.
        Assert.Equal((7.5f, "10:00 AM", false), (momo.transform.position.x, Play.Text("TimeCaption"), Paused));
    }

    [Fact]
    public void FDay20EatFoodSceneSitsToEatThenLeaves()
    {
        var cut = Day19();
        var kana = Play.Get<Animator>("Kana");
        Flags(0, "EatFood");
        var eat = Build<FDay20EatFoodScene>(e => { e.m_kanaAnimator = kana; e.m_shadow = Thing(true); e.m_food = Thing(); e.m_cutscene = cut;
            e.m_target = Spawn("DormRoom.BedSide"); e.m_layersList.Add(Day20Layer); e.m_cellphone = Host.Named("Cellphone"); });
        Use();
        // In one step the scene pauses, hides the cellphone, fades out and sets KanaSpeak to 4.
        Assert.True(PauseGame.Paused && !Shown("Cellphone") && Fade == "FadeOut" && (int)Flag("KanaSpeak") == 4);
        Host.Run(4);
        // Four seconds later Kana sits at (-0.683, -0.246) with the food shown and her shadow
        // hidden, and play has resumed while she is seated.
        Assert.True(eat.m_food.activeSelf && !eat.m_shadow.activeSelf && kana.CurrentState == "SittingRight" && Fade == "FadeIn" && !PauseGame.Paused
            && Play.KanaAt == new Vector3(-0.683f, -0.246f, 0));
        Host.Run(0.5f);
        Assert.True(Began(cut));
        Flags(1, "EatFood");
        // EatFood at 1 fades out and sets Quest to 1.
        Assert.Equal(("FadeOut", 1), (Fade, Flag("Quest")));
        Host.Run(2);
        // Two seconds later Kana stands idle at the bed side with her shadow back, grey at 0.2 and
        // Day20 as the only layer.
        Assert.Equal(("Idle", true, 5f, 0.2f, LayerType.S_Day20), (kana.CurrentState, eat.m_shadow.activeSelf, KanaX, Grey, Layers.Single()));
        Host.Run(0.4f);
        // 0.4 s later the fade in, the door sound and the cellphone come back together.
        Assert.True(Fade == "FadeIn" && Played("DoorSFX") && Shown("Cellphone"));
    }

    [Fact]
    public void FDay6KnockKnockKnocksThenBeginsItsCutscene()
    {
        var cut = Day19();
        // Starts inactive, so the test sees the knock scene switch it on.
        cut.gameObject.SetActive(false);
        var knock = Build<FDay6KnockKnock>(k => k.m_cutscene = cut);
        Use();
        // Using it disables the trigger, sets MomoSpeak to 1 and knocks. The cutscene follows 0.4
        // s later.
        Assert.True(!knock.GetComponent<Collider2D>().enabled && (int)Flag("MomoSpeak") == 1 && Played("DoorKnock"));
        Host.Run(0.4f);
        Assert.True(cut.gameObject.activeSelf && cut.begin);
    }

    [Fact]
    public void FDay6SceneAndFDay7SceneSwitchCharacterAndFrame()
    {
        Day19();
        var momo = MomoInteractor();
        // Local helper: a Switch on a new active object, aimed at the given character.
        Switch To(Interactor character) => Host.Set(Thing(true).AddComponent<Switch>(), "m_targetCharacter", character);
        var food = Thing();
        // FDay6Scene waits on MomoDone and FDay7Scene on FoodDone. Both flags are 0 before the
        // scenes are built.
        Flags(0, "MomoDone", "FoodDone");
        Build<FDay6Scene>(f => { f.m_switchScript = To(momo); f.m_target = Spawn("DormRoom.Right"); });
        Build<FDay7Scene>(f => { f.m_switchScript = To(Play.Get<Interactor>("Kana")); f.m_target = Spawn("DormRoom.Left"); f.m_food = food; });
        Flags(1, "MomoDone");
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        // Two seconds after MomoDone, Momo is in control at x = 7.5 with the clock at 9:00 AM.
        Assert.Equal((momo, 7.5f, "9:00 AM"), (Controlled, momo.transform.position.x, Play.Text("TimeCaption")));
        Flags(1, "FoodDone");
        // FoodDone at 1 shows the food and fades in. One second later a fade out hands control
        // back to Kana.
        Assert.True(food.activeSelf && Fade == "FadeIn");
        Host.Run(1);
        Assert.Equal("FadeOut", Fade);
        Host.Run(1);
        // Kana is back at DormRoom.Left, x = -6, at 7:30 PM.
        Assert.Equal(("Kana", -6f, "7:30 PM"), (Controlled.name, KanaX, Play.Text("TimeCaption")));
    }

    [Fact]
    public void FreshAirSceneChangesLayersThenGreysAndFreesKana()
    {
        var cut = Day19();
        Flags(0, "FreshAir");
        Build<FreshAirScene>(f => { f.m_cutscene = cut; f.m_layersList.Add(Day20Layer); });
        Use();
        // Using it pauses, sets KanaSpeak to 3 and begins the cutscene.
        Assert.True(Paused && (int)Flag("KanaSpeak") == 3 && Began(cut));
        Flags(1, "FreshAir");
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        // Two seconds after FreshAir reaches 1, the Day20 layer is the only one active.
        Assert.Equal(LayerType.S_Day20, Layers.Single());
        Host.Run(1);
        Assert.Equal(("FadeIn", 1, false), (Fade, Flag("Quest"), Paused));
        Host.Run(2);
        // Grey reaches 0.3, compared to three decimals, two seconds after the fade in that ends
        // the pause.
        Assert.Equal(0.3f, Grey, 3);
    }
}
