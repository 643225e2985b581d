using UnityEngine;
using UnityEngine.UI;

public class DialogueInteractable : Dialogue, IInteractable
{
    protected InteractableUI m_interactUI;

    // Start is called before the first frame update
    protected void Start()
    {
        //Text Output
        m_dialogueUI = GetComponent<DialogueUIold>();

        //Interact ui
        m_interactUI = GetComponent<InteractableUI>();
    }

    public void DisablePrompt()
    {
        if (m_interactUI != null)
            m_interactUI.UpdateOutline(false);

        if (m_dialogueUI != null)
            m_dialogueUI.ClearText();
    }

    public void EnablePrompt()
    {
        if (m_interactUI != null)
            m_interactUI.UpdateOutline(true);

        if (m_dialogueUI != null)
        {
            m_dialogueUI.CancelInvoke();
            m_dialogueUI.PrintText(". . .");
        }
    }

    //when an interactor activates an Interactable, the interactor sends itself to the interactable.

    public virtual void Interact(Interactor source)
    {
        if (m_dialogueUI != null)
            m_dialogueUI.PrintText(GetCurrentLine());
    }

    public bool Active()
    {
        return (m_lines.Count > 0);
    }
}
