/*
 * When a 2D collider whose object or any parent has an Interactor enters the trigger, starts the
 * conversation m_objectID, unless one is already running.
 */
using UnityEngine;

public class DialogueConvoTrigger : MonoBehaviour
{

    [SerializeField]
    private string m_objectID;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!Singleton<DialogueMgrold>.Instance.DialogueActive
            && other.gameObject.GetComponentInParent<Interactor>() != null)
        {
            Singleton<DialogueMgrold>.Instance.ActivateDialogueConvo(m_objectID);
        }
    }
}
