/*
 * Opens a diary menu when the player interacts with it. From the menu, a reader panel pages
 * through entries or a choice panel writes a new one. Every open path pauses the game and
 * CloseDiary unpauses it; ReadDiary and WriteDiary call CloseDiary first, so they must pause again
 * after it. The CurrentIndex setter clamps the page and sets pageState, which ReadDiaryUI uses to
 * show or hide its arrows. Escape or joystick button 1 closes everything and lets Interact open
 * the menu again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InteractableUI))]
public class DiaryUI : MonoBehaviour, IInteractable
{
    [SerializeField]
    private WriteDiaryUI ChoicePanel = default;
    [SerializeField]
    private ReadDiaryUI DisplayPanel = default;
    [SerializeField]
    private GameObject MainPanel = default;

    private Diary m_diary = default;

    private int CurrentIndex
    {
        get => m_curIndex;
        set
        {
            // For LastEntryIndex 3, a value of -1 or 0 gives FirstEntry at 0, 1 or 2 gives
            // Default, and 3 or more gives LastEntry at 3; with one entry any value gives One at
            // 0, and with no entries -1 gives Empty.
            if ((value == -1 && m_diary.LastEntryIndex == -1))
            {
                pageState = PageState.Empty;
                m_curIndex = value;
            }
            else if(m_diary.LastEntryIndex == 0)
            {
                pageState = PageState.One;
                m_curIndex = 0;
            }
            else if (value <= 0 && m_diary.LastEntryIndex > 0)
            {
                pageState = PageState.FirstEntry;
                m_curIndex = 0;
            }
            else if (value >= m_diary.LastEntryIndex)
            {
                pageState = PageState.LastEntry;
                m_curIndex = m_diary.LastEntryIndex;
            }
            else
            {
                pageState = PageState.Default;
                m_curIndex = value;
            }
        }
    }

    private int m_curIndex = -1;
    private PageState pageState;

    private bool m_diaryReading = default;
	private bool m_menuOpen = default;

	private InteractableUI m_ui = default;

    private EventSystem m_es = default;

    private void Start()
    {
        m_diary = FindObjectOfType<Diary>();
		m_ui = GetComponent<InteractableUI>();
        m_es = FindObjectOfType<EventSystem>();
    }

    private void Update()
    {
        if (m_diaryReading)
        {
            // Paging is ignored in the Empty state; past either end the setter clamps the index
            // instead of wrapping.
            if(Input.GetKeyDown(KeyCode.A) && pageState != PageState.Empty)
            {
                CurrentIndex--;
                DisplayPanel.LoadText(m_diary.ReadEntry(CurrentIndex), pageState);
            }
            else if (Input.GetKeyDown(KeyCode.D) && pageState != PageState.Empty)
            {
                CurrentIndex++;
                if (CurrentIndex == m_diary.LastEntryIndex - 1)
                {
                    DisplayPanel.LoadText(m_diary.ReadEntry(CurrentIndex), pageState);
                }
                else
                {
                    DisplayPanel.LoadText(m_diary.ReadEntry(CurrentIndex), pageState);
                }
            }
        }


        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            PauseGame.Paused = false;
            CloseDiary();
            m_menuOpen = false;
        }
    }
    
    public void ReadDiary()
    {
        CloseDiary();
        DisplayPanel.gameObject.SetActive(true);
        // Reading opens on the newest entry, so the state starts as LastEntry, One or Empty.
        CurrentIndex = m_diary.LastEntryIndex;
        DisplayPanel.LoadText(m_diary.ReadEntry(-1), pageState);

        PauseGame.Paused = true;
        m_diaryReading = true;
    }

    public void WriteDiary()
    {
        CloseDiary();        
        PauseGame.Paused = true;
        ChoicePanel.gameObject.SetActive(true);
        // Each chosen text is passed to the diary's WriteEntry, and ReadDiary is passed to the
        // panel as well.
        ChoicePanel.ShowChoices(m_diary.GetDiaryChoices(), new System.Action<string>(m_diary.WriteEntry), new System.Action(ReadDiary));
        m_es.SetSelectedGameObject(ChoicePanel.GetComponentInChildren<Button>().gameObject);
    }

    public void CloseDiary()
    {
        PauseGame.Paused = false;
        MainPanel.SetActive(false);
        ChoicePanel.gameObject.SetActive(false);
        DisplayPanel.gameObject.SetActive(false);
        m_es.SetSelectedGameObject(null);
        m_diaryReading = false;
    }

    public void OpenDiary()
    {
        PauseGame.Paused = true;
        MainPanel.SetActive(true);
        m_es.SetSelectedGameObject(MainPanel.GetComponentInChildren<Button>().gameObject);
    }

    public void Interact(Interactor source)
    {
        // m_menuOpen is cleared only by the close key, so further interactions do nothing until
        // that key is pressed.
        if (!m_menuOpen)
        {
            OpenDiary();
            m_menuOpen = true;
        }      
    }

    public void EnablePrompt()
    {
        m_ui.UpdateOutline(true);
    }

    public void DisablePrompt()
    {
        m_ui.UpdateOutline(false);
    }

    public bool Active()
    {
        return true;
    }
}
