/*
 * Makes an interactable that plays the player's "Reach" animation when used and, two seconds
 * later, switches on three scene objects that start hidden. It shows or hides the outline
 * highlight as the prompt is enabled or disabled.
 */
using UnityEngine;

[RequireComponent(typeof(InteractableUI))]
public class BookCutscene : MonoBehaviour, IInteractable
{

	#region methods
    InteractableUI ui;
    AnimationMgr animMgr;
    public GameObject StringObj, StringActivator, Convo;

	#region monobehaviour
	void Start () 
	{
        ui = GetComponent<InteractableUI>();
        animMgr = FindObjectOfType<AnimationMgr>();
        StringObj.SetActive(false);
        StringActivator.SetActive(false);
        Convo.SetActive(false);
    }
	#endregion

	#region interactor interface

	public void DisablePrompt()
	{

        ui.UpdateOutline(false);

    }

	public void EnablePrompt()
	{

        ui.UpdateOutline(true);

    }

    public void Interact(Interactor source)
	{
        // Cancelling first means a repeat interaction within the two-second window restarts the
        // delay instead of queueing extra activations.
        CancelInvoke();
        animMgr.gameObject.GetComponent<Animator>().SetTrigger("Reach");
        Invoke("ActivateThing", 2);
	}

    public void ActivateThing()
    {
        Convo.SetActive(true);
        StringObj.SetActive(true);
        StringActivator.SetActive(true);
    }

    public bool Active()
    {return true;}
	#endregion
	#endregion
}
