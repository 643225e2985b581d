/*
 * Starts conversations through a DialogueConvo component on the same object and tracks the
 * dialogue boxes that currently show text. Init must run before ActivateDialogueConvo because it
 * fetches that component. Starting a conversation clears and forgets every registered box, then
 * unpauses the game. It then begins the conversation and returns DialogueActive as it stands
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueMgrold : Singleton<DialogueMgrold>
{
    [SerializeField]
    private string m_currentBlockID;

    private bool m_dialogueActive;
    public bool DialogueActive
    {
        get
        {
            return (m_dialogueActive);
        }
        set
        {
            m_dialogueActive = value;
            // Ties the game's pause state to dialogue activity.
            PauseGame.Paused = value;
        }
    }

    public string CurrentBlockID { get => m_currentBlockID; set => m_currentBlockID = value; }

    private List<DialogueUIold> DialogueBoxList = new List<DialogueUIold>();

    private DialogueConvo m_diaConvoo;
    private DialogueConvo m_diaConvo;

    private void Awake()
    {
    }

    public void Init()
    {
        m_currentBlockID = string.Empty;
        // Writes the field and not the property, so Init leaves PauseGame.Paused alone.
        m_dialogueActive = false;
        m_diaConvo = GetComponent<DialogueConvo>();
    }

    public void AddDialogueBox(DialogueUIold dialogue)
    {
        DialogueBoxList.Add(dialogue);
    }

    public void RemoveDialogueBox(DialogueUIold dialogue)
    {
        DialogueBoxList.Remove(dialogue);
    }

    public bool ActivateDialogueConvo(string dialogueID)
    {
        ClearAllDialogue();
        m_diaConvo.DialogueBegin(dialogueID);
        return DialogueActive;
    }

    public void ClearAllDialogue()
    {
        if (DialogueBoxList.Count > 0)
        {
            foreach (DialogueUIold box in DialogueBoxList)
            {
                box.ClearText();
            }
        }

        // Boxes must register again through AddDialogueBox after this.
        DialogueBoxList.Clear();
        PauseGame.Paused = false;
    }
}
