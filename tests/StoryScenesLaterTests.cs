/*
 * Tests each later story script by building it into the running Day 19 scene, standing it on Kana,
 * then driving its flags, key presses and time. Build creates the script's object inactive, fills
 * its fields by name and only then activates it. The script therefore starts with its targets in
 * place and with Kana already inside its trigger box. Most scripts end in a pattern checked here:
 * a screen fade, a move to a spawn point or the next day after a fixed delay, the phone shown
 * again and the script's object switched off. WakesIntoTheNextDay holds the shared ending of the
 * nightmare scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DialogueSystem;
using UnityEngine;
using Xunit;

/// <summary>The story scripts from GraveScene on, each built into the running Day 19 scene.</summary>
public class StoryScenesLaterTests : TestBase
{
    /// <summary>
    /// Name of the screen fader's current animation state, such as FadeOut or FadeIn in the checks
    /// below.
    /// </summary>
    static string Fade => Play.Get<Animator>("ScreenFader").CurrentState;
    static CameraType ActiveCamera => CameraMgr.Instance.m_activeCameraType;
    static string Day => FrameMgr.Instance.m_activeSequence.sequenceID;
    static GameObject Phone => Host.Named("Cellphone");
    static string Frame => FrameMgr.Instance.m_activeFrame.FrameID;
    static bool Shown(Component component) => component.gameObject.activeSelf;
    static SpawnPoint Spot(string name) => Play.Get<SpawnPoint>(name);
    static void Flag(string name, int value) => DialogueMgr.Instance.AddToDictionary(name, value);
    static object Value(string name) => DialogueMgr.Instance.GetFlagValue(name);
    /// <summary>
    /// Uses the first effect with that name; Array.Find gives null when none matches, and reading
    /// source then throws.
    /// </summary>
    static bool Sounds(string name) => Array.Find(AudioMgr2.Instance.m_SFXAudios, s => s.SFXName == name).source.isPlaying;
    static Animator Animated(string name) => new GameObject(name).AddComponent<Animator>();
    /// <summary>
    /// Builds one layer list holding the given layer types, the shape the scripts' layer fields
    /// take.
    /// </summary>
    static List<LayerListData> Layers(params LayerType[] types) => new List<LayerListData> { new LayerListData { Layers = types.ToList() } };

    /// <summary>The script on a new object with a trigger box where Kana stands, its fields set: name, value, ...</summary>
    static T Build<T>(params object[] fields) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        // While the object is inactive, its script does not wake before the fields below are set.
        // Activating it afterwards starts the script with Kana already in the box.
        go.SetActive(false);
        go.transform.position = Play.KanaAt;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var script = go.AddComponent<T>();
        // Any BaseUI script is given the bed's speech bubble as its canvas.
        if (script is BaseUI) Host.Set(script, "uiCanvas", Play.Get<UIElement>("Bed.Bubble"));
        // Fields come as name, value pairs, read two at a time.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(script, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return script;
    }

    /// <summary>A cutscene with no actions: once begun it runs to its end and hides itself.</summary>
    static Cutscene NewCutscene(bool active = true)
    {
        var go = new GameObject("Cutscene");
        go.SetActive(active);
        return go.AddComponent<Cutscene>();
    }

    /// <summary>Momo as the later days have her: a character the game can switch to.</summary>
    static Interactor Momo()
    {
        // Uses the scene's Momo and adds a body and an Interactor with its own prompt, so control
        // can be handed to her.
        var momo = Host.Named("Momo");
        momo.AddComponent<Rigidbody2D>();
        var interactor = momo.AddComponent<Interactor>();
        Host.Set(interactor, "m_prompt", new GameObject("Momo.Prompt"));
        return interactor;
    }

    /// <summary>A transition place the scene lacks, its caption named after it.</summary>
    static void Place(GameTransitionType type) =>
        Host.Get<List<TransitionCameraData>>(CameraMgr.Instance, "m_transitionCameraDataList").Add(new TransitionCameraData
            { m_transitionType = type, m_frameLocation = new GameObject(type.ToString()).transform, m_dialogueTransition = type.ToString() });

    /// <summary>The nightmares' end, from the wake-up: fade out, 2 s later the next day, then the script off.</summary>
    static void WakesIntoTheNextDay(MonoBehaviour script, float fadeOut)
    {
        // At this point the transition camera shows "Kana wakes up." with the screen fading in.
        // fadeOut is how long it takes until the fade out.
        Assert.Equal((CameraType.TransitionCamera, "Kana wakes up.", "FadeIn"), (ActiveCamera, Play.Text("TransitionCaption"), Fade));
        Host.Run(fadeOut);
        Assert.True(PauseGame.Paused && Fade == "FadeOut");
        Host.Run(2);
        // Two seconds after the fade out, the game is on Day20 with Kana at x 5 and the day
        // caption playing.
        Assert.Equal(("Day20", 5f), (Day, Play.KanaAt.x));
        Assert.Equal((CameraType.PlayerFollowCamera, "DAY 20", "DayFade"), (ActiveCamera, Play.Text("DayCaption"), Play.Get<Animator>("DayCaption").CurrentState));
        Assert.True(Phone.activeSelf && !PauseGame.Paused);
        Host.Run(0.2f);
        // The script switches itself off within 0.2 s of the new day.
        Assert.False(Shown(script));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void GraveSceneHandsMomoBackToKanaAtOnePm()
    {
        Play.Day19();
        var momo = Momo();
        // Momo is in control when the grave scene starts.
        GameManager.Instance.ChangeCharacter(momo);
        var cutscene = NewCutscene();
        var kana = Play.Get<Interactor>("Kana");
        var grave = Build<GraveScene>("m_cutscene", cutscene, "m_kana", kana, "m_target", Spot("Hallway.Left"), "m_cellphone", Phone);
        // The trigger is moved onto Momo, since Build placed it on Kana.
        grave.transform.position = momo.transform.position;
        Flag("Grave", 0);
        Phone.SetActive(false);
        // E starts the scene. It sets the start-screen pause, runs the empty cutscene through and
        // hides it, and turns the trigger's collider off.
        Play.Do("E");
        Assert.True(PauseGame.StartScreenPause);
        Assert.False(Shown(cutscene) || grave.GetComponent<Collider2D>().enabled);

        // Grave set to 1 fades out. 2 s later Kana is in control and Momo is hidden. After 1 s
        // more, Kana stands at x 24 in the hallway with the 1:00 PM caption.
        Flag("Grave", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        Assert.Same(kana, GameManager.Instance.currentControlledChar);
        Assert.False(Shown(momo));
        Host.Run(1);
        Assert.Equal(("Hallway", 24f), (Frame, Play.KanaAt.x));
        Assert.Equal(("1:00 PM", "TimeFade"), (Play.Text("TimeCaption"), Play.Get<Animator>("TimeCaption").CurrentState));
        Assert.True(Phone.activeSelf && !PauseGame.StartScreenPause);
    }

    [Fact]
    public void HallwayCutSceneSetsTheLayersAndMovesOnAfterFiveSeconds()
    {
        Play.Day19();
        Build<HallwayCutScene>("m_target", Spot("Hallway.Left"), "m_layers", Layers(LayerType.S_Day20));
        // The flag starts the fade at once, but the frame changes only at the five-second mark:
        // still DormRoom at 4.9 s, then Hallway with its Day20 layer at 5 s.
        Flag("HallwayScene", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(4.9f);
        Assert.Equal("DormRoom", Frame);
        Host.Run(0.1f);
        Assert.True(Frame == "Hallway" && Host.Named("Hallway.Day20").activeSelf);
    }

    [Fact]
    public void RestaurantSeatsKanaForTheMealAndLeavesAfterIt()
    {
        Play.Day19();
        var cutscene = NewCutscene();
        var kana = Play.Get<Animator>("Kana");
        GameObject parfait = new GameObject("Parfait"), cake = new GameObject("Cake"), shadow = new GameObject("Shadow");
        parfait.SetActive(false);
        cake.SetActive(false);
        // Parfait and cake start hidden and the shadow starts shown, so the meal set-up can be
        // seen flipping them.
        Build<RestaurantSceneStart>("m_kanaAnimator", kana, "m_cutscene", cutscene, "m_parfait", parfait, "m_cake", cake, "m_shadow", shadow, "Cellphone", Phone);
        var end = Build<RestaurantSceneEnd>("m_kanaAnimator", kana, "m_shadow", shadow, "Cellphone", Phone, "m_target", Spot("Hallway.Left"));
        Flag("Restaurant", 0);
        // E starts the meal: start-screen pause, phone hidden, fade out and MomoSpeak set to 4.
        Play.Do("E");
        Assert.True(PauseGame.StartScreenPause && !Phone.activeSelf);
        Assert.Equal(("FadeOut", 4), (Fade, Value("MomoSpeak")));
        // After 4 s, Kana sits at a fixed seat with the props shown and the shadow hidden. The
        // cutscene begins half a second later.
        Host.Run(4);
        Assert.True(parfait.activeSelf && cake.activeSelf && !shadow.activeSelf);
        Assert.Equal(("SittingRight", "FadeIn"), (kana.CurrentState, Fade));
        Assert.Equal(new Vector3(-0.683f, -0.246f, 0), Play.KanaAt);
        Host.Run(0.5f);
        Assert.True(cutscene.begin);

        // Restaurant set to 1 ends the meal: fade out and Quest set to 1. The door sound plays at
        // 3 s, and the move to the hallway follows a tenth of a second later.
        Flag("Restaurant", 1);
        Host.Step();
        Assert.Equal(("FadeOut", 1), (Fade, Value("Quest")));
        Host.Run(3);
        Assert.True(Sounds("DoorSFX"));
        Host.Run(0.1f);
        Assert.Equal(("Idle", "Hallway"), (kana.CurrentState, Frame));
        Assert.True(shadow.activeSelf && Phone.activeSelf);
        Assert.False(PauseGame.StartScreenPause || Shown(end));
    }

    [Fact]
    public void StumbleTriggerTearsUpThenWakesMomoIntoTheNextDay()
    {
        Play.Day19();
        Cutscene kanaCutscene = NewCutscene(), tearCutscene = NewCutscene();
        var kana = Play.Get<Animator>("Kana");
        var tear = Animated("Tear");
        var momo = Momo();
        var stumble = Build<StumbleTrigger>("m_kanaAnimator", kana, "m_tearAnimator", tear, "m_kanaAnimMgr", Play.Get<AnimationMgr>("Kana"), "m_cutscene", tearCutscene,
            "m_kanaCutscene", kanaCutscene, "m_target", Spot("DormRoom.BedSide"), "m_momo", momo, "Cellphone", Phone);
        Flag("Stumble", 0);
        Flag("Fade", 0);
        Phone.SetActive(false);
        // Kana is already in the box, so one frame is enough for the start-screen pause.
        Host.Step();
        Assert.True(PauseGame.StartScreenPause && !Shown(kanaCutscene));
        // Stumble set to 1 plays the stumble. 3 s later the tear plays its reverse fade and the
        // tear cutscene begins.
        Flag("Stumble", 1);
        Host.Step();
        Assert.Equal("SnowStumbleRight", kana.CurrentState);
        Host.Run(3);
        Assert.True(tear.CurrentState == "ReverseFade" && tearCutscene.begin);

        // Fade set to 1 fades out and switches the script off at once. The wake-up caption follows
        // after 2 s, another fade out after 6 s more, and the next day 2 s after that.
        Flag("Fade", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Assert.False(PauseGame.StartScreenPause || Shown(stumble));
        Host.Run(2);
        Assert.Equal("Kana wakes up.", Play.Text("TransitionCaption"));
        Host.Run(6);
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        // Unlike the shared ending, the new day here is Momo's: she is in control at x 5, while
        // Kana is left idle.
        Assert.Same(momo, GameManager.Instance.currentControlledChar);
        Assert.Equal(("Day20", 5f), (Day, momo.transform.position.x));
        Assert.Equal((CameraType.PlayerFollowCamera, "DAY 20", "Idle"), (ActiveCamera, Play.Text("DayCaption"), kana.CurrentState));
        Assert.True(Phone.activeSelf);
    }

    [Fact]
    public void TearFaderFadesTheTearOnVanishOrWhenWalkedInto()
    {
        Play.Day19();
        Animator walkedTear = Animated("Tear"), vanishTear = Animated("Tear2");
        // This tear's trigger sits on Kana, so walking into it happens at once.
        var walked = Build<TearFader>("m_tearAnimator", walkedTear);
        var vanish = Build<TearFader>("m_tearAnimator", vanishTear);
        // Moved to the origin, this tear waits for the Vanish flag.
        vanish.transform.position = Vector3.zero;
        Flag("Vanish", 0);
        Host.Step();
        // Walked into, the tear starts fading at once, and its object is off within 0.2 s.
        Assert.True(walkedTear.CurrentState == "TearFade" && Shown(walked));
        Host.Run(0.2f);
        Assert.False(Shown(walked));

        // Vanish set to 1 fades the second tear, puts the flag back to 0 and switches the script
        // off.
        Flag("Vanish", 1);
        Host.Step();
        Assert.Equal(("TearFade", 0), (vanishTear.CurrentState, Value("Vanish")));
        Assert.False(Shown(vanish));
    }

    [Fact]
    public void WakeUpTriggerWakesKanaIntoTheNextDay()
    {
        Play.Day19();
        var wake = Build<WakeUpTrigger>("Cellphone", Phone, "m_target", Spot("DormRoom.BedSide"));
        Phone.SetActive(false);
        // Entering the box pauses the game and fades out straight away. The shared ending begins 2
        // s later with an 8 s fade out.
        Host.Step();
        Assert.True(PauseGame.Paused && Fade == "FadeOut");
        Host.Run(2);
        WakesIntoTheNextDay(wake, 8);
    }

    [Fact]
    public void WDay10ClimbAndWDay11NightmareFallThenWakeIntoTheNextDay()
    {
        // Both scripts go through the same steps, each with its own fall transition.
        Falls<WDay10Climb>(GameTransitionType.NightmareFalling);
        Falls<WDay11Nightmare>(GameTransitionType.NightmareFalling2);
    }

    static void Falls<T>(GameTransitionType fall) where T : BaseUI
    {
        Play.Day19();
        Place(fall);
        var climb = Build<T>("m_target", Spot("DormRoom.BedSide"), "Cellphone", Phone);
        Phone.SetActive(false);
        Play.Do("E");
        // E pauses the game, fades out and disables the trigger's collider at once.
        Assert.True(PauseGame.Paused && Fade == "FadeOut" && !climb.GetComponent<Collider2D>().enabled);
        Host.Run(3);
        // 3 s later the fall's caption shows with a fade in. 2 s after that, the shared wake-up
        // ending runs with a 7 s fade out.
        Assert.Equal((fall.ToString(), "FadeIn"), (Play.Text("TransitionCaption"), Fade));
        Host.Run(2);
        WakesIntoTheNextDay(climb, 7);
    }

    [Fact]
    public void WDay3NightmareClimbFadesTheMonsterThenWakesKana()
    {
        Play.Day19();
        var monster = Animated("Monster");
        var climb = Build<WDay3NightmareClimb>("m_monsterAnimation", monster, "m_target", Spot("DormRoom.BedSide"), "Cellphone", Phone);
        Phone.SetActive(false);
        Play.Do("E");
        // E fades the monster right away, and the wake-up ending starts 1.7 s later.
        Assert.True(PauseGame.Paused && monster.CurrentState == "MonsterFade" && !climb.GetComponent<Collider2D>().enabled);
        Host.Run(1.7f);
        WakesIntoTheNextDay(climb, 7);
    }

    [Fact]
    public void WDay10DavidTalkChangesTheLayersOnceDavidHasTalked()
    {
        Play.Day19();
        var talk = Build<WDay10DavidTalk>("m_layersList", Layers(LayerType.W_Day10));
        Flag("DavidTalk", 0);
        // While DavidTalk is 0 the script waits, and it is still shown after a second.
        Host.Run(1);
        Assert.True(Shown(talk));
        // DavidTalk set to 1 replaces the sequence's global layers with W_Day10 and switches the
        // script off in the same frame.
        Flag("DavidTalk", 1);
        Host.Step();
        Assert.Equal(new[] { LayerType.W_Day10 }, FrameMgr.Instance.m_activeSequence.GlobalActiveLayers);
        Assert.False(Shown(talk));
    }

    [Fact]
    public void WDay11DocksSceneShowsTheFlashbacksThenTheNightmare()
    {
        Play.Day19();
        Place(GameTransitionType.Nightmare);
        var flashbacks = Enumerable.Range(1, 4).Select(i => Animated("Flashback" + i)).ToArray();
        var docks = Build<WDay11DocksScene>("m_cellphone", Phone, "m_target", Spot("Hallway.Left"),
            "m_flashBack1", flashbacks[0], "m_flashBack2", flashbacks[1], "m_flashBack3", flashbacks[2], "m_flashBack4", flashbacks[3]);
        Flag("DramaTime", 0);
        // Each TearStory value plays its own flashback. From the second value on, each one also
        // hides one flashback, so 4, 3, 2 and then 1 stay active, that is 5 - i.
        for (int i = 1; i <= 4; i++)
        {
            Flag("TearStory", i);
            Host.Step();
            Assert.Equal("Show", flashbacks[i - 1].CurrentState);
            Assert.Equal(5 - i, flashbacks.Count(Shown));
        }
        // DramaTime set to 1 fades out, and the script is off within 0.2 s. By 3 s the phone is
        // hidden and the Nightmare transition shows. 3 s later Kana is back on the follow camera
        // in the hallway.
        Flag("DramaTime", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(0.2f);
        Assert.False(Shown(docks));
        Host.Run(2.8f);
        Assert.False(Phone.activeSelf);
        Assert.Equal((CameraType.TransitionCamera, "Nightmare"), (ActiveCamera, Play.Text("TransitionCaption")));
        Host.Run(3);
        Assert.Equal((CameraType.PlayerFollowCamera, "Hallway"), (ActiveCamera, Frame));
    }

    [Fact]
    public void WDay11GraveSceneMovesOnAfterKanasGraveTalk()
    {
        Play.Day19();
        var cutscene = NewCutscene();
        var grave = Build<WDay11GraveScene>("m_cutscene", cutscene, "m_target", Spot("Hallway.Left"), "m_layersList", Layers(LayerType.S_Day20));
        Flag("KanaGrave", 0);
        // E runs the empty cutscene through and disables the trigger's collider.
        Play.Do("E");
        Assert.False(Shown(cutscene) || grave.GetComponent<Collider2D>().enabled);
        // KanaGrave set to 1 fades out. 2 s later the scene is in the hallway with the Day20 layer
        // and the game unpaused, and then the script switches itself off.
        Flag("KanaGrave", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(2);
        Assert.True(Frame == "Hallway" && Host.Named("Hallway.Day20").activeSelf);
        Assert.False(PauseGame.Paused);
        Host.Run(0.2f);
        Assert.False(Shown(grave));
    }

    [Fact]
    public void WDay1CleanSceneHandsBackToKanaInTheNextFrame()
    {
        Play.Day19();
        var kana = Play.Get<Interactor>("Kana");
        // Control passes to Momo before the script is built.
        GameManager.Instance.ChangeCharacter(Momo());
        var clean = Build<WDay1CleanScene>("m_kana", kana, "m_target", Spot("Hallway.Left"), "m_layersList", Layers(LayerType.S_Day20));
        // Clean set to 1 fades out. 4 s later Kana is back in control at x 24 in the hallway, with
        // the Day20 layer on.
        Flag("Clean", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(4);
        Assert.Same(kana, GameManager.Instance.currentControlledChar);
        Assert.Equal(("Hallway", 24f), (Frame, Play.KanaAt.x));
        Assert.True(Host.Named("Hallway.Day20").activeSelf);
        Assert.False(Shown(clean));
    }

    [Fact]
    public void WDay1DoorQuestIsLockedUntilKanaHasTheKeys()
    {
        Play.Day19();
        var audio = AudioMgr2.Instance;
        // A door knob effect with its own source is appended to the manager's list.
        audio.m_SFXAudios = audio.m_SFXAudios.Append(new SFXAudioData { SFXName = "DoorKnobSFX", source = audio.AddAudio(null, false, false, 1) }).ToArray();
        var cutscene = NewCutscene(false);
        var door = Build<WDay1DoorQuest>("m_cutscene", cutscene, "m_target", Spot("Hallway.Left"));
        // Without Keys, E plays the knob sound and shows and begins the inactive cutscene, which
        // is off again within 0.2 s.
        Play.Do("E");
        Assert.True(Sounds("DoorKnobSFX"));
        Assert.True(Shown(cutscene) && cutscene.begin);
        Host.Run(0.2f);
        Assert.False(Shown(cutscene) || cutscene.begin);
        Assert.Equal(0, Host.ExceptionCount);

        Flag("Keys", 1);
        // With Keys at 1, E opens the door instead: the door sound plays, the quest switches off,
        // MomoSpeak is set to 2 and Kana is in the hallway.
        Play.Do("E");
        Assert.True(Sounds("DoorSFX") && !Shown(door));
        Assert.Equal((2, "Hallway"), (Value("MomoSpeak"), Frame));
    }

    [Fact]
    public void WDay25GoToPanningEndsOnTheEndingPan()
    {
        Play.Day19();
        var cameras = CameraMgr.Instance;
        // The ending pan needs a PanningEnd camera and a queued Hallway pan, so both are added
        // here, along with a caption entry for that frame.
        var endCamera = new GameObject("PanningEndCamera", typeof(Camera)).AddComponent<CameraData>();
        endCamera.m_cameraType = CameraType.PanningEnd;
        cameras.AddCameraToList(endCamera);
        cameras.m_panSequenceDataListEnd.Add(new CameraPanSequenceData { m_frameID = "Hallway", m_frame = Play.Get<Frame>("Hallway"),
            m_startingPoint = Host.Named("Pan.HallwayStart").transform, m_endPoint = Host.Named("Pan.HallwayEnd").transform, m_textDisplay = "The end" });
        cameras.PopulateQueueEnd();
        Host.Set(Play.Get<TextDisplayEnd>("TextDisplayEnd"), "panTextDataList", new List<CameraPanTextData> { new CameraPanTextData { frameID = "Hallway", startFade = 2, fadeOutSpeed = 0.05f } });
        Build<WDay25GoToPanning>("m_target", Spot("DormRoom.BedSide"));
        // TheEnd set to 1 fades out with the cutscene UI on and the game paused. After 3 s the day
        // is Day20, and one frame later the ending pan runs on the Hallway with "The end" as its
        // caption.
        Flag("TheEnd", 1);
        Host.Step();
        Assert.True(Fade == "FadeOut" && DialogueUIMgr.Instance.IsCutsceneActive && PauseGame.Paused);
        Host.Run(3);
        Assert.Equal("Day20", Day);
        Host.Step();
        Assert.Equal((CameraType.PanningEnd, "Hallway", "The end"), (ActiveCamera, Frame, Play.Text("EndCaption")));
        Host.Run(1);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void WDay3DocksSceneSleepsIntoTheNightmare()
    {
        Play.Day19();
        Place(GameTransitionType.Nightmare);
        var blocker = new GameObject("Blocker").AddComponent<Blocker>();
        // The blocker is registered with the game manager, so the scene's hiding of it can be
        // checked.
        GameManager.Instance.AddElementToBlockerList(blocker);
        Build<WDay3DocksScene>("m_target", Spot("Hallway.Left"));
        // Grayscale and the cutscene UI are set first, so the test can see the scene clear them.
        CameraMgr.Instance.SetGrayScaleAmount(0.4f);
        DialogueUIMgr.Instance.EnableCutsceneUI(true);
        // DocksSleep set to 1 fades out, sets Quest to 0, plays the sleep sound and hides the
        // blocker. After 5 s the Nightmare transition shows with grayscale 0 and distortion 1.
        // After 4 s more Kana is in the hallway with the cutscene UI and the pause off, and the
        // follow camera fades in 0.1 s later.
        Flag("DocksSleep", 1);
        Host.Step();
        Assert.Equal(("FadeOut", 0), (Fade, Value("Quest")));
        Assert.True(Sounds("Sleep") && !Shown(blocker));
        Host.Run(5);
        Assert.Equal((CameraType.TransitionCamera, "Nightmare"), (ActiveCamera, Play.Text("TransitionCaption")));
        Assert.Equal((0f, 1f), (Play.Get<GrayscaleFX>("FollowCamera").GrayScaleAmount, Play.Get<DistortionFX>("FollowCamera").Amount));
        Host.Run(4);
        Assert.Equal("Hallway", Frame);
        Assert.False(DialogueUIMgr.Instance.IsCutsceneActive || PauseGame.Paused);
        Host.Run(0.1f);
        Assert.Equal((CameraType.PlayerFollowCamera, "FadeIn"), (ActiveCamera, Fade));
    }

    [Fact]
    public void WDay3DormRoomSceneMovesOnThreeSecondsAfterTheConfrontation()
    {
        Play.Day19();
        Build<WDay3DormRoomScene>("m_target", Spot("Hallway.Left"), "m_layersList", Layers(LayerType.S_Day20));
        // Confront set to 1 fades out, and 3 s later the scene moves to the hallway with the Day20
        // layer on.
        Flag("Confront", 1);
        Host.Step();
        Assert.Equal("FadeOut", Fade);
        Host.Run(3);
        Assert.True(Frame == "Hallway" && Host.Named("Hallway.Day20").activeSelf);
    }
}
