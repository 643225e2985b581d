using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DialogueSystem
{
	public class DialogueUI : BaseUI
	{
		[SerializeField]
		protected string m_objectID;

		[SerializeField]
		protected string m_name;

		[SerializeField]
		protected DialogueType m_diaType;

		protected List<GameObject> choiceBubbles;

		public string ObjectName { get { return m_name; } }
		public string ObjectID { get { return m_objectID; } set { m_objectID = value; } }
		public DialogueType DialogueType { get { return m_diaType; } set { m_diaType = value; } }

		protected override void Awake()
		{
			uiCanvas = GetComponentInChildren<UIElement>();

			// If the uiCanvas is null, it's the player, return because it's already intialized
			if(uiCanvas == null)
				return;

			uiCanvas.Init(m_name);

			// If the object does not need dialogue, simply show the interactor image
			// This will distinguish what object needs dialogue and doesn't need dialogue
			if(GetComponent<Interactor>() == null)
			{
				// If there's no dialogue name, then the object does not need dialogue
				if(m_name == string.Empty)
				{
					m_diaType = DialogueType.Static;
					promptType = PromptType.circle;
				}
				else
				{
					// It needs dialogue
					m_diaType = DialogueType.Default;
					promptType = PromptType.dialogue;
				}
			}
		}

		protected override void EndDialogueDelegate(object o, System.EventArgs e)
		{
			base.EndDialogueDelegate(o, e);

			uiCanvas.ShowPrompt(promptType);
		}

		public override void Interact(Interactor source)
		{
			base.Interact(source);

			var controller = source.gameObject.GetComponent<DialogueUI>();
			Singleton<DialogueUIMgr>.Instance.AddToList(controller);
			Singleton<DialogueUIMgr>.Instance.AddToList(this);

			// call DialogueMgr to look for this dialogue in the sequence
			Singleton<DialogueUIMgr>.Instance.LoadDialogue(m_objectID);
			Singleton<DialogueUIMgr>.Instance.BeginDialogue(m_diaType);
		}

		public override void DisablePrompt()
		{
			base.DisablePrompt();

			if(Active())
			{
				uiCanvas.HideAll();
				uiCanvas.ShowPrompt(promptType);
			}
		}

		public void WriteLine(string text, bool hasChoices = false)
		{
			if(uiCanvas == null)
				return;

			ClearText();

			uiCanvas.ShowText(text);

            if (hasChoices)
				uiCanvas.ShowNLPrompt(false);
			else
				uiCanvas.ShowNLPrompt(true);
		}

		public void WriteChoice(string text)
		{
			if(uiCanvas == null)
				return;

			uiCanvas.ShowChoice(text);
		}

		public void RemoveText()
		{
			if(uiCanvas == null)
				return;

			// Only remove the text box, maintain the textbubble
			uiCanvas.ShowText(string.Empty, false);
		}

		public void ClearText()
		{
			if(uiCanvas == null)
				return;

			uiCanvas.HideAll();

			if(Active() && GetComponent<Interactor>() == null)
			{
				if(m_name == string.Empty)
					uiCanvas.ShowPrompt(PromptType.circle);
				else
					uiCanvas.ShowPrompt(PromptType.dialogue);
			}
		}
	}
}
