using System.IO;
using UnityEngine;

//not yet fully implemented 
public class FileWriter : Singleton<FileReader>
{
    private string readPath;
    public void Init()
    {
        readPath = Application.dataPath + "/Dialogue/";
    }

    public void ClearTextFile(string path)
    {
    }
    public void WriteLine(string text, string path)
    {
        StreamWriter writer = new StreamWriter(readPath + path);
    }

}
