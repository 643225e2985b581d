/*
 * When a Player-tagged collider enters the trigger, adds the named quest to the to-do list on the
 * referenced phone object.
 */
using UnityEngine;

public class QuestTrigger : MonoBehaviour {

    [SerializeField]
    string questName;
    [SerializeField]
    GameObject cellphoneManager;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            cellphoneManager.GetComponent<ToDoListManager>().StartQuest(questName);
        }
    }
}
