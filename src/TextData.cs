/*
 * Holds a day and a season text, serializable so the editor can set them.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextData
{
    public string m_day = default;
    public string m_season = default;
}
