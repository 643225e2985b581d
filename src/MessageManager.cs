/*
 * Keeps a phone inbox grouped by sender and shows one sender's thread at a time. MessageReceive
 * appends to the sender's thread or adds a new sender, selects that sender and redraws. It also
 * raises a notification when the phone is closed. While the message screen is open, the shoulder
 * buttons step between senders, the bumper icons show which directions remain, and the vertical
 * axis scrolls long threads. It reads flags from a CellphoneManager on the same object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class Messenger
{
    public string Sender;
    public List<string> Messages = new List<string>();
}

public class MessageManager : MonoBehaviour
{
    //Initialized via Unity Inspector
    public Text SenderText, MessageText;
    public GameObject Notification;

    [SerializeField]
    private List<GameObject> Bumpers = null;

    // Showcase via Unity Inspector
    [SerializeField]
    private List<Messenger> MessengerList = null;

    int senderIndex;
    [SerializeField]
    int sendercount;
    [SerializeField]
    int messagecount;

    [SerializeField]
    float scrollSpeed;

    RectTransform messageRectTrans;

    // Use this for initialization
    void Start()
    {
        sendercount = 0;
        messageRectTrans = MessageText.GetComponent<RectTransform>();
    }

    public void MessageReceive(string sender, string message)
    {
        if (!GetComponent<CellphoneManager>().ShowCellphone) {
            Notification.SetActive(true);
            Singleton<Notification>.Instance.DisplayNotif("New message");
        }

        Messenger m = new Messenger();
        m.Sender = sender;
        // Defaults to the index a new sender will take once appended; the loop replaces it with an
        // existing sender's index.
        sendercount = MessengerList.Count;

        bool breakOut = false;
        for (int i = 0; i < MessengerList.Count; i++)
        {
            if (MessengerList[i].Sender == sender)
                sendercount = i;

            if (m.Sender == MessengerList[i].Sender)
            {
                senderIndex = i;
                breakOut = true;
                break;
            }
        }

        if (breakOut)
        {
            MessengerList[senderIndex].Messages.Add(message);
        }
        else if(!breakOut)
        {
            m.Messages.Add(message);
            MessengerList.Add(m);
        }
        changeText();
    }

    // Update is called once per frame
    void Update()
    {

        if (gameObject.GetComponent<CellphoneManager>().showMessageScreen && MessengerList.Count != 0)
        {
            BumperCheck();

            if (Input.GetKeyDown(KeyCode.Joystick1Button5))
            {
                // Joystick button 5 moves to the next sender and button 4 to the previous one,
                // clamped to the list. The text is redrawn either way.
                if (sendercount < (MessengerList.Count-1))
                    sendercount += 1;
                changeText();
            }
            else if (Input.GetKeyDown(KeyCode.Joystick1Button4))
            {
                if(sendercount > 0)
                    sendercount -= 1;
                changeText();
            }

            // Scrolling applies only once the message text is taller than 140 units.
            if (messageRectTrans.sizeDelta.y > 140)
            {
                Debug.Log(Input.GetAxis("Vertical") * scrollSpeed);
                messageRectTrans.anchoredPosition += new Vector2(0, Input.GetAxis("Vertical") * scrollSpeed);
            }
        }

    }

    void BumperCheck()
    {
        // Needs at least two bumper entries and acts only with more than one sender. With three
        // senders, index 0 shows only Bumpers[0], index 1 shows both and index 2 shows only
        // Bumpers[1].
        if (Bumpers != null && MessengerList.Count > 1)
        {
            if (sendercount > 0 && sendercount < MessengerList.Count - 1)
            {
                Bumpers[0].SetActive(true);
                Bumpers[1].SetActive(true);
            }
            else if (sendercount == 0)
            {
                Bumpers[0].SetActive(true);
                Bumpers[1].SetActive(false);
            }
            else if (sendercount == (MessengerList.Count - 1))
            {
                Bumpers[0].SetActive(false);
                Bumpers[1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each message gets a '&gt;' prefix, and messages are separated by a blank line, so 'hi' and
    /// 'ok' give '&gt;hi', a blank line, then '&gt;ok'. The selected sender must have at least one
    /// message.
    /// </summary>
    void changeText()
    {
        string totalString = string.Empty;
        SenderText.text = MessengerList[sendercount].Sender;

        if (MessengerList[sendercount].Messages.Count > 1)
        {
            for (int i = 0; i < MessengerList[sendercount].Messages.Count; i++)
            {
                if (i > 0)
                {
                    totalString += ("\n\n>" + MessengerList[sendercount].Messages[i]);
                    MessageText.text = totalString;
                }
                else
                    totalString += (">" + MessengerList[sendercount].Messages[i]);
            }
        }
        else MessageText.text = ">" + MessengerList[sendercount].Messages[0];
    }
}
