using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DialogueSystem
{
    /* Node Object Struct
     * Object that contains contextual data from json file.
     */
    [Serializable]
    public class Node
    {
        //serves as an easy-to-read guide for writer
        public string name;

        //used for indexin node
        public string id;

        //locks options to set choices at start
        public List<string> choices = new List<string>();

        //proceeds to next node 
        public string next;

        public Node() { }

        public virtual bool hasChoices()
        {
            return choices.Count > 0 ? true : false;
        }

        //clears choices after choice has been made
        public void ClearChoices()
        {
            choices = new List<string>();
        }
    }

    [Serializable]
    public class Text : Node
    {
        //text to be printed to UI
        public string value;

        public ChatBubbleType bubbleType;

        //animation on profile pic
        public AnimationType animationIndex;
    }

    public class Choice : Node
    {

        //choice text is the text that is be displayed during choice loop
        public string choiceText;

        public override bool hasChoices()
        {
            return false;
        }
    }

    [Serializable]
    public class Branch : Node
    {
        //holds the value of the variable being checked
        public string variable;
        //holds all cases
        [SerializeField]
        public Dictionary<string, string> branches;

        public override bool hasChoices()
        {
            return false;
        }

        public string getNextId(string value)
        {
            string nextNodeID = null;
            if (!branches.TryGetValue(value, out nextNodeID))
            {
                branches.TryGetValue("_default", out nextNodeID);
            }
            return nextNodeID;
        }
    }

    public class SetString : Node
    {
        public string value;

        public override bool hasChoices()
        {
            return false;
        }
    }

    public class SetInt : Node
    {
        public int value;

        public override bool hasChoices()
        {
            return false;
        }
    }

    public class SetBool : Node
    {
        public bool value;

        public override bool hasChoices()
        {
            return false;
        }
    }

    public class DialogueNodeConverter : JsonCreationConverter<Node>
    {
        protected override Node Create(Type objectType, JObject jObject)
        {
            if (FieldExists("animationIndex", jObject))
            {
                return new Text();
            }
            else if (FieldExists("setstring", jObject))
            {
                return new SetString();
            }
            else if (FieldExists("setint", jObject))
            {
                return new SetInt();
            }
            else if (FieldExists("setbool", jObject))
            {
                return new SetBool();
            }
            else if (FieldExists("branches", jObject))
            {
                return new Branch();
            }
            else if (FieldExists("choiceText", jObject))
            {
                return new Choice();
            }
            else
                return new Node();
        }

        private bool FieldExists(string fieldName, JObject jObject)
        {
            return jObject[fieldName] != null;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
        }
    }
}
