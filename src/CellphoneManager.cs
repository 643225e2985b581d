/*
 * Opens and closes the phone UI for the character held in m_Kana. While the game is unpaused, keys
 * are enabled and no cutscene is flagged, the message or to-do key turns on the cutscene UI, locks
 * movement and shows the matching screen. The cancel key closes everything, but only while a
 * cutscene is flagged and the phone is showing. isCutsceneActive mirrors DialogueUIMgr's cutscene
 * event. Init must run before Update reads the key bindings.
 */
using UnityEngine;

public class CellphoneManager : MonoBehaviour
{
    // Initialized via Unity Inspector
    public GameObject Cellphone, MessagerScreen, ToDoScreen, NotifMsg, NotifTodo, Player;

    // Showcase via Unity Inspector
    public bool ShowCellphone, showToDoScreen, showMessageScreen;
    bool noCellphone, x;

    bool isCutsceneActive;

    KeyCode m_messageKey, m_toDoKey, m_cancelKey, m_messagePad, m_toDoPad, m_cancelPad;

    /// <summary>
    /// Looks up keyboard and gamepad bindings for the three actions. Until this runs, the KeyCode
    /// fields keep their default value.
    /// </summary>
    public void Init()
    {
        m_messageKey = InputManager.Instance.FindKeyCode("Message", InputType.Keyboard);
        m_toDoKey = InputManager.Instance.FindKeyCode("ToDo", InputType.Keyboard);
        m_cancelKey = InputManager.Instance.FindKeyCode("Cancel", InputType.Keyboard);
        m_messagePad = InputManager.Instance.FindKeyCode("Message", InputType.Gamepad);
        m_toDoPad = InputManager.Instance.FindKeyCode("ToDo", InputType.Gamepad);
        m_cancelPad = InputManager.Instance.FindKeyCode("Cancel", InputType.Gamepad);
    }

    void OnEnable()
    {
        // Removing before adding keeps a single subscription when the component is enabled more
        // than once.
        DialogueSystem.DialogueUIMgr.Instance.CutsceneEventHandler -= OnCutscene;
        DialogueSystem.DialogueUIMgr.Instance.CutsceneEventHandler += OnCutscene;
    }

    void OnCutscene(CutsceneArgs e)
    {
        isCutsceneActive = e.isCutsceneActive;
    }

    void Update()
    {
        Debug.Log("Pause: "+PauseGame.Paused);
        if (Player != null) Debug.Log("DKey: " + Player.GetComponent<CharacterMovement>().disableKey);
        Debug.Log("CS Active "+isCutsceneActive);

        if (Player != null && GameManager.Instance.currentControlledChar == GameManager.Instance.m_Kana)
        {
            if (!PauseGame.Paused)
            {
                if (!Player.GetComponent<CharacterMovement>().disableKey && !isCutsceneActive)
                {
                    if (Input.GetKeyDown(m_messageKey) || Input.GetKeyDown(m_messagePad))
                    {
                        DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(true);
                        // Skipped when the to-do screen is already up, because the phone is then
                        // already open and only the screen changes.
                        if (!showToDoScreen) Player.GetComponent<CharacterMovement>().disableMove = true;
                        ShowCPMessage();
                    }
                    else if (Input.GetKeyDown(m_toDoKey) || Input.GetKeyDown(m_toDoPad))
                    {
                        DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(true);
                        if (!showMessageScreen) Player.GetComponent<CharacterMovement>().disableMove = true;
                        ShowCPToDoList();
                    }

                }
            }

            // Cancel is checked outside the pause and key guards, so it can close the phone while
            // a cutscene is flagged. It only acts when both isCutsceneActive and ShowCellphone are
            // set.
            if (Input.GetKeyDown(m_cancelKey) || Input.GetKeyDown(m_cancelPad))
            {
                if (isCutsceneActive && ShowCellphone)
                {
                    Player.GetComponent<CharacterMovement>().disableMove = false;
                    ShowCP(false);
                    DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the phone body and sets both screens to the same state, so ShowCP(false)
    /// clears every screen flag.
    /// </summary>
    void ShowCP(bool show)
    {
        ShowCellphone = show;
        if (Cellphone != null)
            Cellphone.SetActive(ShowCellphone);

        ShowCPThings(show, show);
    }

    void ShowCPMessage()
    {
        if (NotifMsg != null)
            NotifMsg.SetActive(false);

        // ShowCP(true) turns both screens on, and the ShowCPThings call below then leaves only the
        // message screen showing.
        if (!showToDoScreen)
            ShowCP(true);

        ShowCPThings(true, false);
    }

    void ShowCPToDoList()
    {
        if (!showMessageScreen)
            ShowCP(true);

        if (NotifTodo != null)
            NotifTodo.SetActive(false);

        ShowCPThings(false, true);
    }

    void ShowCPThings(bool showMessage, bool showToDo)
    {
        showMessageScreen = showMessage;
        if (MessagerScreen != null)
            MessagerScreen.SetActive(showMessage);

        showToDoScreen = showToDo;
        if (ToDoScreen != null)
            ToDoScreen.SetActive(showToDo);
    }
}
