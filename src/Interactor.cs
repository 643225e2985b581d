/*
 * Collects active interactables whose triggers the character enters, in order of entry, and treats
 * the latest as the current one: it gets the prompt each physics step and is told to Interact on
 * an action key or pad press, unless the game is paused or dialogue UI or a cutscene is up.
 */
using System.Collections.Generic;
using UnityEngine;

public class Interactor : MonoBehaviour
{
    [SerializeField] GameObject m_prompt;
    GameObject interactable;
    IInteractable interactableObject;

    [SerializeField] List<GameObject> Interactables;
    List<IInteractable> ListInteractables;
    KeyCode m_actionKey;
    KeyCode m_actionPad;
    
    void Start()
    {        
        // Codes are read once; later reassignment in InputManager doesn't reach this script.
        m_actionKey = Singleton<InputManager>.Instance.FindKeyCode("Action", InputType.Keyboard);
        m_actionPad = Singleton<InputManager>.Instance.FindKeyCode("Action", InputType.Gamepad);

        m_prompt.SetActive(false);
        ListInteractables = new List<IInteractable>();
        Interactables = new List<GameObject>();
    }

    
    void Update()
    {
        if (PauseGame.Paused)
        {
            return;
        }

        if (Input.GetKeyDown(m_actionKey)|| Input.GetKeyDown(m_actionPad))
        {
            if (!Singleton<DialogueSystem.DialogueUIMgr>.Instance.IsUIActive && !Singleton<DialogueSystem.DialogueUIMgr>.Instance.IsCutsceneActive)
            {
                if (ListInteractables.Count > 0 && ListInteractables[ListInteractables.Count - 1] != null)
                {
                    ListInteractables[ListInteractables.Count - 1].Interact(this);
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(interactableObject != null)
        {
            if(interactableObject != other.gameObject.GetComponent<IInteractable>())
            {
                interactableObject.DisablePrompt();
            }
        }

        // Entries made while dialogue UI is open are dropped and not retried until the object
        // leaves and enters again.
        if(other.gameObject.GetComponent<IInteractable>() == null || Singleton<DialogueSystem.DialogueUIMgr>.Instance.IsUIActive)
        {
            return;
        }

        // Active is checked only here, so an object that turns inactive while overlapping stays
        // listed.
        if(other.gameObject.GetComponent<IInteractable>().Active())
        {
            Interactables.Add(other.gameObject);
            ListInteractables.Add(other.gameObject.GetComponent<IInteractable>());
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Runs per overlapping collider each physics step; clearing all prompts before lighting
        // the last keeps only the latest one shown.
        foreach (IInteractable interactable in ListInteractables)
        {
            interactable.DisablePrompt();
        }

        if (ListInteractables.Count > 0)
        {
            ListInteractables[ListInteractables.Count - 1].EnablePrompt();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        IInteractable interact = other.gameObject.GetComponent<IInteractable>();

        if (interact != null)
        {            
            interact.DisablePrompt();
            // List.Remove drops only the first match, so an object added twice stays listed once
            // after one exit.
            ListInteractables.Remove(interact);
            Interactables.Remove(other.gameObject);
        }

        if (ListInteractables.Count == 0)
        {
            m_prompt.SetActive(false);
        }
    }

    public void DisablePrompt()
    {
        m_prompt.SetActive(false);
    }
}
