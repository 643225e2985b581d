using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DialogueSystem
{
    /// <summary>
    /// This is a singleton script that handles checks all the DialogueUI in the scene
    /// This handles checks what dialogue should be printed on the screen
    /// </summary>
    public class DialogueUIMgr : Singleton<DialogueUIMgr>
	{
		private const float PRINT_LINE_TIMER = 2.0f;

		private bool m_isUIActive;
		private bool m_isWaiting;
		private bool m_isCutsceneActive;

		private List<string> choices;
		private Dictionary<string, DialogueUI> uiDictioanary;

        private CanvasGroup m_cutsceneUI;

		private KeyCode m_nextLineKey;
		private KeyCode m_choiceOneKey;
		private KeyCode m_choiceTwoKey;
		private KeyCode m_choiceThreeKey;

		private KeyCode m_nextLinePad;
		private KeyCode m_choiceOnePad;
		private KeyCode m_choiceTwoPad;
		private KeyCode m_choiceThreePad;

		public event CutsceneHandler CutsceneEventHandler;
		public delegate void CutsceneHandler(CutsceneArgs e);

		/// <summary>
		/// Add event handler
		/// </summary>
		void OnEnable()
		{
			Singleton<DialogueMgr>.Instance.EndDialogueHandler += EndDialogueDelegate;
		}

		public void Init()
		{
			m_nextLineKey = Singleton<InputManager>.Instance.FindKeyCode("NextLine", InputType.Keyboard);
			m_choiceOneKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceOne", InputType.Keyboard);
			m_choiceTwoKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceTwo", InputType.Keyboard);
			m_choiceThreeKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceThree", InputType.Keyboard);

			
			m_nextLinePad = Singleton<InputManager>.Instance.FindKeyCode("NextLine", InputType.Gamepad);
			m_choiceOnePad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceOne", InputType.Gamepad);
			m_choiceTwoPad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceTwo", InputType.Gamepad);
			m_choiceThreePad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceThree", InputType.Gamepad);
			
			CancelInvoke();
			m_isUIActive = false;
			m_isCutsceneActive = false;

			uiDictioanary = new Dictionary<string, DialogueUI>();
			choices = new List<string>();

			ClearDialogues();
		}

		/// <summary>
		/// Getter for whether the UI for dialogue is active or not
		/// </summary>
		public bool IsUIActive { get { return m_isUIActive; } }
		public bool IsCutsceneActive { get { return m_isCutsceneActive; } }

		private void EndDialogueDelegate(System.Object o, EventArgs e)
		{
			CancelInvoke("Init");
			Invoke("Init", 0.1f);

			m_isUIActive = true;
			PauseGame.Paused = false;
		}

		private void Update()
		{
			if(m_isUIActive)
			{
				// progress dialogue
				if(Input.GetKeyDown(m_nextLineKey) || Input.GetKeyDown(m_nextLinePad))
				{
					if(!m_isWaiting)
						PrintLine();
				}
			}

			if(m_isWaiting)
			{
				int index = -1;
				// progress dialogue
				if(Input.GetKeyDown(m_choiceOneKey) || Input.GetKeyDown(m_choiceOnePad))
				{
					index = 0;
				}
				else if(Input.GetKeyDown(m_choiceTwoKey) || Input.GetKeyDown(m_choiceTwoPad))
				{
					index = 1;
				}
				else if(Input.GetKeyDown(m_choiceThreeKey) || Input.GetKeyDown(m_choiceThreePad))
				{
					index = 2;
				}

				// if a choice has been selected
				if(index >= 0 && index < choices.Count)
				{
					// advance the node based on the choice
					Singleton<DialogueMgr>.Instance.SetNextNode(choices[index]);

					// clear the text
					var node = Singleton<DialogueMgr>.Instance.GetCurrentNode();
					node.ClearChoices();
					choices = new List<string>();

					uiDictioanary[uiDictioanary.Keys.ElementAt(0)].ClearText();

					index = -1;

					// stop PrintChoices from being printed
					CancelInvoke();

					// move to next line
					PrintLine();

					m_isWaiting = false;
				}
			}
		}

		private void PrintLine()
		{
			// remove previous line
			var previousNode = Singleton<DialogueMgr>.Instance.GetCurrentNode();
			DialogueUI value; // for out
			if(previousNode != null && uiDictioanary.TryGetValue(previousNode.name, out value))
				value.ClearText();

			// print line
			Singleton<DialogueMgr>.Instance.MoveHead();
			var node = Singleton<DialogueMgr>.Instance.GetCurrentNode();

			if(node == null)
				return;

			var text = (Text)node;

            bool hasChoices;
			if(text.hasChoices())
			{
                hasChoices = true;
				Invoke("PrintChoices", PRINT_LINE_TIMER / 2.0f);
			}
            else
            {
                hasChoices = false;
            }

			if(uiDictioanary.TryGetValue(node.name, out value))
			{
				if(uiDictioanary[text.name].gameObject.activeSelf)
					uiDictioanary[text.name].WriteLine(text.value, hasChoices);
			}
			else
			{
				PrintLine();
				return;
			}
		}

		private void PrintChoices()
		{
			// print choices
			var node = Singleton<DialogueMgr>.Instance.GetCurrentNode();
			string key = uiDictioanary.ElementAt(0).Key; // get whatever interactor was the trigger
			uiDictioanary[key].RemoveText();

			// allow input
			m_isWaiting = true;

			if(choices.Count > 0)
				return;

			// add nodes to the list based on the node that it goes to
			foreach(string choiceID in node.choices)
			{
				var choiceNode = ((Choice)Singleton<DialogueMgr>.Instance.GetNode(choiceID));
				choices.Add(choiceID);
				uiDictioanary[key].WriteChoice(choiceNode.choiceText);
			}
		}

		/// <summary>
		/// When interacted, these gameobjects will be put into a list which starts the dialogue
		/// </summary>
		/// <param name="name">Name.</param>
		public void LoadDialogue(string name)
		{
			string seqID = Singleton<FrameMgr>.Instance.m_activeSequence.sequenceID;

			// Added this because whenever I test the frames in the baseframe, sequence ID doesn't have anything that's why
            // in the DialogueMgr, we do not have the name of the file we're going to print.
            // I have set it to Day1.
			if(seqID == null) { seqID = "Day1"; }

			Singleton<DialogueMgr>.Instance.BeginDialogue(name, seqID);
		}

		/// <summary>
		/// UIManager recieves a dialogue event from the dialogue manager
		/// </summary>
		public void BeginDialogue(DialogueType dialogueType = DialogueType.Default)
		{			
			PauseGame.Paused = true;

			// If the root node doesn't exist (bad dialogue)
			if(Singleton<DialogueMgr>.Instance.GetCurrentNode() == null)
			{
				Singleton<DialogueMgr>.Instance.EndDialogue();
				return;
			}

			// Clear all dialogues in the buffer
			ClearDialogues();

			// find all interactable dialogues in the scene
			var dialogueUIs = FindObjectsOfType(typeof(DialogueUI)) as DialogueUI[];

			// find the gameObject of the currently playing character
			DialogueUI controlChar = Singleton<GameManager>.Instance.currentControlledChar.GetComponent<DialogueUI>();

			// add them to a list
			AddToList(controlChar);
			foreach(var dialogueUI in dialogueUIs)
				AddToList(dialogueUI);

			// Initialize the start of the dialogue
			if(!m_isUIActive)
			{
				m_isUIActive = true;
				m_isWaiting = false;

				PrintLine();
			}
			else // if it's not, that means we're going to a new dialogue
			{
				var currentNode = Singleton<DialogueMgr>.Instance.GetCurrentNode();
				if(currentNode == null)
				{
					uiDictioanary.Clear();
					ClearDialogues();
					return;
				}
			}
		}

		/// <summary>
		/// Adds the dialogue obj to the UI system.
		/// </summary>
		/// <param name="obj">Object.</param>
		public void AddToList(DialogueUI obj)
		{
			// if the object is not in the list yet
			if(obj != null && !uiDictioanary.ContainsKey(obj.ObjectID)) 
			{
				uiDictioanary.Add(obj.ObjectID, obj);
			}
		}

		/// <summary>
		/// Clears the dictionary containing all objects with a higher controller overlay
		/// Mainly used for switching between a higher control to a lower control or viceversa
		/// </summary>
		private void ClearDialogues()
		{
			if(uiDictioanary.Count == 0)
				return;


			foreach(string k in uiDictioanary.Keys)
				uiDictioanary[k].ClearText();

			uiDictioanary.Clear();
			uiDictioanary = new Dictionary<string, DialogueUI>();
		}

		private void ShowPrompts()
		{
			if(uiDictioanary.Count == 0)
				return;

			// show interactor
			foreach(var k in uiDictioanary.Keys)
				uiDictioanary[k].ClearText();
		}

		/// <summary>
		/// Called when a EnableCutscene event has been released
		/// </summary>
		/// <param name="value">If we disable or enable a Cutscene UI</param>
		public void EnableCutsceneUI(bool value)
		{
			CutsceneArgs args = new CutsceneArgs(value);
			CutsceneEventHandler(args);

			ClearDialogues();

			PauseGame.Paused = value;
            //this will pause the game if in cutscene mode so that people can't move
            //should only happen MOST of the time, have exceptions

			if(value)
			{
				m_isCutsceneActive = true;
				Singleton<DialogueMgr>.Instance.DialogueEvent(true);
			}
			else
			{
				m_isCutsceneActive = false;
				Singleton<DialogueMgr>.Instance.DialogueEvent(false);
			}				
		}
	}
}
