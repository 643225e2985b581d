using UnityEngine;
using DialogueSystem;
using UnityEngine.SceneManagement;

namespace DialogueSystem
{
    public class DialogueTrigger : MonoBehaviour
    {
        [SerializeField]
        DialogueUI targetObject;
        UIElement uiCanvas;

        private void Start()
        {
            uiCanvas = GetComponentInChildren<UIElement>();
            if(uiCanvas != null)
            {
                uiCanvas.Init(null);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            Interactor interactor = other.gameObject.GetComponent<Interactor>();

            //safety precaution to insure that dialogue trigger gets caught onto an Interactor
            if (interactor == null || targetObject == null)
                return;

            //set dialogue type to static
            targetObject.DialogueType = DialogueType.Static;

            //initiate Interact()
            targetObject.Interact(interactor);

            //cease to exist
            gameObject.SetActive(false);
        }

    }
}
