/*
 * Runs the menu for a spot that moves the player to another frame or starts the next day. Interact
 * opens a canvas menu and pauses play. Update then waits for a second action press, or lets cancel
 * close the menu. ChangeActiveFrame branches on m_menuType: bus stop, classroom, bed, nap or
 * nightmare. Each branch sets dialogue flags and starts fades or camera transitions, then
 * schedules delayed steps by name with Invoke or LeanTween. Those steps call FrameMgr through
 * m_target, so m_target must be set before they fire. CheckQuest lets the bed, nap and nightmare
 * branches run only when the "Quest" flag equals m_questFlag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DialogueSystem;

//Change Frame when interacting with Change Frame Area
//Teleports the Player to the New Frame

public class ChangeFrame : BaseUI
{
    /// <summary>
    /// Picks which branch of ChangeActiveFrame runs; a value that matches none of the five checks
    /// does nothing.
    /// </summary>
    public MenuType m_menuType;
    public CanvasGroup canvasGroup;

    public Interactor m_kana;
    public Interactor m_momo;
    
    public SpawnPoint m_target;
    [SerializeField] private GameObject Bus;
    public Transform m_busTargetLocation;
    public string m_timeText;

    /// <summary>
    /// Indexed by position: the classroom uses entry 0 on "Day20" and entry 1 on "Day30", and the
    /// nap always uses entry 0, so those entries must exist for those branches.
    /// </summary>
    public List<LayerListData> m_layersList = new List<LayerListData>();

    protected InteractableUI m_interactUI;
    
    private bool isActive;

    private Vector3 originalPos;
    
    private EventSystem m_eventSystem;

    private BusScript m_busScript;

    /// <summary>
    /// Reset to zero in Interact; Update acts only when it reaches exactly 2.
    /// </summary>
    private int m_pressCount;

    /// <summary>
    /// Compared against the dialogue "Quest" flag in CheckQuest; Awake sets it to 1.
    /// </summary>
    [HideInInspector]
    public int m_questFlag;
    private int questStatus;
    [HideInInspector]
    public bool canChange;

    private bool canCloseMenu;

    private GameObject m_cellphone;

    private KeyCode m_actionKey;
    private KeyCode m_cancelKey;
    private KeyCode m_actionPad;
    private KeyCode m_cancelPad;

    /// <summary>
    /// When a bus is assigned, records its position and makes sure the menu starts closed.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (Bus != null)
        {
            originalPos = Bus.transform.position;
            Bus.transform.position = originalPos;
            CloseMenu();
        }
    }

    /// <summary>
    /// Puts the bus back at the position stored on enable, so a bus moved by MoveBus returns there
    /// whenever this object is disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        m_eventSystem = FindObjectOfType<EventSystem>();
        isActive = false;
        if(Bus != null){
            Bus.transform.position = originalPos;
        }
        CloseMenu();
    }

    /// <summary>
    /// Caches the four key codes once, so later rebinding in InputManager is not seen here. Needs
    /// InputManager, a CellphoneManager and uiCanvas to exist already.
    /// </summary>
    protected override void Awake()
    {
        m_actionKey = InputManager.Instance.FindKeyCode("Action", InputType.Keyboard);
        m_cancelKey = InputManager.Instance.FindKeyCode("Cancel", InputType.Keyboard);
        m_actionPad = InputManager.Instance.FindKeyCode("Action", InputType.Gamepad);
        m_cancelPad = InputManager.Instance.FindKeyCode("Cancel", InputType.Gamepad);

        m_interactUI = GetComponent<InteractableUI>();
        if(Bus != null)
        {
            m_busScript = Bus.GetComponent<BusScript>();
        }
        m_questFlag = 1;
        canChange = false;
        canCloseMenu = false;
        promptType = PromptType.circle;
        uiCanvas.ChangeInteractorSprite();
        uiCanvas.ShowPrompt(promptType, true);

        // FindObjectOfType searches only active objects, so the cellphone must be active when this
        // Awake runs.
        m_cellphone = FindObjectOfType<CellphoneManager>().gameObject;
        m_eventSystem = FindObjectOfType<EventSystem>();
    }

    private void Update()
    {
        if (isActive)
        {
            if (Input.GetKeyDown(m_actionKey) || Input.GetKeyDown(m_actionPad))
            {
                m_pressCount++;
                // Allows only the second action press after Interact reset the count. For example,
                // presses 1, 2, 3 give counts 1, 2, 3: the first is ignored, the second changes
                // the frame, and the third does nothing.
                if (m_pressCount > 1 && m_pressCount <= 2)
                {
                    ChangeActiveFrame(m_target);
                    canvasGroup.gameObject.SetActive(false);
                    // Stops cancel from closing the menu while the change is under way.
                    canCloseMenu = false;
                }
            }
        }
        // Cancel needs both flags; canCloseMenu is cleared once a change has started.
        if(canCloseMenu && isActive)
        {
            if (Input.GetKeyDown(m_cancelKey) || Input.GetKeyDown(m_cancelPad))
            {
                CloseMenu();
            }

        }
    }
    
    //Change Frame Function
    public void ChangeActiveFrame(SpawnPoint target)
    {
        // The bus moves for 2.5 seconds, and the frame change follows one second after it arrives.
        if (m_menuType == MenuType.BusStop)
        {
            m_busScript.MoveBus(m_busTargetLocation, 2.5f);
            Invoke("BeginChangeFrame", 3.5f);
        }
        // Starts a cutscene; the camera transition and the layer set depend on the current
        // sequence ID.
        if(m_menuType == MenuType.Classroom)
        {

            PauseGame.StartScreenPause = true;
            DialogueUIMgr.Instance.EnableCutsceneUI(true);
            m_cellphone.SetActive(false);
            
            if(FrameMgr.Instance.m_activeSequence.sequenceID == "Day20")
            {
                CameraMgr.Instance.GoToTransition(GameTransitionType.Class);
                FrameMgr.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;
            }

            if(FrameMgr.Instance.m_activeSequence.sequenceID == "Day30")
            {
                CameraMgr.Instance.GoToTransition(GameTransitionType.FailedExam);
                FrameMgr.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[1].Layers;
                CameraMgr.Instance.SetGrayScaleAmount(.75f);
            }

            // The frame change, camera, unpause and cellphone steps all fire at the 8-second mark.
            // Blockers are removed at once, and the object disables itself after 0.2 seconds.
            Invoke("BeginChangeFrame", 8f);
            Invoke("BeginActivateCamera", 8f);
            Invoke("BeginStartScreenPause", 8f);
            LeanTween.delayedCall(8f, ActivateCellphone);
            DialogueMgr.Instance.AddToDictionary("Quest", 1);
            DialogueMgr.Instance.AddToDictionary("MomoSpeak", 4);

            GameManager.Instance.DeactivateBlockers();
            Invoke("DisableSelf", .2f);
        }
        // Sleeping moves on to the next sequence rather than the next frame, and only if the quest
        // check passes; otherwise the menu just closes.
        if(m_menuType == MenuType.DormBed)
        {
            CheckQuest();    
            if(canChange)
            {
                PauseGame.StartScreenPause = true;
                DialogueUIMgr.Instance.EnableCutsceneUI(true);
                DialogueMgr.Instance.AddToDictionary("Quest", 0);
                // Stored so that BeginChangeSequence, five seconds later, hands this spawn point
                // to FrameMgr.
                m_target = target;
                AudioMgr2.Instance.playSFX("Sleep");
                TransitionMgr.Instance.PlayFadeOut();
                GameManager.Instance.DeactivateBlockers();

                if(FrameMgr.Instance.m_activeSequence.sequenceID == "Day30")
                {
                    CameraMgr.Instance.SetGrayScaleAmount(.3f);
                }
                
                if(FrameMgr.Instance.m_activeSequence.sequenceID == "FDay1")
                {
                    // On "FDay1" control passes to the other character two seconds in, while the
                    // fade-out is still on screen.
                    LeanTween.delayedCall(2f, SwitchToMomo);
                }

                Invoke("BeginChangeSequence", 5f);

            }
            if(!canChange)
            {
                Debug.Log("I don't feel sleepy.");
                CloseMenu();
            }
        }
        // The order of the timed steps matters: the frame change at 5s, the camera fade-in at
        // 5.1s, then SetQuest at 5.2s clears the pause and resets "Quest".
        if(m_menuType == MenuType.Nap)
        {   
            CheckQuest();
            if(canChange)
            {
                PauseGame.StartScreenPause = true;
                DialogueUIMgr.Instance.EnableCutsceneUI(true);
                // Sets "Quest" to -1 for the duration of the nap; SetQuest later puts it back to
                // 0.
                DialogueMgr.Instance.AddToDictionary("Quest", -1);
                AudioMgr2.Instance.playSFX("Sleep");
                TransitionMgr.Instance.PlayFadeOut();

                FrameMgr.Instance.m_activeSequence.GlobalActiveLayers = m_layersList[0].Layers;

                if(FrameMgr.Instance.m_activeSequence.sequenceID == "Day21")
                {
                    CameraMgr.Instance.SmoothGreyScaleEffect(0f);
                }

                DialogueMgr.Instance.AddToDictionary("Nap", 1);

                GameManager.Instance.DeactivateBlockers();

                Invoke("BeginChangeFrame", 5f);
                Invoke("BeginActivateCamera", 5.1f);
                Invoke("SetQuest", 5.2f);


            }
            else
                CloseMenu();
        }
        // The nightmare transition plays at 5s, and the frame change and camera follow at 9s and
        // 9.1s.
        if(m_menuType == MenuType.Nightmare)
        {
            CheckQuest();
            if(canChange)
            {   
                m_cellphone.SetActive(false);
                DialogueUIMgr.Instance.EnableCutsceneUI(true);
                DialogueMgr.Instance.AddToDictionary("Quest", 0);
                CameraMgr.Instance.SmoothDistortionEffect(1f);
                CameraMgr.Instance.SmoothGreyScaleEffect(0f);
                canvasGroup.gameObject.SetActive(false);
                // Sets the time text to a single space, so BeginActivateCamera shows no time label
                // after this transition.
                m_timeText = " ";
                AudioMgr2.Instance.playSFX("Sleep");
                TransitionMgr.Instance.PlayFadeOut();
                GameManager.Instance.DeactivateBlockers();
                Invoke("BeginNightmareTransition", 5f);
                Invoke("BeginChangeFrame", 9f);
                Invoke("BeginActivateCamera", 9.1f);

            }
            else
                CloseMenu();
        }
    }

    private void SetQuest()
    {
        PauseGame.StartScreenPause = false;
        DialogueMgr.Instance.AddToDictionary("Quest", 0);
    }

    /// <summary>
    /// Used instead of ChangeActiveFrame to start the next sequence directly. canChange is cleared
    /// at the end, so every call has to pass CheckQuest again. When "Quest" was 1, it is reset to 0
    /// whether or not the change happened.
    /// </summary>
    public void ChangeActiveSequence(SpawnPoint target)
    {
        CheckQuest();
        if(canChange)
        {
            m_target = target;
            AudioMgr2.Instance.playSFX("Sleep");
            TransitionMgr.Instance.PlayFadeOut();
            canvasGroup.gameObject.SetActive(false);
            Invoke("BeginChangeSequence", 5f);
        }
        if(!canChange)
        {
            Debug.Log("I don't feel sleepy.");
        }
        if(questStatus == 1)
        {
            DialogueMgr.Instance.AddToDictionary("Quest", 0);
        }
        canChange = false;
    }

    private void SwitchToMomo()
    {
        GameManager.Instance.ChangeCharacter(m_momo);
    }

    /// <summary>
    /// canChange becomes true only when "Quest" equals m_questFlag and is not 0. With m_questFlag
    /// at 1, a flag of 1 allows the change; a flag of 0 blocks it even if m_questFlag is also 0.
    /// </summary>
    private void CheckQuest()
    {
        canChange = false;
        // The flag value is cast to int, so any fractional part is dropped before the comparison.
        questStatus = (int)DialogueMgr.Instance.GetFlagValue("Quest");

        Debug.Log("QUEST: " + questStatus);

        if(questStatus == m_questFlag)
        {
            canChange = true;
        }
        //Missed Quest
        if(questStatus == 0)
        {
            canChange = false;
        }

        Debug.Log("CANCHANGE: " + canChange);
    }
    
    /// <summary>
    /// Ends the cutscene UI and the screen pause, moves FrameMgr to the next sequence at m_target,
    /// then plays the next-day text.
    /// </summary>
    private void BeginChangeSequence()
    {
        DialogueUIMgr.Instance.EnableCutsceneUI(false);
        PauseGame.StartScreenPause = false;

        FrameMgr.Instance.ChangeSequence(m_target);
        TransitionMgr.Instance.NextDayText();
        TransitionMgr.Instance.PlayTextFade();
    }

    /// <summary>
    /// Uses the m_target field and not a parameter, because Invoke can only call methods that take
    /// no arguments.
    /// </summary>
    private void BeginChangeFrame()
    {
        DialogueUIMgr.Instance.EnableCutsceneUI(false);
        FrameMgr.Instance.ChangeFrame(m_target);
    }

    /// <summary>
    /// Fades back in showing m_timeText and returns to the player-follow camera.
    /// </summary>
    private void BeginActivateCamera()
    {
        TransitionMgr.Instance.SetTimeText(m_timeText);
        TransitionMgr.Instance.PlayFadeIn();
        CameraMgr.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        TransitionMgr.Instance.PlayTimeFade();
    }

    private void BeginUnpause()
    {
        PauseGame.Paused = false;
    }

    private void BeginStartScreenPause()
    {
        PauseGame.StartScreenPause = false;
    }

    private void BeginNightmareTransition()
    {
        CameraMgr.Instance.GoToTransition(GameTransitionType.Nightmare);
    }

    private void ActivateCellphone()
    {
        m_cellphone.SetActive(true);
    }
    
    /// <summary>
    /// A second Interact while the menu is open is ignored. The first button under the canvas gets
    /// focus, so controller navigation works; the canvas must contain a Button.
    /// </summary>
    public override void Interact(Interactor source)
    {
        if (isActive){ return; }

        canCloseMenu = true;
        m_pressCount = 0;
        isActive = true;
        PauseGame.Paused = true;
        canvasGroup.gameObject.SetActive(true);
        canvasGroup.alpha = 1;
        m_eventSystem.SetSelectedGameObject(canvasGroup.transform.GetComponentInChildren<UnityEngine.UI.Button>().gameObject);
    }

    /// <summary>
    /// Can be called at any time, including from OnEnable and OnDisable, to hide the menu and
    /// unpause. Focus is cleared only when an EventSystem was found.
    /// </summary>
    public void CloseMenu()
    {
        canvasGroup.gameObject.SetActive(false);
        PauseGame.Paused = false;
        isActive = false;
        if(m_eventSystem != null)
            m_eventSystem.SetSelectedGameObject(null);
    }

    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
