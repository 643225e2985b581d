using System.Collections.Generic;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    [SerializeField]
    protected string m_objectID;

    protected DialogueUIold m_dialogueUI;

    //this type of dialogue is rewritten everytime it is requested.
    protected List<string> m_lines;

    protected int m_currentLine;

    //these variables store the strings being sent to and from markup objects
    protected string m_annotation;
    

    protected void Start()
    {
        
    }

    //preloads all dialogue from text source
    //this text file is assigned by the player's current location.
    protected void GetLinesFromTextFile()
    {

        this.m_lines = Singleton<FileReader>.Instance.GetLines(m_objectID, "texttest.txt");
        this.m_lines.AddRange(Singleton<FileReader>.Instance.GetLines(m_objectID, "alkaid.txt"));

    }

    //returns current dialogue block if not end of list
    protected string GetCurrentLine()
    {
        if (m_currentLine < m_lines.Count)
        {
            string rawText = m_lines[m_currentLine++];

            //Create a delimeter and get Tokens from the returned string
            char[] delimiters = { '[', ']' };
            string[] markupObjects = rawText.Split(delimiters);

            bool bEx = false;
            foreach (string s in markupObjects)
            {
                if (bEx)
                {
                    m_annotation = s;
                    UpdateText(m_annotation);
                }

                bEx = !bEx;
            }
            return rawText.Split('[')[0];
        }
        else
            return string.Empty;
    }

    public void LoadText(string text)
    {
        m_objectID = text;
    }

    void UpdateText(string text)
    {
        Singleton<DiaryUI>.Instance.UpdateText(text);

    }
}
