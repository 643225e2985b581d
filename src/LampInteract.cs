/*
 * Makes the lamp an interactable that starts the nightmare once: the first interaction flags the
 * player's DarknessMeter and the blob spawner, disables the lamp's collider, plays the lantern
 * animation and switches to the empty-lamp sprite half a second later.
 */
using UnityEngine;

public class LampInteract : MonoBehaviour, IInteractable
{
    InteractableUI ui;
    public GameObject blobSpawner;
    AnimationMgr animMgr;

    public Sprite NoLamp;

    bool isStartNightmare;
    
    // Start is called before the first frame update
    void Start()
    {
        animMgr = FindObjectOfType<AnimationMgr>();
        isStartNightmare = false;
        ui = GetComponent<InteractableUI>();
    }

    public void DisablePrompt()
    {
        ui.UpdateOutline(false);
    }

    public void EnablePrompt()
    {
        // No outline is shown once the nightmare has started.
        if(!isStartNightmare)
            ui.UpdateOutline(true);
    }

    public void Interact(Interactor source)
    {
        CancelInvoke();
        if (isStartNightmare == false)
        {
            source.GetComponent<DarknessMeter>().isStartNightmare = true;
            blobSpawner.GetComponent<SpawnBlob>().isStartNightmare = true;
            GetComponent<BoxCollider2D>().enabled = false;
            animMgr.PlayAnimLantern();
            Invoke("DisappearLamp", 0.5f);
            isStartNightmare = true;
        }
        
    }
    void DisappearLamp()
    {
        GetComponent<SpriteRenderer>().sprite = NoLamp;
    }

    public bool Active()
    {
        return true;
    }
}
