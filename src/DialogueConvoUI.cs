/*
 * Shows the speaker, the message and the choice buttons of a conversation, and hides the whole
 * panel through its canvas group alpha whenever DialogueMgrold has no dialogue active. Buttons are
 * made from a prefab under ButtonGroup. One kind moves the DialogueConvo to a target, and the
 * other hands its PlayerResponse to a callback and then removes all buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DialogueConvoUI : MonoBehaviour
{
    protected DialogueConvo diaConvo = default;
    protected EventSystem eventSystem = default;

    [SerializeField]
    CanvasGroup m_canvasGroup = default;

    [SerializeField]
    Text m_speakerTextbox = default;

    [SerializeField]
    Text m_messageTextbox = default;

    [SerializeField]
    GameObject m_buttonPrefab = default;

    [SerializeField]
    GameObject ButtonGroup = default;

    protected List<GameObject> m_buttons = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        diaConvo = GetComponent<DialogueConvo>();
        eventSystem = FindObjectOfType<EventSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!DialogueMgrold.Instance.DialogueActive)
            m_canvasGroup.alpha = 0;
        else
            m_canvasGroup.alpha = 1;
    }

    public void AddSpeakerName(string speakerName)
    {
        m_speakerTextbox.text = speakerName + ":";
    }

    public void AddMessage(string message)
    {
        m_messageTextbox.text = message;
        m_messageTextbox.gameObject.SetActive(true);
    }

    public void AddButton(string target, string label)
    {
        GameObject b = Instantiate(m_buttonPrefab, ButtonGroup.transform);
        b.GetComponentInChildren<Text>().text = label;
        b.GetComponent<Button>().onClick.AddListener(() =>
        {
            diaConvo.Goto(target);
        });
        m_buttons.Add(b);
        // The first button is selected again on every add, so keyboard and gamepad focus always
        // starts at the top.
        eventSystem.SetSelectedGameObject(m_buttons[0]);
    }

    public void AddButton(System.Action<PlayerResponse> methodToCall, PlayerResponse pr, string label)
    {
        GameObject b = Instantiate(m_buttonPrefab, ButtonGroup.transform);
        b.GetComponentInChildren<Text>().text = label;
        b.GetComponent<Button>().onClick.AddListener(() =>
        {
            methodToCall(pr);
            // Choosing any response destroys all current buttons, so a choice can be made only
            // once.
            DeleteButtons();
        });
        m_buttons.Add(b);

        if (m_buttons.Count == 1)
            eventSystem.SetSelectedGameObject(m_buttons[0]);
    }

    public void DeleteButtons()
    {
        // Selection is cleared before the buttons are destroyed, so the EventSystem does not keep
        // a destroyed object selected.
        eventSystem.SetSelectedGameObject(null);
        foreach (GameObject btn in m_buttons)
        {
            Destroy(btn);
        }
        m_buttons.Clear();
    }
}
