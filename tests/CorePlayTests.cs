/*
 * Tests core play of the game by driving it through a host: starting a new game, Kana's movement,
 * cameras and their effects, interactables, frames and spawn points, blockers, sequences, fades,
 * scene stepping and the cheat console. Each test sets up with Play.Game or Play.Day19 and adds
 * objects and trigger zones at run time. It then feeds input through Play.Do, advances with
 * Host.Run or Host.Step, and asserts on component state. The tests share singletons such as
 * CameraMgr, AudioMgr2, FrameMgr, DialogueMgr and GameManager, as well as the static PauseGame
 * flags, so later steps in a test read what earlier steps left behind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CorePlayTests : TestBase
{
    /// <summary>
    /// Builds a trigger zone on the floor line (y = -4.114, the height Kana is asserted at) at the
    /// given x, adds the script and returns both the object and the script. The object is named
    /// after the script type, so a test can find it with Host.Named, or see that it was destroyed,
    /// by that name.
    /// </summary>
    static GameObject Zone<T>(float x, out T script) where T : Component
    {
        var zone = new GameObject(typeof(T).Name);
        zone.transform.position = new Vector3(x, -4.114f);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        script = zone.AddComponent<T>();
        return zone;
    }

    [Fact]
    public void StartNewGameSetsUpDay19ExitQuitsTempZoneSwaps()
    {
        // The menu is created by hand and given Kana and her sitting pose, and one second runs
        // before StartNewGame is called.
        Play.Game();
        var menu = new GameObject("StartMenu").AddComponent<StartMenuManager>();
        menu.m_mainCharacterTransform = Host.Named("Kana").transform;
        menu.m_kanaSit = Host.Named("KanaSitting");
        Host.Run(1);

        menu.StartNewGame();
        // Fourteen seconds after StartNewGame, every check below reads the settled start of day
        // 19: follow camera active, both pause flags clear, music stopped, ambience on, caption
        // fading, and Kana standing at -2.2 in place of her sitting pose.
        Host.Run(14);
        Assert.Equal(CameraType.PlayerFollowCamera, CameraMgr.Instance.m_activeCameraType);
        Assert.False(PauseGame.Paused || PauseGame.StartScreenPause);
        Assert.False(AudioMgr2.Instance.m_audioSourceBGM.isPlaying);
        Assert.True(AudioMgr2.Instance.m_audioSourceAmbience.isPlaying);
        Assert.Equal("DAY 19", Play.Text("DayCaption"));
        Assert.Equal("DayFade", Play.Get<Animator>("DayCaption").CurrentState);
        Assert.False(Host.Named("KanaSitting").activeSelf);
        Assert.Equal(new Vector3(-2.20f, -4.114f, 0), Play.KanaAt);
        Assert.Equal(0f, Play.Get<Image>("Title").color.a);

        // Start is created inactive so the swap's effect can be seen. The StartMenuTemp zone sits
        // at -2.2, Kana's position, so a single Step has her inside it: Kana is hidden, Start is
        // shown and the zone object is destroyed.
        var start = new GameObject("Start");
        start.SetActive(false);
        Zone<StartMenuTemp>(-2.2f, out var swap);
        swap.start = start;
        swap.title = Host.Named("Title");
        Host.Step();
        Assert.False(Host.Named("Kana").activeSelf);
        Assert.True(start.activeSelf);
        Assert.Null(Host.Named("StartMenuTemp"));

        // Quitting is checked through Host.Quit.
        menu.ExitGame();
        Assert.True(Host.Quit);
    }

    [Fact]
    public void KanaWalksRunsIdlesAndStopsWhenPaused()
    {
        Play.Day19();
        var animator = Play.Get<Animator>("Kana");
        var steps = Host.Named("Kana").GetComponents<AudioSource>();
        // Walking right for one second moves Kana from -2.2 to -1.2, a walking speed of 1 unit per
        // second. Footstep source 0 plays while walking and source 1 while running.
        Play.Do("RightArrow 1");
        Assert.Equal(-1.2f, Play.KanaAt.x, 2);
        Assert.True(animator.GetBool("Walk"));
        Assert.Equal(1f, animator.GetFloat("Direction"));
        Assert.True(steps[0].isPlaying && !steps[1].isPlaying);

        // Running for one second moves Kana from -1.2 to 0.8, twice the walking speed. Run
        // replaces Walk and the footstep sources swap.
        Play.Do("LeftShift+RightArrow 1");
        Assert.Equal(0.8f, Play.KanaAt.x, 2);
        Assert.True(animator.GetBool("Run") && !animator.GetBool("Walk"));
        Assert.True(steps[1].isPlaying && !steps[0].isPlaying);

        // After a second without input, Idle is set, the Alt trigger fires and both footstep
        // sources are silent.
        Play.Do("wait 1");
        Assert.True(animator.GetBool("Idle") && animator.IsTriggered("Alt"));
        Assert.False(steps[0].isPlaying || steps[1].isPlaying);
        // Each pause flag is tested alone: Paused is cleared before StartScreenPause is set. Two
        // seconds of LeftArrow still leave Kana at 0.8, so either flag blocks movement.
        PauseGame.Paused = true;
        Play.Do("LeftArrow 1");
        PauseGame.Paused = false;
        PauseGame.StartScreenPause = true;
        Play.Do("LeftArrow 1");
        Assert.Equal(0.8f, Play.KanaAt.x, 2);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void LanternRunDisablerZoneAndPullingBack()
    {
        Play.Day19();
        var kana = Play.Get<CharacterMovement>("Kana");
        var animator = Play.Get<Animator>("Kana");
        // While she carries the lantern, Shift+Right only walks.
        kana.IsWithLantern = true;
        Play.Do("LeftShift+RightArrow 0.5");
        Assert.True(kana.IsWalking && !kana.IsRunning);
        kana.IsWithLantern = false;
        // The disabler zone at Kana's spot turns itself off within 0.04 s, clears canRun and sets
        // the Snow animator bool. After that, Shift no longer makes her run even without the
        // lantern.
        var zone = Zone<CanRunDisabler>(-2.2f, out var disabler);
        disabler.disablesRun = disabler.snowStormAnimation = true;
        Host.Run(0.04f);
        Assert.False(zone.activeSelf || kana.canRun);
        Assert.True(animator.GetBool("Snow"));
        Play.Do("LeftShift+RightArrow 1");
        Assert.False(kana.IsRunning);

        // A sight object is attached and a short left step turns it round. PullingBack restores
        // the rotation, and afterwards holding RightArrow leaves Kana further left than before.
        var sight = kana.sightCollider = new GameObject("Kana.Sight");
        Play.Do("LeftArrow 0.02");
        float before = Play.KanaAt.x;
        kana.PullingBack();
        Assert.Equal(1, System.Math.Abs(sight.transform.rotation.w), 3); // facing right again
        Play.Do("RightArrow 1");
        float pulled = Play.KanaAt.x;
        Assert.True(pulled < before);
        // After StartMoving, a second with no input leaves Kana where the pull ended.
        kana.StartMoving();
        Play.Do("wait 1");
        Assert.Equal(pulled, Play.KanaAt.x, 3);
    }

    [Fact]
    public void FollowCameraTracksKanaWithinTheFrame()
    {
        Play.Day19();
        var camera = Play.Get<Camera>("FollowCamera");
        // After one second of walking, the camera x follows Kana to one decimal, while y (-3) and
        // orthographic size (3) stay fixed.
        Play.Do("RightArrow 1");
        Assert.Equal(Play.KanaAt.x, camera.transform.position.x, 1);
        Assert.Equal(-3f, camera.transform.position.y);
        Assert.Equal(3f, camera.orthographicSize);
        // From -1.2, three seconds of running at 2 units per second takes Kana to about 4.8. The
        // camera stops at x = 3, the right limit of the frame.
        Play.Do("LeftShift+RightArrow 3");
        Assert.True(Play.KanaAt.x > 4);
        Assert.Equal(3f, camera.transform.position.x);
    }

    [Fact]
    public void GreyTransitionCinematicPanAndFade()
    {
        Play.Day19();
        var cameras = CameraMgr.Instance;
        // Within two seconds, the smooth grey and distortion effects reach their targets on all
        // three cameras.
        cameras.SmoothGreyScaleEffect(0.5f);
        cameras.SmoothDistortionEffect(0.3f);
        Host.Run(2);
        foreach (var name in new[] { "FollowCamera", "CinematicCamera", "TransitionCamera" })
        {
            Assert.Equal(0.5f, Play.Get<GrayscaleFX>(name).GrayScaleAmount);
            Assert.Equal(0.3f, Play.Get<DistortionFX>(name).Amount);
        }

        // The Wakeup transition switches the active camera to the transition camera, places it at
        // (100, 0, 0) with size 2.5 and sets the caption.
        cameras.GoToTransition(GameTransitionType.Wakeup);
        var transition = Play.Get<Camera>("TransitionCamera");
        Assert.Same(transition, cameras.m_activeCamera);
        Assert.Equal(new Vector3(100, 0, 0), transition.transform.position);
        Assert.Equal(2.5f, transition.orthographicSize);
        Assert.Equal("Kana wakes up.", Play.Text("TransitionCaption"));

        // The pan runs from (-2, -3) to (2, -3) with 2 as its third argument. After 2.1 s the
        // cinematic camera rests at the end point and the pan is flagged finished.
        cameras.CinematicPanCamera(new Vector3(-2, -3), new Vector3(2, -3), 2);
        Host.Run(2.1f);
        Assert.Equal(new Vector3(2, -3), Play.Get<Camera>("CinematicCamera").transform.position);
        Assert.True(cameras.isFinishedPanning);

        // CinematicFade starts FadeOut at once. After 2.5 s the fade is finished, the follow
        // camera is back and the fader plays FadeIn.
        cameras.CinematicFade();
        Assert.Equal("FadeOut", Play.Get<Animator>("ScreenFader").CurrentState);
        Host.Run(2.5f);
        Assert.True(cameras.isFinished);
        Assert.Equal(CameraType.PlayerFollowCamera, cameras.m_activeCameraType);
        Assert.Equal("FadeIn", Play.Get<Animator>("ScreenFader").CurrentState);
    }

    [Fact]
    public void GreyLimitFadeToBlackAndTheEffectSetters()
    {
        Play.Day19();
        var cameras = CameraMgr.Instance;
        var grey = Play.Get<GrayscaleFX>("FollowCamera");
        var kana = Play.Get<CharacterMovement>("Kana");
        // Four steps of 0.3 would make 1.2, but the amount stops at 0.9, so grey is capped. Kana's
        // weight is asserted at 0.0125 in the same state.
        for (int i = 0; i < 4; i++) cameras.AddGraysScaleAmount(0.3f);
        Assert.Equal(0.9f, grey.GrayScaleAmount, 3);
        Assert.Equal(0.0125f, kana.Weight, 4);
        // Fade to black is roughly halfway at 0.6 s and brightness reaches 1 by 1.2 s.
        cameras.StartFadeToBlack();
        Host.Run(0.6f);
        Assert.InRange(Play.Get<BSC_FX>("FollowCamera").BrightnessAmount, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.Equal(1f, Play.Get<BSC_FX>("FollowCamera").BrightnessAmount);

        // The Gloom flag starts at 0. The zone at Kana's spot applies 0.2 on entry and turns off.
        // The polled zone at x = 50, far from Kana, has a flag and m_runUpdate set, so it stays
        // active while Gloom is 0.
        DialogueSystem.DialogueMgr.Instance.AddToDictionary("Gloom", 0);
        var entered = Zone<CameraGreySetter>(-2.2f, out var onEntry);
        onEntry.m_greyScaleValue = 0.2f;
        var polled = Zone<CameraGreySetter>(50, out var onFlag);
        onFlag.m_greyScaleValue = 0.6f;
        onFlag.m_flag = "Gloom";
        onFlag.m_runUpdate = true;
        Host.Run(2.2f);
        Assert.Equal(0.2f, grey.GrayScaleAmount, 3);
        Assert.False(entered.activeSelf);
        Assert.True(polled.activeSelf);
        // Once Gloom is 1, the polled setter applies 0.6 without being entered, turns off and puts
        // Gloom back to 0.
        DialogueSystem.DialogueMgr.Instance.AddToDictionary("Gloom", 1);
        Host.Run(2.2f);
        Assert.Equal(0.6f, grey.GrayScaleAmount, 3);
        Assert.False(polled.activeSelf);
        Assert.Equal(0, DialogueSystem.DialogueMgr.Instance.GetFlagValue("Gloom"));

        // The Depressor's private amount 0.7 shows on the transition camera one step later. The
        // distort zone at Kana's spot brings the cinematic camera to 0.4 within 2.1 s and then
        // turns off.
        Host.Set(new GameObject("Depressor").AddComponent<Depressor>(), "grayScaleAmount", 0.7f);
        var distort = Zone<DistortTrigger>(-2.2f, out var distorter);
        distorter.m_distortAmount = 0.4f;
        Host.Step();
        Assert.Equal(0.7f, Play.Get<GrayscaleFX>("TransitionCamera").GrayScaleAmount);
        Host.Run(2.1f);
        Assert.Equal(0.4f, Play.Get<DistortionFX>("CinematicCamera").Amount);
        Assert.False(distort.activeSelf);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void NewestInteractableInReachShowsItsPromptAndEUsesIt()
    {
        Play.Day19();
        var momoPrompt = Host.Named("Momo.InteractorPrompt");
        var momoTalk = Host.Named("Momo.DialoguePrompt");
        var outline = new MaterialPropertyBlock();
        // Three seconds right (to 0.8) brings Momo into reach: her interactor prompt shows and her
        // talk prompt does not.
        Play.Do("RightArrow 3");
        Assert.True(momoPrompt.activeSelf);
        Assert.False(momoTalk.activeSelf);
        // Two more seconds (to 2.8) add the desk, the newest item in reach. The desk gets the
        // outline and the interactor prompt, and Momo falls back to showing her talk prompt.
        Play.Do("RightArrow 2");
        Play.Get<SpriteRenderer>("Desk.Sprite").GetPropertyBlock(outline);
        Assert.Equal(1f, outline.GetFloat("_Outline"));
        Assert.False(momoPrompt.activeSelf);
        Assert.True(momoTalk.activeSelf);

        // E is pressed under four states: paused, cutscene UI on, dialogue UI active, and none of
        // these. The menu is checked closed after the third press and opens only on the fourth.
        var menu = Host.Named("Diary.Menu");
        var ui = DialogueSystem.DialogueUIMgr.Instance;
        PauseGame.Paused = true;
        Play.Do("E");
        ui.EnableCutsceneUI(true);
        PauseGame.Paused = false;
        Play.Do("E");
        ui.EnableCutsceneUI(false);
        Host.Set(ui, "m_isUIActive", true);
        Play.Do("E");
        Assert.False(menu.activeSelf);
        Host.Set(ui, "m_isUIActive", false);
        Play.Do("E");
        Assert.True(menu.activeSelf);

        // Escape closes the menu and five seconds left leave the desk's reach, so the outline is
        // cleared and Kana's prompt is hidden.
        Play.Do("Escape", "LeftArrow 5");
        Play.Get<SpriteRenderer>("Desk.Sprite").GetPropertyBlock(outline);
        Assert.Equal(0f, outline.GetFloat("_Outline"));
        Assert.True(momoTalk.activeSelf);
        Assert.False(Host.Named("Kana.Prompt").activeSelf);
    }

    [Fact]
    public void DormDoorLeadsToTheHallwayItsLayersCameraAndAmbience()
    {
        Play.Day19();
        // Five seconds of running reaches the right door of the dorm room, whose prompt is fully
        // visible.
        Play.Do("LeftShift+RightArrow 5");
        Assert.Equal("To Hallway", Play.Text("DormRoom.Right.Prompt"));
        Assert.Equal(1f, Play.Get<CanvasGroup>("DormRoom.Right.PromptCanvas").alpha);
        // E plus one second moves Kana to x = 24 in the Hallway frame. Only its default layer is
        // shown, and the camera size, position and ambience clip change with the frame.
        Play.Do("E", "wait 1");
        Assert.Equal(24f, Play.KanaAt.x);
        Assert.Equal("Hallway", FrameMgr.Instance.m_activeFrame.FrameID);
        Assert.True(Host.Named("Hallway.Default").activeSelf);
        Assert.False(Host.Named("Hallway.Day20").activeSelf || Host.Named("DormRoom.Default").activeSelf);
        var camera = Play.Get<Camera>("FollowCamera");
        Assert.Equal(3.5f, camera.orthographicSize);
        Assert.Equal(new Vector3(27, -2.5f, -10), camera.transform.position);
        var ambience = AudioMgr2.Instance.m_audioSourceAmbience;
        Assert.True(ambience.isPlaying);
        Assert.Equal("HallwayAmbience", ambience.clip.name);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void TwoRowMatrixLinksUpAndDownAndATriggeredSpawnMovesOnEntry()
    {
        Play.Day19();
        // Makes a frame object named after the frame, with a spawn zone of type T as its child,
        // and sets the zone's transition type.
        T Spawn<T>(string frame, float x, TransitionType type) where T : SpawnPoint
        {
            var go = new GameObject(frame);
            Zone<T>(x, out var spawn).transform.SetParent(go.transform);
            spawn.m_transitionType = type;
            go.AddComponent<Frame>();
            return spawn;
        }
        var attic = Spawn<SpawnPoint>("Attic", 60, TransitionType.down);
        var hatch = Spawn<TrigerredSpawnPoint>("Cellar", -1.2f, TransitionType.up);
        hatch.gameObject.AddComponent<LocationSetter>().transitionType = TransitionType.up;
        // The private frame matrix is filled by row before InitFrames links the spawn points.
        // Attic (down, row 0) and Cellar (up, row 1) point at each other, and the Edge spawn
        // (right) has only a null neighbour, so its target stays null.
        var matrix = Host.Get<FrameData>(FrameMgr.Instance, "frameMatrix");
        matrix.rows[0].row = new[] { attic.GetComponentInParent<Frame>() };
        matrix.rows[1].row = new[] { hatch.GetComponentInParent<Frame>() };
        var edge = Spawn<SpawnPoint>("Edge", 80, TransitionType.right);
        matrix.rows[2].row = new[] { edge.GetComponentInParent<Frame>(), null };
        FrameMgr.Instance.InitFrames();
        Assert.Null(edge.target);
        Assert.Same(hatch, attic.target);
        Assert.Same(attic, hatch.target);

        // The triggered hatch sits at -1.2, just right of Kana at -2.2. A tenth of a second of
        // walking enters it and sends her to the attic spawn at 60. The hatch's LocationSetter
        // sets the Location flag to "Up".
        Play.Do("RightArrow 0.1");
        Assert.Equal(60f, Play.KanaAt.x, 0);
        Assert.Equal("Attic", FrameMgr.Instance.m_activeFrame.name);
        Assert.Equal("Up", DialogueSystem.DialogueMgr.Instance.GetFlagValue("Location"));
    }

    [Fact]
    public void DeactivatorZonePutsABlockerOnTheDoorAndTheActivatorRemovesIt()
    {
        Play.Day19();
        // A blocker prefab as the inspector makes it: a speaker with its bubble and a location zone.
        var prefab = Host.Prefab(new GameObject("Blocker"));
        var bubble = new GameObject("Blocker.Bubble", typeof(CanvasGroup), typeof(UIElement));
        var mark = new GameObject("Blocker.Mark", typeof(Text));
        bubble.transform.SetParent(prefab.transform);
        mark.transform.SetParent(bubble.transform);
        // Every listed UI field of the bubble points at the same Text object, so each field has a
        // value.
        foreach (var field in new[] { "TextBubble", "TextBox", "NextLinePrompt", "InteractorImage", "NameTextbox", "InteractableImage", "DialogueImage" })
            Host.Set(bubble.GetComponent<UIElement>(), field, mark);
        new GameObject("Blocker.Location", typeof(LocationSetter)).transform.SetParent(prefab.transform);
        prefab.AddComponent<DialogueSystem.DialogueUI>();
        var door = Play.Get<SpawnPoint>("DormRoom.Right");
        // The deactivator zone is at x = 0, which Kana reaches within two seconds from -2.2. The
        // door's spawn point turns off and a blocker clone appears at the door's position,
        // carrying the ID and transition type and registered in GameManager's private list.
        var zone = Zone<SpawnPointDeactivator>(0, out var deactivator);
        deactivator.m_spawnPoint = door;
        deactivator.m_blocker = prefab.AddComponent<Blocker>();
        deactivator.m_blockerID = "LockedDoor";
        deactivator.m_transitionType = TransitionType.right;
        Play.Do("RightArrow 2");
        var blocker = Play.Get<Blocker>("Blocker(Clone)");
        Assert.False(door.gameObject.activeSelf);
        Assert.Equal(door.transform.position, blocker.transform.position);
        Assert.Equal("LockedDoor", blocker.GetComponent<DialogueSystem.DialogueUI>().ObjectID);
        Assert.Equal(TransitionType.right, blocker.GetComponentInChildren<LocationSetter>().transitionType);
        Assert.Contains(blocker, Host.Get<List<Blocker>>(GameManager.Instance, "m_blockerList"));
        // The zone is off once Kana has walked two more seconds.
        Play.Do("RightArrow 2");
        Assert.False(zone.activeSelf);

        // The activator is placed where Kana already stands. Within 0.3 s the door is back and
        // both the blocker and the activator are off.
        var again = Zone<SpawnPointActivator>(Play.KanaAt.x, out var activator);
        activator.m_spawnPoint = door;
        activator.m_blocker = blocker;
        Host.Run(0.3f);
        Assert.True(door.gameObject.activeSelf);
        Assert.False(blocker.gameObject.activeSelf || again.activeSelf);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void BlockerDeactivatorRemovesBlockersOnlyWhenItsConditionHolds()
    {
        Play.Day19();
        var flags = DialogueSystem.DialogueMgr.Instance;
        flags.AddToDictionary("Quest", 0);
        flags.AddToDictionary("Keys", 1);
        var blocker = new GameObject("Blocker").AddComponent<Blocker>();
        // Each check reactivates the blocker, registers it again and places a fresh zone on Kana
        // (flag Keys, value 2). The zone is destroyed after the check so the next check starts
        // with a single zone. Removal means both the blocker and the zone are inactive.
        void Check(ConditionType condition, bool removes)
        {
            blocker.gameObject.SetActive(true);
            GameManager.Instance.AddElementToBlockerList(blocker);
            var zone = Zone<BlockerDeactivator>(-2.2f, out var deactivator);
            deactivator.m_conditionType = condition;
            deactivator.m_flagName = "Keys";
            deactivator.m_flagValue = 2;
            Host.Run(0.3f);
            Assert.Equal(removes, !blocker.gameObject.activeSelf && !zone.activeSelf);
            Object.Destroy(zone);
        }
        // Default always removes. AfterQuest fails while Quest is 0 and works after it is 1.
        // FlagCondition fails while Keys is 1 and works once Keys equals its value of 2.
        Check(ConditionType.Default, true);
        Check(ConditionType.AfterQuest, false);
        flags.AddToDictionary("Quest", 1);
        Check(ConditionType.AfterQuest, true);
        Check(ConditionType.FlagCondition, false);
        flags.AddToDictionary("Keys", 2);
        Check(ConditionType.FlagCondition, true);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void NextSequenceDoorStartsDay20ClearsTheListAndShowsTheDay()
    {
        Play.Day19();
        Play.Get<SpawnPoint>("DormRoom.Right").NextSequenceTarget = Play.Get<SpawnPoint>("Hallway.Left");
        DialogueSystem.DialogueMgr.Instance.AddToDictionary("todo", "Buy milk");
        Assert.Contains("Buy milk", Play.Text("Phone.ToDoList"));
        // Using the door starts Day20, puts Kana at 24 in the Day20 hallway and empties the list.
        // The day and season captions are written only when NextDayText is called.
        Play.Do("LeftShift+RightArrow 5", "E");
        Assert.Equal("Day20", FrameMgr.Instance.m_activeSequence.sequenceID);
        Assert.Equal(24f, Play.KanaAt.x);
        Assert.True(Host.Named("Hallway.Day20").activeSelf);
        Assert.Equal("", Play.Text("Phone.ToDoList"));
        TransitionMgr.Instance.NextDayText();
        Assert.Equal("DAY 20", Play.Text("DayCaption"));
        Assert.Equal("SUMMER", Play.Text("SeasonCaption"));
    }

    [Fact]
    public void FadeRequestsPlayOnceAndWaitWhileTheLastPanShows()
    {
        Play.Game();
        // At 6 s after Play.Game, a FadeIn request is held: the fader keeps Dark and the state
        // stays FadeIn.
        Host.Run(6);
        var transition = TransitionMgr.Instance;
        var fader = Play.Get<Animator>("ScreenFader");
        fader.Play("Dark");
        transition.m_fadeState = FadeState.FadeIn;
        Host.Step();
        Assert.Equal("Dark", fader.CurrentState);
        Assert.Equal(FadeState.FadeIn, transition.m_fadeState);

        // Fifteen seconds later each request plays its state once. A Dark played afterwards
        // survives the next step, so a request is not replayed.
        Host.Run(15);
        foreach (var state in new[] { FadeState.FadeIn, FadeState.FadeOut })
        {
            transition.m_fadeState = state;
            Host.Step();
            Assert.Equal(state.ToString(), fader.CurrentState);
            fader.Play("Dark");
            Host.Step();
            Assert.Equal("Dark", fader.CurrentState);
        }
        // The time caption takes the set text and plays TimeFade.
        transition.SetTimeText("10:00 AM");
        transition.PlayTimeFade();
        Assert.Equal("10:00 AM", Play.Text("TimeCaption"));
        Assert.Equal("TimeFade", Play.Get<Animator>("TimeCaption").CurrentState);
    }

    [Fact]
    public void FrameSteppingFadesAndMovesTheCharacter()
    {
        // This test builds its own scene without Play: a bare Kana with movement and an interactor
        // prompt, a SceneMgr whose Fader gets the image, and six spawn points at x = 0, 10, …, 50.
        var kana = new GameObject("Kana", typeof(Rigidbody2D), typeof(BoxCollider2D));
        var movement = kana.AddComponent<CharacterMovement>();
        Host.Set(kana.AddComponent<Interactor>(), "m_prompt", new GameObject("Prompt"));
        var scenes = new GameObject("SceneMgr").AddComponent<SceneMgr>();
        var fader = new GameObject("Fader").AddComponent<Image>();
        scenes.GetComponent<Fader>().img = fader;
        var points = new List<Transform>();
        for (int i = 0; i < 6; i++)
        {
            points.Add(new GameObject("Spawn" + i).transform);
            points[i].position = new Vector3(i * 10, -4.114f);
        }
        Host.Set(scenes, "spawnPoints", points);
        var next = new GameObject("Next").AddComponent<NextScene>();
        var prev = new GameObject("Prev").AddComponent<PrevScene>();
        Host.Run(3);
        Assert.False(fader.enabled);

        // Each step starts a change and then checks three times. At 1 s movement is off and the
        // screen is mostly dark. At 1.5 s Kana is at the expected x and can move again. At 4.5 s
        // the fader is off.
        void Step(System.Action go, float x)
        {
            go();
            Host.Run(1);
            Assert.False(movement.enabled);
            Assert.True(fader.color.a > 0.5f);
            Host.Run(0.5f);
            Assert.Equal(x, kana.transform.position.x);
            Assert.True(movement.enabled);
            Host.Run(3);
            Assert.False(fader.enabled);
        }
        // The traced path: next to 20, previous to 10, LoadFrame(3) to 30, then a change-scene
        // trigger at Kana's spot to 40, which leaves m_currentIndex at 4.
        Step(() => next.Interact(null), 20);
        Step(() => prev.Interact(null), 10);
        Step(() => scenes.LoadFrame(3), 30);
        Step(() => { Zone<ChangeSceneTrigger>(30, out _); Host.Step(); }, 40);
        Assert.Equal(4, scenes.m_currentIndex);
        next.Interact(null); // the last pair has no next
        // The extra next leaves Kana at 40 and still movable.
        Host.Run(2);
        Assert.True(movement.enabled && kana.transform.position.x == 40);
    }

    [Fact]
    public void CheatConsoleJumpsToATypedSequence()
    {
        Play.Day19();
        new GameObject("Cheat").AddComponent<Cheat>();
        // Opening the console, typing and pressing Escape keeps Day19 and leaves the game
        // unpaused.
        Play.Do("BackQuote", "type Day20", "Escape");
        Assert.False(PauseGame.Paused);
        Assert.Equal("Day19", FrameMgr.Instance.m_activeSequence.sequenceID);
        // The console pauses the game while open. Return with Day20 switches the sequence, puts
        // Kana at -6 and unpauses.
        Play.Do("BackQuote");
        Assert.True(PauseGame.Paused);
        Play.Do("type Day20", "Return");
        Assert.Equal("Day20", FrameMgr.Instance.m_activeSequence.sequenceID);
        Assert.Equal(-6f, Play.KanaAt.x);
        Assert.False(PauseGame.Paused);

        // An unknown sequence keeps Day20 and logs "no sequence here" exactly once.
        Play.Do("BackQuote", "type Day99", "Return");
        Assert.Equal("Day20", FrameMgr.Instance.m_activeSequence.sequenceID);
        Assert.Equal(new[] { "no sequence here" }, Host.Log.FindAll(line => line == "no sequence here"));
    }
}
