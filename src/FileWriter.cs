using System.IO;
using UnityEngine;

public class FileWriter : Singleton<FileWriter>
{
    private string readPath;
    public void Init()
    {
        readPath = Application.dataPath + "/Dialogue/";
    }

    public void ClearTextFile(string path)
    {
        File.WriteAllText(readPath + path, string.Empty);
    }
    public void WriteLine(string text, string path)
    {
        StreamWriter writer = new StreamWriter(readPath + path, true);
        writer.WriteLine(text);
        writer.Close();
    }

}
