/*
 * The game's two scenes, built as the editor's inspector sets them up: objects, their components and
 * serialized fields. Scene 0 is the title, scene 1 the game, opening on the panning camera. The order in
 * which objects are made is the order in which the engine wakes them, so managers that others ask for
 * in Awake come first.
 */
using System;
using System.Collections.Generic;
using DialogueMgr = DialogueSystem.DialogueMgr;
using DialogueUIMgr = DialogueSystem.DialogueUIMgr;
using DialogueUI = DialogueSystem.DialogueUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code the way the editor would lay it out: GameObjects are made with small
/// helpers, given components, and their private serialized fields are filled by field name through
/// Host.Set. Game makes the managers first, then the four cameras, Kana, the dorm and hallway
/// frames, the phone, CameraMgr, FrameMgr and finally GameManager. Later objects are wired to
/// earlier ones through locals, so a reference can only point back to something already built.
/// Frame IDs such as "DormRoom" and "Hallway" recur as strings in the caption, camera and audio
/// lists and agree with the IDs given to MakeFrame.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Shared y of everything that stands on the ground (Kana, spawn points, Momo, the desk, the
    /// bed, the message, the sitting Kana), so they all line up on one floor line.
    /// </summary>
    const float Floor = -4.114f;

    public static void Register()
    {
        // Host keeps one builder per build index; SceneManager.LoadScene hands its index to
        // Host.RequestScene, which unloads everything and runs the matching builder.
        Host.RegisterScene(0, Title);
        Host.RegisterScene(1, Game);
    }

    static void Title() => new GameObject("TitleScreen").AddComponent<TitleScreen>();

    /// <summary>
    /// Offsets are local: SetParent(parent, false) keeps local values, and localPosition is set
    /// after parenting. For example, Hallway.Left at x -6 inside the Hallway frame at x 30 ends up
    /// at world x 24.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// UI objects are made with a RectTransform from the start. The component is returned, not the
    /// GameObject, so callers reach the object through .gameObject or .transform.
    /// </summary>
    static T Widget<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    static Text Label(string name, Transform parent = null, string text = "", bool active = true)
    {
        var label = Widget<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Colliders are triggers unless told otherwise; in Game only Kana's box is solid.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The label child is named after the button with ".Label", so Program.Click can find the
    /// button either by its own name or by its label text. Without onClick no listener is added.
    /// </summary>
    static Button MakeButton(string name, Transform parent, string label, UnityEngine.Events.UnityAction onClick = null)
    {
        var button = Widget<Button>(name, parent);
        Label(name + ".Label", button.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A character's speech bubble with its prompts and choice bubbles.</summary>
    static UIElement Bubble(string owner, Transform parent)
    {
        var canvas = Widget<CanvasGroup>(owner + ".Bubble", parent);
        var element = canvas.gameObject.AddComponent<UIElement>();
        var textBubble = Make(owner + ".TextBubble", canvas.transform);
        Label(owner + ".Line", textBubble.transform);
        Host.Set(element, "TextBubble", textBubble);
        // TextBox gets the Line label made just above, looked up again by that name.
        Host.Set(element, "TextBox", Host.Named(owner + ".Line"));
        Host.Set(element, "NextLinePrompt", Make(owner + ".NextLine", textBubble.transform));
        Host.Set(element, "InteractorImage", Widget<Image>(owner + ".InteractorPrompt", canvas.transform).gameObject);
        Host.Set(element, "NameTextbox", Label(owner + ".Name", canvas.transform).gameObject);
        Host.Set(element, "InteractableImage", Widget<Image>(owner + ".CirclePrompt", canvas.transform).gameObject);
        Host.Set(element, "DialogueImage", Widget<Image>(owner + ".DialoguePrompt", canvas.transform).gameObject);
        var choices = new List<GameObject>();
        // Three choice labels, Choice1 to Choice3, start inactive and empty, and share the single
        // inactive background listed in blankBubbles.
        for (int i = 1; i <= 3; i++) choices.Add(Label(owner + ".Choice" + i, canvas.transform, "", false).gameObject);
        Host.Set(element, "choiceBubbles", choices);
        Host.Set(element, "blankBubbles", new List<GameObject> { Make(owner + ".ChoiceBackground", canvas.transform, active: false) });
        return element;
    }

    static GameObject Camera(string name, CameraType type)
    {
        var go = Make(name, null, 0, -3);
        // Make leaves z at 0; the camera is moved to z -10 so it sits in front of the sprites at z
        // 0. Its y of -3 and orthographicSize of 3 match the DormRoom entry in CameraMgr's size
        // list.
        go.transform.position = new Vector3(0, -3, -10);
        go.AddComponent<CameraData>().m_cameraType = type;
        go.AddComponent<Camera>().orthographicSize = 3;
        go.AddComponent<GrayscaleFX>();
        go.AddComponent<BSC_FX>();
        go.AddComponent<DistortionFX>();
        return go;
    }

    /// <summary>
    /// Only a usable spawn point gets a 1 by 2 trigger box and a prompt label under its own canvas
    /// group. DormRoom.Left and DormRoom.BedSide get neither and serve only as places to arrive at:
    /// the starting point and the bed's target.
    /// </summary>
    static SpawnPoint Spawn(string name, Transform frame, float x, TransitionType type, bool usable)
    {
        var go = Make(name, frame, x, Floor);
        var spawn = go.AddComponent<SpawnPoint>();
        spawn.m_transitionType = type;
        if (usable)
        {
            Box(go, 1, 2);
            Label(name + ".Prompt", Widget<CanvasGroup>(name + ".PromptCanvas", go.transform).transform);
        }
        return spawn;
    }

    static Layer MakeLayer(string name, Transform frame, LayerType type)
    {
        var layer = Make(name, frame).AddComponent<Layer>();
        layer.m_layerType = type;
        return layer;
    }

    /// <summary>
    /// The GameObject is named by the ID, and x places the whole frame in the world: DormRoom at 0,
    /// Hallway at 30.
    /// </summary>
    static Frame MakeFrame(string id, string frameName, float x)
    {
        var frame = Make(id, null, x, 0).AddComponent<Frame>();
        Host.Set(frame, "m_frameID", id);
        Host.Set(frame, "m_frameName", frameName);
        return frame;
    }

    /// <summary>
    /// A placeholder clip that carries only its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The Animator goes on the widget's own object, next to the Image or Text it animates.
    /// </summary>
    static Animator Animated(Component widget) => widget.gameObject.AddComponent<Animator>();

    static void Game()
    {
        // InputManager, both dialogue managers and the EventSystem come before every other object
        // in the scene.
        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("DialogueMgr").AddComponent<DialogueMgr>();
        new GameObject("DialogueUIMgr").AddComponent<DialogueUIMgr>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var notification = new GameObject("Notification").AddComponent<Notification>();
        // A 300 by 60 panel at anchored x 300, holding the notice label; each notice stays for
        // m_displayTime of 2 seconds.
        var panel = Widget<Image>("NoticePanel");
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300, 60);
        panel.rectTransform.anchoredPosition = new Vector2(300, 0);
        Host.Set(notification, "bgImage", panel);
        Host.Set(notification, "m_textBox", Label("Notice", panel.transform));
        Host.Set(notification, "m_displayTime", 2f);

        var audio = new GameObject("AudioMgr2").AddComponent<AudioMgr2>();
        // Each SFX entry uses its name as its clip name as well, at volume and pitch 1; the one
        // BGM entry plays at half volume.
        audio.m_SFXAudios = Array.ConvertAll(new[] { "Walk", "DoorSFX", "DoorKnock", "Sleep" },
            n => new SFXAudioData { SFXName = n, SFXAudioClip = Clip(n), SFXVolume = 1, SFXPitch = 1 });
        audio.m_BGMAudios = new[] { new BGMAudioData { BGMName = "MusicBox", BGMAudioClip = Clip("MusicBox"), BGMVolume = 0.5f } };

        var transition = new GameObject("TransitionMgr").AddComponent<TransitionMgr>();
        // The fader image and the three captions each get their own Animator on the same object.
        transition.m_faderImage = Widget<Image>("ScreenFader");
        transition.m_faderAnimator = Animated(transition.m_faderImage);
        transition.m_dayTransitionText = Label("DayCaption");
        transition.m_seasonTransitionText = Label("SeasonCaption");
        transition.m_timeTransitionText = Label("TimeCaption");
        transition.m_dayTextAnimator = Animated(transition.m_dayTransitionText);
        transition.m_seasonTextAnimator = Animated(transition.m_seasonTransitionText);
        transition.m_timeTextAnimator = Animated(transition.m_timeTransitionText);
        // The transition manager gets a single text entry here.
        transition.m_textDataList.Add(new TextData { m_day = "DAY 20", m_season = "SUMMER" });

        var caption = Label("PanCaption");
        // Alpha 0, so the pan caption starts invisible.
        caption.color = new Color(1, 1, 1, 0);
        var textDisplay = new GameObject("TextDisplay").AddComponent<TextDisplay>();
        Host.Set(textDisplay, "m_textDisplay", caption);
        // The same frame IDs in the same order as m_panSequenceDataList further down, each
        // starting its fade at 2 and fading out by 0.05.
        Host.Set(textDisplay, "panTextDataList", new List<CameraPanTextData>
        {
            new CameraPanTextData { frameID = "Hallway", startFade = 2, fadeOutSpeed = 0.05f },
            new CameraPanTextData { frameID = "DormRoom", startFade = 2, fadeOutSpeed = 0.05f },
        });
        Host.Set(new GameObject("TextDisplayEnd").AddComponent<TextDisplayEnd>(), "m_textDisplay", Label("EndCaption"));
        Host.Set(new GameObject("TransitionTextDisplay").AddComponent<TransitionTextDisplay>(), "m_textDisplay", Label("TransitionCaption"));

        // All four cameras are identical apart from their CameraType; CameraMgr is told to start
        // on the panning one.
        Camera("FollowCamera", CameraType.PlayerFollowCamera);
        Camera("PanningCamera", CameraType.PanningCamera);
        Camera("CinematicCamera", CameraType.CinematicCamera);
        Camera("TransitionCamera", CameraType.TransitionCamera);

        // Kana comes before the frames so that, as in the editor's order, she uses an interactable
        // before it reads the same key press.
        var kana = Make("Kana", null, -6, Floor);
        kana.tag = "Player";
        var movement = kana.AddComponent<CharacterMovement>();
        movement.canRun = true;
        movement.Weight = 0.1f;
        kana.AddComponent<Rigidbody2D>();
        // Kana's box is solid, not a trigger, and she has a Rigidbody2D, so she is the one body
        // that meets the trigger boxes of spawn points and props.
        Box(kana, 1, 2, false);
        var interactor = kana.AddComponent<Interactor>();
        // Her Interactor gets a prompt object as a child, so it moves with her.
        Host.Set(interactor, "m_prompt", Make("Kana.Prompt", kana.transform));
        var kanaUI = kana.AddComponent<DialogueUI>();
        kanaUI.ObjectID = "Kana";
        Host.Set(kanaUI, "m_name", "Kana");
        Bubble("Kana", kana.transform);
        kana.AddComponent<Animator>();
        kana.AddComponent<SpriteRenderer>();
        kana.AddComponent<AnimationMgr>();
        kana.AddComponent<AudioSrc>();

        // The dorm room: Momo, the diary desk and the bed in its Default layer.
        var dorm = MakeFrame("DormRoom", "Dorm Room", 0);
        var dormDefault = MakeLayer("DormRoom.Default", dorm.transform, LayerType.Default);
        // This spawn point is kept in a local because FrameMgr uses it as both its starting point
        // and its constant starting point.
        var dormLeft = Spawn("DormRoom.Left", dorm.transform, -6, TransitionType.left, false);
        Spawn("DormRoom.Right", dorm.transform, 7.5f, TransitionType.right, true);
        // BedSide is the target the bed's ChangeFrame moves Kana to.
        var bedSide = Spawn("DormRoom.BedSide", dorm.transform, 5, TransitionType.up, false);

        var momo = Make("Momo", dormDefault.transform, 1.5f, Floor);
        var momoUI = momo.AddComponent<DialogueUI>();
        momoUI.ObjectID = "Momo";
        Host.Set(momoUI, "m_name", "Momo");
        Bubble("Momo", momo.transform);
        momo.AddComponent<SpriteRenderer>();
        Box(momo, 1.5f, 2);

        var desk = Make("Desk", dormDefault.transform, 3.5f, Floor);
        var diaryUI = desk.AddComponent<DiaryUI>();
        Make("Desk.Sprite", desk.transform).AddComponent<SpriteRenderer>();
        Box(desk, 1.5f, 2);
        // The diary canvas is a top-level object, not a child of the desk.
        var diaryCanvas = Make("DiaryCanvas");
        var menu = Make("Diary.Menu", diaryCanvas.transform, active: false);
        // Read and Write call the desk's DiaryUI directly; the Write button also gets a
        // WriteButton pointing back at itself.
        MakeButton("Read", menu.transform, "Read", diaryUI.ReadDiary);
        var write = MakeButton("Write", menu.transform, "Write", diaryUI.WriteDiary);
        Host.Set(write.gameObject.AddComponent<WriteButton>(), "writeButton", write);
        var choicePanel = Widget<WriteDiaryUI>("Diary.Choices", diaryCanvas.transform, false);
        // The template has the same shape as MakeButton's buttons: a Button with a child label.
        var choicePrefab = Host.Prefab(new GameObject("DiaryChoice", typeof(RectTransform)));
        choicePrefab.AddComponent<Button>();
        Label("DiaryChoice.Label", choicePrefab.transform);
        Host.Set(choicePanel, "buttonPrefab", choicePrefab);
        Host.Set(choicePanel, "parentPanel", Make("Diary.ChoiceList", choicePanel.transform));
        var reader = Widget<ReadDiaryUI>("Diary.Reader", diaryCanvas.transform, false);
        Host.Set(reader, "textField", Label("Diary.Page", reader.transform));
        Host.Set(reader, "leftArrow", Make("Diary.LeftArrow", reader.transform));
        Host.Set(reader, "rightArrow", Make("Diary.RightArrow", reader.transform));
        // Of the three panels, MainPanel is a plain GameObject, while ChoicePanel and DisplayPanel
        // are the WriteDiaryUI and ReadDiaryUI components; all three start inactive.
        Host.Set(diaryUI, "MainPanel", menu);
        Host.Set(diaryUI, "ChoicePanel", choicePanel);
        Host.Set(diaryUI, "DisplayPanel", reader);
        new GameObject("Diary").AddComponent<Diary>();

        var bed = Make("Bed", dormDefault.transform, 5.5f, Floor);
        // The bed's menu starts hidden and is handed to ChangeFrame as its canvas group. The bed
        // also has its own speech bubble as uiCanvas.
        var bedMenu = Widget<CanvasGroup>("Bed.Menu", bed.transform, false);
        MakeButton("Sleep", bedMenu.transform, "Sleep");
        var changeFrame = bed.AddComponent<ChangeFrame>();
        changeFrame.m_menuType = MenuType.DormBed;
        changeFrame.canvasGroup = bedMenu;
        // ChangeFrame is given Kana's Interactor and the BedSide spawn point.
        changeFrame.m_kana = interactor;
        changeFrame.m_target = bedSide;
        Host.Set(changeFrame, "uiCanvas", Bubble("Bed", bed.transform));
        // Past the desk the bed waits for the diary, which sets Quest to 2.
        var questFlag = bed.AddComponent<QuestFlagSetter>();
        questFlag.m_dormBed = changeFrame;
        questFlag.newQuestFlagValue = 2;
        Box(bed, 1.5f, 2);

        // The hallway, with a message that only Day 20 loads.
        var hallway = MakeFrame("Hallway", "Hallway", 30);
        MakeLayer("Hallway.Default", hallway.transform, LayerType.Default);
        // S_Day20 is the layer type that the Day20 sequence lists as globally active, and the
        // message lives under this layer.
        var day20 = MakeLayer("Hallway.Day20", hallway.transform, LayerType.S_Day20);
        Spawn("Hallway.Left", hallway.transform, -6, TransitionType.left, true);
        var message = Make("Hallway.Message", day20.transform, -4, Floor).AddComponent<ReceiveMessage>();
        message.Sender = "Momo";
        message.Message = "Don't forget dinner tonight!";
        Box(message.gameObject, 1, 2);

        var startMenu = new GameObject("StartMenuSequence").AddComponent<StartMenuSequence>();
        startMenu.titleImage = Widget<Image>("Title").gameObject;
        // The title image starts fully transparent.
        startMenu.titleImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        startMenu.m_mainCharacterTransform = kana.transform;
        // The sitting Kana is a separate top-level object, not a child of Kana.
        startMenu.m_kanaSit = Make("KanaSitting", null, -2.2f, Floor);
        startMenu.m_guide = Make("Guide").AddComponent<Animator>();

        // The phone is found in Awake by the bed and the message, so it comes before GameManager.
        var phone = Make("Cellphone");
        var cellphone = phone.AddComponent<CellphoneManager>();
        var messages = phone.AddComponent<MessageManager>();
        var todo = phone.AddComponent<ToDoListManager>();
        cellphone.Player = kana;
        // The phone screen starts hidden, and both of its pages sit inside it, also hidden. The
        // two notification markers hang directly under the phone, so they can show while the
        // screen is off.
        cellphone.Cellphone = Make("Phone.Screen", phone.transform, active: false);
        cellphone.MessagerScreen = Make("Phone.Messages", cellphone.Cellphone.transform, active: false);
        cellphone.ToDoScreen = Make("Phone.ToDo", cellphone.Cellphone.transform, active: false);
        cellphone.NotifMsg = Make("Phone.NewMessageMarker", phone.transform, active: false);
        cellphone.NotifTodo = Make("Phone.ToDoMarker", phone.transform, active: false);
        startMenu.m_cellphone = phone;
        messages.SenderText = Label("Phone.Sender", cellphone.MessagerScreen.transform);
        messages.MessageText = Label("Phone.Message", cellphone.MessagerScreen.transform);
        messages.MessageText.gameObject.AddComponent<ContentSizeFitter>();
        messages.Notification = cellphone.NotifMsg;
        // The right bumper comes first in the list, then the left.
        Host.Set(messages, "Bumpers", new List<GameObject> { Make("Phone.RightBumper", cellphone.MessagerScreen.transform), Make("Phone.LeftBumper", cellphone.MessagerScreen.transform) });
        Host.Set(messages, "scrollSpeed", 5f);
        todo.Notif = cellphone.NotifTodo;
        todo.ToDoText = Label("Phone.ToDoList", cellphone.ToDoScreen.transform);

        var cameraMgr = new GameObject("CameraMgr").AddComponent<CameraMgr>();
        Host.Set(cameraMgr, "m_initialCamera", CameraType.PanningCamera);
        // Camera bounds are the frame's x plus or minus 3: DormRoom at 0 gives -3 to 3, and
        // Hallway at 30 gives 27 to 33.
        Host.Set(cameraMgr, "m_cameraSizeList", new List<CamSizeData>
        {
            new CamSizeData { m_frameID = "DormRoom", m_frame = dorm, m_camSize = 3, m_camYPosition = -3, m_leftCamBound = -3, m_rightCamBound = 3 },
            new CamSizeData { m_frameID = "Hallway", m_frame = hallway, m_camSize = 3.5f, m_camYPosition = -2.5f, m_leftCamBound = 27, m_rightCamBound = 33 },
        });
        Host.Set(cameraMgr, "m_transitionCameraDataList", new List<TransitionCameraData>
        {
            new TransitionCameraData { m_transitionType = GameTransitionType.Wakeup, m_frameLocation = Make("Transition.Wakeup", null, 100, 0).transform, m_dialogueTransition = "Kana wakes up." },
        });
        // The pan endpoints lie inside each frame's camera bounds and at its camera y: 28.5 to
        // 31.5 at y -2.5 in the hallway, and -1.5 to 1.5 at y -3 in the dorm.
        cameraMgr.m_panSequenceDataList.Add(new CameraPanSequenceData { m_frameID = "Hallway", m_frame = hallway, m_startingPoint = Make("Pan.HallwayStart", null, 28.5f, -2.5f).transform, m_endPoint = Make("Pan.HallwayEnd", null, 31.5f, -2.5f).transform, m_textDisplay = "The dorm's hallway" });
        cameraMgr.m_panSequenceDataList.Add(new CameraPanSequenceData { m_frameID = "DormRoom", m_frame = dorm, m_startingPoint = Make("Pan.DormStart", null, -1.5f, -3).transform, m_endPoint = Make("Pan.DormEnd", null, 1.5f, -3).transform, m_textDisplay = "Kana's room" });

        var frameMgr = new GameObject("FrameMgr").AddComponent<FrameMgr>();
        var fader = Widget<Image>("SceneFader");
        frameMgr.GetComponent<Fader>().img = fader;
        // Only row 0 is filled, with dorm then hallway.
        var frameMatrix = new FrameData(5);
        frameMatrix.rows[0].row = new[] { dorm, hallway };
        Host.Set(frameMgr, "frameMatrix", frameMatrix);
        // Both sequences hold the same two frames and differ only in GlobalActiveLayers, where
        // Day20 lists S_Day20.
        Host.Set(frameMgr, "Sequence", new List<Sequence>
        {
            new Sequence { sequenceID = "Day19", GlobalActiveLayers = new List<LayerType>(), Frames = Frames(dorm, hallway) },
            new Sequence { sequenceID = "Day20", GlobalActiveLayers = new List<LayerType> { LayerType.S_Day20 }, Frames = Frames(dorm, hallway) },
        });
        frameMgr.m_startingPoint = dormLeft;
        frameMgr.m_constStartingPoint = dormLeft;
        // Each ambient entry points at a frame object, so the list can only be filled once both
        // frames exist.
        audio.m_ambientAudios = new[]
        {
            new AmbientAudioData { frameID = "DormRoom", activeFrame = dorm, ambientAudioClip = Clip("DormRoomAmbience"), ambientVolume = 0.8f },
            new AmbientAudioData { frameID = "Hallway", activeFrame = hallway, ambientAudioClip = Clip("HallwayAmbience"), ambientVolume = 0.8f },
        };

        // GameManager's m_Kana is Kana's Interactor, not her GameObject, and its m_diary is a
        // fresh empty object.
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.m_Kana = interactor;
        Host.Set(gameManager, "m_diary", Make("DiaryBook"));
        Host.Set(gameManager, "m_cellphone", phone);
    }

    /// <summary>
    /// Each call makes a new SequenceData and an empty ActiveLayers list for every frame, so Day19
    /// and Day20 share no lists.
    /// </summary>
    static List<SequenceData> Frames(params Frame[] frames) =>
        new List<SequenceData>(Array.ConvertAll(frames, f => new SequenceData { frame = f, ActiveLayers = new List<LayerType>() }));
}
