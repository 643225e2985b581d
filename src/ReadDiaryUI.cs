/*
 * Writes diary text into one text field, either from groups of lines or from an entry with its
 * summary, and shows the page arrows that fit the PageState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ReadDiaryUI : MonoBehaviour
{
    [SerializeField]
    private Text textField = default;

    [SerializeField]
    private GameObject leftArrow = default;

    [SerializeField]
    private GameObject rightArrow = default;
    
    private DiaryEntryData m_diaryEntry = default;

    public void LoadText(List<StringGroup> text)
    {
        textField.text = string.Empty;
        foreach(StringGroup group in text)
        {
            foreach(string line in group.StringList)
            {
                // Each line ends with a newline and each group adds one more, so groups a,b and c
                // give a, b, a blank line, c and a blank line.
                textField.text += line + "\n";
            }
            textField.text += "\n";
        }
    }

    public void LoadText(DiaryEntryData diaryEntry, PageState pageState)
    {
        // Default shows both arrows, One shows neither, FirstEntry shows only the right arrow and
        // LastEntry shows only the left.
        switch(pageState)
        {
            case PageState.Default:
                leftArrow.SetActive(true);
                rightArrow.SetActive(true);
                break; 
            case PageState.Empty:
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
                textField.text = "No entries.";
                // Empty returns before the entry is touched, so the entry passed in is never read.
                return;
            case PageState.One:
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
                break; 
            case PageState.FirstEntry:
                leftArrow.SetActive(false);
                rightArrow.SetActive(true);
                break; 
            case PageState.LastEntry:
                leftArrow.SetActive(true);
                rightArrow.SetActive(false);
                break; 
        }

        textField.text = string.Empty;
        m_diaryEntry = diaryEntry;
        textField.text += m_diaryEntry.summary + System.Environment.NewLine + System.Environment.NewLine;
        foreach (string s in m_diaryEntry.lines)
        {
            textField.text += s + System.Environment.NewLine;
        }
    }
}
