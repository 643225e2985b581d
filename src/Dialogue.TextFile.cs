using System.Collections.Generic;
using UnityEngine;

public partial class Dialogue : MonoBehaviour
{
    protected int m_currentLine;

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

    public void LoadText(string text)
    {
        m_objectID = text;
    }
}
