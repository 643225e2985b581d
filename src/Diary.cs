/*
 * Builds a diary from a queue of choice sets that Start reads from a JSON file. m_choiceList.Log
 * acts as the queue, and each element holds the candidate entries for one step. WriteEntry(string)
 * copies the matching candidate from the first set into m_entryList, then drops that set even when
 * no ID matched. The other overload appends an entry directly. Reading returns the latest entry by
 * default.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class DiaryEntryData
{
    public string entryID;
    public string summary;
    public List<string> lines;
}

[Serializable]
public class DiaryEntry
{
    public List<DiaryEntryData> Entry;
}

[Serializable]
public class DiaryLog
{
    public List<DiaryEntry> Log;
}

public class Diary : MonoBehaviour
{
    private string readFilePath;
    private string writeFilePath;
    /// <summary>
    /// Returns -1 when there are no entries.
    /// </summary>
    public int LastEntryIndex { get { return m_entryList.Entry.Count -1; } }

    [SerializeField]
    private DiaryLog m_choiceList;
    [SerializeField]
    private DiaryEntry m_entryList;


    private void Start()
    {
        readFilePath = Application.dataPath + "/Dialogue/diaryChoices.json";
        string json = File.ReadAllText(readFilePath);
        // Fills the existing serialized m_choiceList in place instead of creating a new object.
        JsonUtility.FromJsonOverwrite(json, m_choiceList);
    }

    public DiaryEntry ReadDiary()
    {
        
        // Returns null for an empty diary rather than an empty list.
        if (m_entryList.Entry.Count <= 0)
        {
            return null;
        }

        return m_entryList;
    }

    public DiaryEntryData ReadEntry(int index = -1)
    {
        if (m_entryList.Entry.Count == 0)
            return null;

        // A negative index means the latest entry. For example, with 3 entries, -1 becomes index
        // 2.
        if (index < 0)
            index = m_entryList.Entry.Count - 1;

        return m_entryList.Entry[index];
    }

    public DiaryEntry GetDiaryChoices()
    {
        return m_choiceList.Log[0];
    }

    public void WriteEntry(string entryID)
    {
        DiaryEntryData entry = m_choiceList.Log[0].Entry.Where(dt => dt.entryID == entryID).FirstOrDefault();
        if(entry != null)
            m_entryList.Entry.Add(entry);
        
        if(m_choiceList.Log.Count > 0)
            m_choiceList.Log.RemoveAt(0);
    }

    public void WriteEntry(DiaryEntryData entry)
    {
        m_entryList.Entry.Add(entry);
    }
}
