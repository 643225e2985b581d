using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileReader : Singleton<FileReader>
{
    private string readPath;  
    public void Init()
    {
        readPath = Application.dataPath + "/Dialogue/";
    }

    //ID is the actor name/speaker name
    public List<string> GetLines(string ID, string path)
    {
        StreamReader reader = new StreamReader(readPath + path);
        List<string> list = new List<string>();
        bool lastLineIsID = false;

        while (!reader.EndOfStream)
        {
            //read text from txt file
            string record = reader.ReadLine();
           
            //if text content contains '>>', append to current text 
            if (record.Contains(">>") && lastLineIsID)
            {
                //remove >> at the beginning of the text
                record = record.Replace(">> ", string.Empty);
                //append to current dialogue line
                list[list.Count - 1] += System.Environment.NewLine + record;
                continue;
            }

            //ignore lines that do not contain keyID
            if(record.Contains(ID + ":"))
            {
                //remove keyID at the beginning of the text
                record = record.Replace(ID + ": ", string.Empty);
                //add new line 
                list.Add(record);
                lastLineIsID = true;
            }
            else if (!record.Contains(">>"))
                lastLineIsID = false;
        }
        reader.Close();
        
        //return string containing all lines
        return list;
    }
    
    //Read the lines under a certain block
    public List<string> GetLines(string ID, string blockID, string path)
    {
        List<string> list = new List<string>();
        using (StreamReader reader = new StreamReader(readPath + path))
        {


            bool startRecord = false;
            bool lastLineIsID = false;
            while (!reader.EndOfStream) 
            {
                string record = reader.ReadLine();
                
                if (record.Contains(blockID))
                {
                    startRecord = true;
                    continue;
                }
                else if(record.Contains("#endblock#") && startRecord)
                {
                    startRecord = false;
                    break;
                }
                else if(!startRecord)
                {
                    continue;
                }

                if (record.Contains(ID+":") )
                {
                    record = record.Replace(ID+": ", string.Empty);
                    list.Add(record);
                    lastLineIsID = true;
                }
                else if (!record.Contains(">>"))
                    lastLineIsID = false;

                //if text content contains '>>', append to current text 
                if (record.Contains(">>") && lastLineIsID)
                {
                    //remove >> at the beginning of the text
                    record = record.Replace(">> ", string.Empty);
                    //append to current dialogue line
                    list[list.Count - 1] += System.Environment.NewLine + record;
                }
            }

            reader.Dispose();
            reader.Close();
        }

        //return string containing all lines
        return list;
        
    }

    //Get block struct 
    public List<string> GetBlock(string blockID, string ID, string path)
    {
        StreamReader reader = new StreamReader(readPath + path);

        List<string> list = new List<string>();
        bool startRecord = false;
        string delimeter = blockID;
        while (!reader.EndOfStream)
        {
            //read text from txt file
            string record = reader.ReadLine();

            if (delimeter == blockID && record.Contains(delimeter) == true)
            {
                delimeter = ID;
                continue;
            }

            else if (delimeter == ID && !startRecord && record.Contains(delimeter) == true)
            {
                startRecord = true;
                continue;
            }                             
            else if (record.Contains(ID+"end"))
            {
                startRecord = false;
                break;
            }
            else if (record.Contains("#endblock#") && startRecord == true)
            {
                startRecord = false;
                break;
            }
            else if (startRecord == false)
            {
                continue;
            }
             

            //if text content contains '>>', append to current text 
            if (record.Contains(">>") && list[list.Count - 1].Contains(ID) )
            {
                //remove >> at the beginning of the text
                record = record.Replace(">> ", string.Empty);
                //append to current dialogue line
                list[list.Count - 1] += System.Environment.NewLine + record;
            }

            //ignore empty lines
            else if(record != string.Empty)
            {
                //add new line 
                list.Add(record);
            }
        }
        reader.Close();

        //return string containing all lines
        return list;
    }


    //returns our master struct for storing all of our bloack of strings
    public List<StringGroup> GetBlock(string delimiter, string path)
    {
        StreamReader reader = new StreamReader(readPath + path);
        List<string> list = new List<string>();
        List<StringGroup> masterList = new List<StringGroup>();
        while (!reader.EndOfStream)
        {
            string record = reader.ReadLine();
            if (record.Contains(delimiter))
            {
                //remove delimiter
                record = record.Replace(delimiter, string.Empty);
                //store list of strins under struct(list)
                
                masterList.Add(new StringGroup(list));
                list.Clear();
            }
            else
            {
                list.Add(record);
            }
        }
        reader.Close();

        //return all blocks of strings
        return masterList;
    }

    public bool BlockIDExists(string blockID, string path)
    {
        StreamReader reader = new StreamReader(readPath + path);

        string text = reader.ReadToEnd();
        reader.Close();
        if (text.Contains(blockID))
        {
            Debug.Log("found");
            return true;
        }

        Debug.Log("not found");
        return false;
    }

}
