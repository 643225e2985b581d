/*
 * Holds diary log and choice text as lists of string groups read through FileReader. m_setID is a
 * queue of ID sets. InitChoices turns each ID in the first set into one group of matching lines
 * from the choices file. Interact loads the log once, rebuilds the choices and opens the diary UI.
 * An entry finishes through WriteToDiary(List) or through WriteToDiary(string) calls followed by
 * EndLog. Either path appends a group to the log and pops the first choice group and ID set, which
 * brings the next set to the front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct StringGroup
{
    public List<string>StringList;
    public StringGroup(List<string> source)
    {
        // Copies the strings, so clearing the source later (as EndLog does with tempList) leaves
        // the stored group intact.
        StringList = new List<string>();
        foreach (string str in source)
            StringList.Add(str);
    }
}

public class Diaryx : MonoBehaviour, IInteractable
{
    [SerializeField]
    private List<StringGroup> m_setID;
    [SerializeField]
    private DiaryUI m_diaryUI;

    /// <summary>
    /// Marks the end of each block in the diary log file.
    /// </summary>
    private string delimiter = "#endlog#";

    private List<StringGroup> m_diaryLog;
    private List<StringGroup> m_diaryChoices;

    private List<string> tempList = new List<string>();

    private void Awake()
    {
        // Init sets FileReader's read folder, which GetLines in InitChoices needs.
        Singleton<FileReader>.Instance.Init();
        InitChoices();
    }

    public void DisablePrompt()
    {
        Debug.Log("DisablePrompt() not yet implemented in Diary");
    }

    public void EnablePrompt()
    {
        Debug.Log("EnablePrompt() not yet implemented in Diary");
    }

    public void Interact(Interactor source)
    {
        if (m_diaryLog == null)
            InitDiaryLog();
        // Choices are rebuilt on every interaction from whichever ID set is first.
        InitChoices();
        m_diaryUI.OpenDiary();
    }

    private void InitDiaryLog()
    {
        Singleton<FileReader>.Instance.Init();
        m_diaryLog = Singleton<FileReader>.Instance.GetBlock(delimiter, Constants.DiaryLogPath);
    }

    private void InitChoices()
    {
        m_diaryChoices = new List<StringGroup>();
        // With no ID sets left, the choices stay empty.
        if (m_setID.Count == 0)
            return;
        foreach (string str in m_setID[0].StringList)
        {
            m_diaryChoices.Add(new StringGroup(Singleton<FileReader>.Instance.GetLines(str, Constants.DiaryChoicesPath)));
        }
    }

    public List<StringGroup> GetDiaryLog()
    {
        return m_diaryLog;
    }

    public List<StringGroup> GetDiaryChoices()
    {
        return m_diaryChoices;
    }

    public void WriteToDiary(List<string> entry)
    {
        m_diaryLog.Add(new StringGroup(entry));
        m_diaryChoices.RemoveAt(0);
        m_setID.RemoveAt(0);
    }

    public void WriteToDiary(string text)
    {
        tempList.Add(text);
    }

    public void EndLog()
    {
        m_diaryLog.Add(new StringGroup(tempList));
        tempList.Clear();
        m_diaryChoices.RemoveAt(0);
        m_setID.RemoveAt(0);
    }

    public bool Active()
    {
        return true;
    }
}
