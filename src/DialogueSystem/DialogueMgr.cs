/*
 * Loads one JSON dialogue graph per actor and walks it node by node, keeping flags that set nodes
 * write and branch nodes read. BeginDialogue raises the begin event and parses the actor's file
 * through DialogueNodeConverter into nodeList. It then places the root and the head on the node
 * named by the sequence ID. Each later MoveHead call passes over set and branch nodes, recording
 * flags and raising SetFlagHandler. It stops on the next Text node or on a node with choices, and
 * ends the dialogue when the chain runs out. Init must run first so that flagDictionary exists.
 * BeginDialogue does not reset flags, so they carry over from one dialogue to the next.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DialogueSystem
{
    /* ==============================
             * DIALOGUE EVENTS
             * ==============================*/

    public class DialogueMgr : Singleton<DialogueMgr>
    {

        /// <summary>
        /// The start of the current sequence, or null when no sequence is loaded.
        /// </summary>
        [SerializeField]
        private Node m_currentRootNode;

        public Dictionary<string, object> flagDictionary;

        /// <summary>
        /// The node the reader is on. MoveHead advances it and SetHeadNode jumps it.
        /// </summary>
        [SerializeField]
        private Node m_headNode;

        /// <summary>
        /// All nodes from the last parsed actor file. GetNode searches it in order by id.
        /// </summary>
        [SerializeField]
        private List<Node> nodeList;

        public event EventHandler EndDialogueHandler;
        public event EventHandler BeginDialogueHandler;
        public delegate void FlagHandler(FlagEventArgs e);
        public event FlagHandler SetFlagHandler;

        public void Init()
        {
            flagDictionary = new Dictionary<string, object>();
            m_currentRootNode = null;
            m_headNode = null;
        }

        /* ==============================
         * EVENT HANDLER
         * ==============================*/

        public void DialogueEvent(bool value)
        {
            // true raises the begin event and false the end event. Neither changes the root or
            // head nodes.
            EventArgs args = new EventArgs();
            if (value)
                BeginDialogueHandler(this, args);
            else
                EndDialogueHandler(this, args);
        }

        /* ==============================
         * DIALOGUE FUNCTIONS
         * ==============================*/
        public void BeginDialogue(string actorID, string sequenceID)
        {
            EventArgs args = new EventArgs();
            BeginDialogueHandler(this, args);
            m_currentRootNode = null;
            m_headNode = null;
            // For example, actorID "guard" reads Dialogue/guard.json under the streaming assets
            // folder.
            string path = Application.streamingAssetsPath + "/Dialogue/" + actorID + ".json";
            // Any exception while reading or parsing is caught and logged. Root and head then stay
            // null because they were cleared above.
            try 
            {
                using (StreamReader r = File.OpenText(path))
                {
                    string json = r.ReadToEnd();
                    nodeList = JsonConvert.DeserializeObject<List<Node>>(json, new DialogueNodeConverter());
                }
                // If no node has that name, FirstOrDefault gives null and the head stays null, so
                // the first MoveHead ends the dialogue.
                SetRootNode(nodeList.Where(n => n.name == sequenceID).FirstOrDefault());
            }
            catch 
            {
                Debug.Log(actorID + ".json does not exist.");
            }
        }

        public void EndDialogue()
        {
            // Clears the nodes before raising the event, so handlers see no current node.
            m_currentRootNode = null;
            m_headNode = null;
            EventArgs args = new EventArgs();
            EndDialogueHandler(this, args);
        }

        /* ==============================
         * READ FUNCTIONS
         * ==============================*/
        
        public Node GetRootNode()
        {
            return m_currentRootNode;
        }

        public Node GetCurrentNode()
        {
            return m_headNode;
        }

        public Node GetNode(string id)
        {
            return nodeList.Where(n => n.id == id).FirstOrDefault();
        }

        private void SetRootNode(Node node)
        {
            if (node != null)
            {
                m_currentRootNode = node;
                m_headNode = node;
            }
            else
            {
                m_currentRootNode = null;
            }
        }

        /* ==============================
         * UPDATE FUNCTIONS
         * ==============================*/
 
        public Node MoveHead()
        {  
            // Ends the dialogue when there is no head, or when the head has neither a next id nor
            // choices.
            if (m_headNode == null || (m_headNode.next == null && !m_headNode.hasChoices()) )
            {
                EndDialogue();
                return null;
            }
            // The head does not advance from a node with choices. The same node comes back on
            // every call until something else moves it, such as SetHeadNode.
            if (m_headNode != null && m_headNode.hasChoices())
            {
                return m_headNode;
            }

            // An unknown next id makes GetNode return null, which ends the dialogue below.
            Node nextNode = GetNode(m_headNode.next);
            m_headNode = nextNode;

            if(m_headNode == null)
            {
                EndDialogue();
                return null;
            }

            // Compares exact types, so only a plain Text node is returned for printing.
            if (m_headNode.GetType() == typeof(Text))
            {
                //return current node for printing
                return m_headNode;
            }

            else if (m_headNode.GetType() == typeof(SetString))
            {
                SetString set = m_headNode as SetString;
                AddToDictionary(set.name, set.value);
            }

            else if (m_headNode.GetType() == typeof(SetInt))
            {
                SetInt set = m_headNode as SetInt;
                AddToDictionary(set.name, set.value);
            }

            else if (m_headNode.GetType() == typeof(SetBool))
            {
                SetBool set = m_headNode as SetBool;
                AddToDictionary(set.name, set.value);
            }

            else if (m_headNode.GetType() == typeof(Branch))
            {
                // Writes the chosen case into this branch's own next field, then the recursive
                // call below follows it. For example, with flag mood="happy" and branches
                // {happy:n7, _default:n9}, next becomes n7. The change stays on the node in
                // nodeList until the file is parsed again.
                Branch branch = m_headNode as Branch;
                string nextID = GetNextIDFromBranch(branch);
                SetNextNode(nextID);
            }

            // Set, branch, Choice and plain nodes are passed over by calling again, so a chain of
            // them recurses once per node.
            return MoveHead();

        }

        /// <summary>
        /// Overwrites or adds the flag, then always notifies SetFlagHandler listeners.
        /// </summary>
        public void AddToDictionary(string varName, object obj)
        {
            if (flagDictionary.ContainsKey(varName))
            {
                flagDictionary[varName] = obj;
            }
            else
                flagDictionary.Add(varName, obj);

            FlagEventArgs args = new FlagEventArgs(varName, obj);
            SetFlagHandler(args);
        }

        public void SetNextNode(string nodeID)
        {
            m_headNode.next = nodeID;
        }

        public void SetHeadNode(string nodeID)
        {
            m_headNode = GetNode(nodeID);
        }

        /// <summary>
        /// Uses the flag's ToString as the case key, so an int 3 looks up "3" and a bool true looks
        /// up "True". A missing flag looks up "_default".
        /// </summary>
        private string GetNextIDFromBranch(Branch branch)
        {
            if (flagDictionary.TryGetValue(branch.variable, out object value))
            {
                return branch.getNextId(value.ToString());
            }
            return branch.getNextId("_default");
        }

        /// <summary>
        /// Returns null for a flag that was never set.
        /// </summary>
        public object GetFlagValue(string key)
        {
            if (flagDictionary.TryGetValue(key, out object flagValue))
            {
                return flagValue;
            }
            return null;
        }
        private void SetCurrentToNext(string nextID)
        {
            if (nextID == null && m_headNode == null)
            {
                Debug.Log("END CONVO HERE");
                return;
            }
        }
    }
}
