/*
 * Keeps m_isInRange true while a collider is inside its 2D trigger, exposes that through Active(),
 * and plays a door-knock sound when interacted with.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractorTEST : MonoBehaviour, IInteractable
{
    protected UIElement uiCanvas;
    public bool m_isInRange;
    
    private void Awake() {
        uiCanvas = GetComponentInChildren<UIElement>();
        if(uiCanvas == null) {
            return;
        }
    }
    
    public void Interact(Interactor source)
    {
        Singleton<AudioMgr2>.Instance.playSFX("DoorKnock");
    }

    public void EnablePrompt() 
    {
        if(Active()) {
        }
    }

    public void DisablePrompt() 
    {
        if(Active()) {
        }
    }

    public bool Active() 
    {
        return m_isInRange;
    }

    /// <summary>
    /// Any collider sets the flag, not only the player's. A single exit clears it even if another
    /// collider is still inside.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        m_isInRange = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        m_isInRange = false;
    }
}
