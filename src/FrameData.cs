/*
 * Holds a grid of Frame references, serializable for the inspector. Each row is a Frame array that
 * may have its own length.
 */
using UnityEngine;

[System.Serializable]
public class FrameData
{
    [System.Serializable]
    public struct rowData
    {
        public Frame[] row;
    }

    public rowData[] rows;

    public int size;

    /// <summary>
    /// The default constructor makes 10 rows; the other takes the row count as size.
    /// </summary>
    public FrameData() { rows = new rowData[10]; }
    public FrameData(int size) { this.size = size; rows = new rowData[this.size]; }
}
