using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueConvoInteractable : MonoBehaviour, IInteractable
{
    [System.Serializable]
    private struct LayerListData
    {
        public List<LayerType> layers;
    }

    [SerializeField]
    private string m_objectID;

    [SerializeField]
    private List<LayerListData> layerList;

    
    protected InteractableUI m_interactUI;
    protected DialogueUIold m_dialogueUI;
    protected bool isInteracted;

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
        Debug.Log("Disable prompt" + name);
        if (m_interactUI != null)
            m_interactUI.UpdateOutline(false);

        if (m_dialogueUI != null)
            m_dialogueUI.ClearText();
    }

    public void EnablePrompt()
    {
        Debug.Log("Enable prompt" + name);
        if (m_interactUI != null)
            m_interactUI.UpdateOutline(true);

        if (m_dialogueUI != null)
        {
            m_dialogueUI.CancelInvoke();
            m_dialogueUI.PrintText(". . .");
        }
    }

    //when an interactor activates an Interactable, the interactor sends itself to the interactable.
    public void Interact(Interactor source)
    {

        Debug.Log("DiaConvoInteract");
        //if player is not busy reading anything
        if (!Singleton<DialogueMgrold>.Instance.DialogueActive)
        {
            isInteracted = Singleton<DialogueMgrold>.Instance.ActivateDialogueConvo(m_objectID);
            //change prompt
            source.DisablePrompt();
        }
    }

    public bool Active()
    {
        return !isInteracted;
    }

}
