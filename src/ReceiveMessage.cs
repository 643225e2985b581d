/*
 * One-shot trigger: when the player enters, it delivers its sender and message to the phone's
 * MessageManager, then deactivates itself.
 */
using UnityEngine;

public class ReceiveMessage : MonoBehaviour {

    public string Sender, Message;
    GameObject cellphone;
    string questName;

    void OnEnable()
    {
        // Passing true lets the search find the phone even on an inactive object.
        cellphone = FindObjectOfType<CellphoneManager>(true).gameObject;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (cellphone != null) {
                cellphone.GetComponent<MessageManager>().MessageReceive(Sender, Message);

                if(questName != null)
                {
                    cellphone.GetComponent<ToDoListManager>().EndQuest(questName);
                }
            }
            
            gameObject.SetActive(false);
        }
    }

}
