/*
 * Writes text files under the project's Dialogue folder. Init must run first to set that folder.
 * ClearTextFile empties a file, and WriteLine appends one line to it.
 */
using System.IO;
using UnityEngine;

public class FileWriter : Singleton<FileWriter>
{
    private string writePath;
    public void Init()
    {
        writePath = Application.dataPath + "/Dialogue/";
    }

    public void ClearTextFile(string path)
    {
        File.WriteAllText(writePath + path, string.Empty);
    }
    public void WriteLine(string text, string path)
    {
        StreamWriter writer = new StreamWriter(writePath + path, true);
        writer.WriteLine(text);
        writer.Close();
    }

}
