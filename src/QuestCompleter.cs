/*
 * Sets the Quest dialogue flag to 1 when the player's character enters, then deactivates this
 * trigger once that character leaves.
 */
using UnityEngine;

public class QuestCompleter : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Quest", 1);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            this.gameObject.SetActive(false);
        }
    }
}
