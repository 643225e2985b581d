/*
 * Base class for objects that speak lines loaded by FileReader for their object ID and the current
 * dialogue block. Lines are reloaded only when the manager's block ID differs from the one last
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract partial class Dialogue : MonoBehaviour
{
    #region fields

    //Identifier
    [SerializeField]
    protected string m_objectID;
    [SerializeField]
    protected bool repeatLines;

    protected string m_blockID;
    
    //Dialogue Lines
    [SerializeField]
    protected List<string> m_lines;

    protected DialogueUIold m_dialogueUI;
    #endregion

    #region monobehaviour

    protected virtual void OnEnable()
    {
        FileReader.Instance.Init();
        string latestBlockID = DialogueMgrold.Instance.CurrentBlockID;
        if (latestBlockID != m_blockID)
        {
            m_blockID = latestBlockID;
            m_lines = FileReader.Instance.GetLines(m_objectID, m_blockID, Constants.DialogueTextPath);
        }
    }

    #endregion

    #region methods

    protected string GetCurrentLine()
    {
        // Returns null when there are no lines. With repeatLines the first line moves to the back,
        // so the lines cycle. Otherwise lines are consumed until one remains, and that line then
        // repeats: [a, b] gives a, b, b, b.
        if (m_lines.Count == 0)
            return null;

        string line = m_lines[0];
        if (repeatLines)
        {
            m_lines.RemoveAt(0);
            m_lines.Add(line);
        }
        else if (m_lines.Count > 1)
            m_lines.RemoveAt(0);

        return line;
    }

    public void Clear()
    {
        m_dialogueUI.ClearText();
    }

    #endregion
}
