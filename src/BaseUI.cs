/*
 * Shows a prompt on a UIElement canvas and swaps it as dialogue starts and ends. OnEnable
 * subscribes to the dialogue manager's begin event, and to its end event only when the object has
 * no Interactor. OnDisable removes those same subscriptions. Dialogue start sets hideAll, and
 * while it is set EnablePrompt keeps every prompt hidden; dialogue end clears it and restores the
 * default prompt. Outside dialogue, EnablePrompt switches to the interactor prompt and
 * DisablePrompt switches back to promptType, but only while no dialogue UI is active.
 */
using UnityEngine;
using DialogueSystem;

public class BaseUI : MonoBehaviour, IInteractable
{
    [SerializeField]
    protected UIElement uiCanvas;

    /// <summary>
    /// Set from dialogue start until dialogue end, so a prompt request during dialogue cannot
    /// reopen a prompt.
    /// </summary>
    protected bool hideAll = false;

    protected PromptType promptType;
    

    protected virtual void OnEnable()
    {
        Singleton<DialogueMgr>.Instance.BeginDialogueHandler += BeginDialogueDelegate;

        //don't listen to End Dialogue if this is an interactor
        if (GetComponent<Interactor>() == null)
            Singleton<DialogueMgr>.Instance.EndDialogueHandler += EndDialogueDelegate;

        // enable prompt only if camera is not animating
        if (Singleton<CameraMgr>.Instance.m_activeCameraType == CameraType.PlayerFollowCamera && !Singleton<DialogueUIMgr>.Instance.IsCutsceneActive)
        {
            // Unity runs Awake before OnEnable, so promptType is already circle here.
            uiCanvas.ShowPrompt(promptType, true);
        }
    }

    protected virtual void OnDisable()
    {
        Singleton<DialogueMgr>.Instance.BeginDialogueHandler -= BeginDialogueDelegate;
        
        // Must use the same test as OnEnable so the removal matches the subscription that was
        // made.
        if (GetComponent<Interactor>() == null)
            Singleton<DialogueMgr>.Instance.EndDialogueHandler -= EndDialogueDelegate;
    }

    protected virtual void Awake()
    {
        promptType = PromptType.circle;

    }

    protected virtual void BeginDialogueDelegate(object o, System.EventArgs e)
    {
        hideAll = true;
        uiCanvas.HideAllPrompts();
    }
    
    protected virtual void EndDialogueDelegate(object o, System.EventArgs e)
    {
        //removes all prompts from canvas
        hideAll = false;
        // Clears the canvas first so that only the default prompt remains.
        uiCanvas.HideAll();
        uiCanvas.ShowPrompt(promptType, true);
    }

    public virtual void Interact(Interactor source)
    {
        if (uiCanvas == null)
            return;

        uiCanvas.HideAll();
    }

    public virtual void EnablePrompt()
    {
        if (uiCanvas == null)
            return;

        if (hideAll)
        {
            uiCanvas.HideAllPrompts();
            return;
        }
        //if prompt is active, change to interactor promp by default
        if (Active())
        {
            uiCanvas.HideAll();
            uiCanvas.ShowPrompt(PromptType.interactor, true);
        }
    }

    public virtual void DisablePrompt()
    {
        if (uiCanvas == null)
            return;

        if (Active())
        {
            uiCanvas.HideAll();
            uiCanvas.ShowPrompt(promptType, true);
        }
            
    }

    public virtual bool Active()
    {

        return (!Singleton<DialogueUIMgr>.Instance.IsUIActive);
    }

}
