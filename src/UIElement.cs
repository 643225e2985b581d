/*
 * Drives one character's dialogue canvas: text bubble, name box, next-line marker, prompt icons
 * and choice bubbles. Init must run first, because it needs a CanvasGroup on this object and ends
 * by hiding everything. ShowPrompt records the prompt type it was last given, which Prompt
 * exposes. ShowChoice fills choice bubbles one at a time. ClearChoices empties them all again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIElement : MonoBehaviour
{
	[SerializeField]
	private GameObject TextBubble = null;

	[SerializeField]
	private GameObject TextBox = null;

	[SerializeField]
	private GameObject NextLinePrompt = null;

	[SerializeField]
	private GameObject InteractorImage = null;

	[SerializeField]
	private GameObject NameTextbox = null;

	[SerializeField]
	private GameObject InteractableImage = null;

	[SerializeField]
	private GameObject DialogueImage = null;

	private CanvasGroup m_canvasGroup;
	private PromptType m_currentPrompt;

	[SerializeField]
	private List<GameObject> choiceBubbles = null;
	[SerializeField]
	private List<GameObject> blankBubbles = null;

	public PromptType Prompt {get {return m_currentPrompt; } }

	public void Init(string name = null)
	{
		m_canvasGroup = GetComponent<CanvasGroup>();
		m_canvasGroup.alpha = 1.0f;

		NameTextbox.GetComponentInChildren<Text>().text = name;

		// Starts with no bubble, prompt or choice visible.
		HideAll();
	}

	/// <summary>
	/// Also clears all choice text. TextBox text is kept, but it is hidden with its bubble.
	/// </summary>
	public void HideAll()
	{
		TextBubble.SetActive(false);
		InteractorImage.SetActive(false);
		InteractableImage.SetActive(false);
		DialogueImage.SetActive(false);
		ClearChoices();
	}

	/// <summary>
	/// Hides the three prompt icons only, so any text and choices stay on screen.
	/// </summary>
	public void HideAllPrompts()
	{
		InteractorImage.SetActive(false);
		InteractableImage.SetActive(false);
		DialogueImage.SetActive(false);
	}

	// Show if the character can talk to another character. Ex. Galena can talk to Sadie when she's in Rin's character
	public void ShowPrompt(PromptType type, bool enable = true)
	{
		// The type is stored before the switch, so even an unhandled type becomes the current
		// prompt.
		m_currentPrompt = type;
		switch(type)
		{
			case PromptType.interactor:
				InteractorImage.SetActive(enable);
				break;
			case PromptType.circle:
				InteractableImage.SetActive(enable);
				break;
			case PromptType.dialogue:
				DialogueImage.SetActive(enable);
				break;
			default:
				Debug.Log("No action available. Please pay $200 to access this mode.");
				Debug.Log(type.ToString() + " " + transform.root.name);
				break;
		}
	}

	public void ShowNLPrompt(bool value)
	{
		NextLinePrompt.SetActive(value);
	}

	/// <summary>
	/// Passing enable false hides the bubble while still overwriting the text.
	/// </summary>
	public void ShowText(string text, bool enable = true)
	{
		TextBubble.SetActive(enable);
		TextBox.GetComponent<Text>().text = text;
	}

	/// <summary>
	/// Each call fills the first inactive choice bubble, so successive calls fill the bubbles in
	/// list order. If all are active, the text is dropped.
	/// </summary>
	public void ShowChoice(string text, bool enable = true)
	{
		foreach(GameObject extraBub in blankBubbles)
		{
			extraBub.SetActive(true);
		}
		
		foreach(GameObject bubble in choiceBubbles)
		{
			if(!bubble.activeSelf)
			{
				bubble.GetComponentInChildren<Text>().text = text;
				bubble.SetActive(true);
				return;
			}
		}
	}

	public void ClearChoices()
	{
		foreach(var c in choiceBubbles)
		{
			c.GetComponentInChildren<Text>().text = string.Empty;
			c.SetActive(false);
		}

		foreach(GameObject bubble in blankBubbles)
		{
			bubble.SetActive(false);
		}
	}

	public void ChangeInteractorSprite()
	{
		var sprites = Resources.LoadAll<Sprite>("UI");

		// Needs at least two sprites loaded from Resources/UI, or the index is out of range.
		InteractableImage.GetComponent<Image>().sprite = sprites[1];
	}
}
