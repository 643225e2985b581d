/*
 * Runs a branching conversation from a text block read through FileReader and writes it to a
 * DialogueConvoUI. Lines are consumed from the front. An '@' line sets the speaker, and a plain
 * line prints and waits for Space. Consecutive '*' lines become choice buttons, and a 'GOTO:' line
 * jumps past a matching '~' label. DialogueMgrold's DialogueActive flag blocks a new conversation
 * while one runs and is cleared when the lines run out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


public class DialogueConvo : MonoBehaviour
{
    #region fiedls
    [SerializeField]
    protected List<string> lines;
    [SerializeField]
    DialogueConvoUI m_ui;
    
    int currentIndex;
    bool m_writeLine;
    string m_blockID;
    #endregion

    #region monobehaviour

    protected void OnEnable()
    {
        string latestBlockID = DialogueMgrold.Instance.CurrentBlockID;
        if (latestBlockID != m_blockID)
        {
            m_blockID = latestBlockID;
        }
    }

    void Update()
    {
        if (DialogueMgrold.Instance.DialogueActive && Input.GetKeyDown(KeyCode.Space))
        {
            if (lines.Count == 0)
            {
                DialogueMgrold.Instance.DialogueActive = false;
                m_writeLine = false;
            }
            PrintLines();
        }
    }

    #endregion

    #region methods

    public void DialogueBegin(string objectID)
    {
        // Ignored while lines are still being written or any dialogue is active.
        if (m_writeLine || DialogueMgrold.Instance.DialogueActive)
            return;

        m_blockID = DialogueMgrold.Instance.CurrentBlockID;
        lines = FileReader.Instance.GetBlock(m_blockID, objectID, Constants.DialogChoicesPath);

        if (lines.Count <= 0)
        {
            DialogueMgrold.Instance.DialogueActive = false;
            return;
        }

        DialogueMgrold.Instance.DialogueActive = true;
        m_writeLine = true;
        PrintLines();
    }
    
    void PrintLines(int index = 0)
    {
        // Drops every line before index so the jump target becomes the front of the list.
        if(index != 0)
        {
            string temp = lines[index];
            List<string> toDelete = new List<string>();
            for (int i = 0; i < index; i++)
            {
                toDelete.Add(lines[i]);
            }
            foreach(string str in toDelete)
            {
                lines.Remove(str);
            }
            toDelete.Clear();
            index = 0;
        }

        while (m_writeLine && lines.Count > 0)
        {
            if (lines[index].Contains("@"))
            {
                lines[index] = lines[index].Replace("@", string.Empty);
                m_ui.AddSpeakerName(lines[index]);
                lines.RemoveAt(index);
                m_ui.AddMessage(string.Empty);
            }
            else if(lines[index].Contains("GOTO:"))
            {
                // The label is the text after 'GOTO: ', so 'GOTO: end' continues after the line
                // '~end'.
                string label = lines[index].Replace("GOTO: ", string.Empty);
                lines.RemoveAt(index);
                Goto(label);
                break;
            }
            else
            {
                if (lines[index].Contains("*"))
                {
                    // A run of consecutive '*' lines becomes one set of buttons, and writing stops
                    // after the last one so the player must choose. The text before '*' is the
                    // label and the rest is the message: 'yes*Sure' gives label 'yes' and message
                    // 'Sure'.
                    if (index + 1 >= lines.Count || !lines[index + 1].Contains("*"))
                    {
                        m_writeLine = false;
                    }
                    string label = lines[index].Substring(0, lines[index].IndexOf('*'));
                    string message = lines[index].Replace(label + "*", string.Empty);
                    m_ui.AddButton(label, message);
                }
                else
                {
                    m_ui.AddMessage(lines[index]);
                    lines.RemoveAt(index);
                    break;
                }
                lines.RemoveAt(index);
            }
        }
        
    }
    /// <summary>
    /// Clears the buttons and resumes printing after the '~' label line. If the label is absent,
    /// IndexOf returns -1, so printing resumes from the first remaining line.
    /// </summary>
    public void Goto(string label)
    {
        currentIndex = lines.IndexOf("~" + label);
        m_writeLine = true;
        m_ui.DeleteButtons();
        PrintLines(currentIndex + 1);
    }

    #endregion

}
