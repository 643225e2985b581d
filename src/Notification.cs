/*
 * Queues notice texts and shows them one at a time in a panel that slides in from the right, then
 * slides the panel out once the queue is empty. Flags named notif raised by the dialogue system
 * are added to the queue. PrintNotifs handles one message per run and restarts itself until none
 * are left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Notification : Singleton<Notification>
{
    [SerializeField]
    private Text m_textBox = default;

    // added background panel just to make UI cleaner
    [SerializeField]
    private Image bgImage = default;
    //target position of the background panel
    private Vector3 targetPos;
    //start position of the background panel
    private Vector3 startPos;

    [SerializeField]
    private float m_displayTime = default;

    [SerializeField]
    private List<string> notifMessages = default;

    private List<string> delMessages = default;
    private List<string> tempList = default;
    bool isCoroutineRunning = false;

    private bool isSubscribed = default;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        notifMessages = new List<string>();
        delMessages = new List<string>();
        m_textBox.text = string.Empty;
        isCoroutineRunning = false;

        if(isSubscribed) //If There's a problem with this script, check this first, this was added for when we transition between our current states of the game (corn fields and cabin)
        {
            return;
        }
        DialogueSystem.DialogueMgr.Instance.SetFlagHandler += OnSetFlag;
        isSubscribed = true;
    }

    void InitSizes()
    {
        targetPos = bgImage.rectTransform.anchoredPosition;
        targetPos.x = -10;
        // Each notice starts the panel at an x equal to its own width and moves it to -10.
        startPos = new Vector3(bgImage.rectTransform.rect.width, targetPos.y, targetPos.z);
        bgImage.rectTransform.anchoredPosition = startPos;
    }

    public void DisplayNotif(string text)
    {
        notifMessages.Add(text);

        // Only one PrintNotifs runs at a time; messages added meanwhile wait in the list.
        if (!isCoroutineRunning)
            StartCoroutine("PrintNotifs");
    }

    public void ClearNotifs()
    {
        StopAllCoroutines();
        Init();
    }

    IEnumerator PrintNotifs()
    {
        isCoroutineRunning = true;

        // Messages shown on the last run are removed first, and Remove drops one match each time,
        // so a message queued twice is shown twice. With A and B queued, run one shows A, run two
        // removes A and shows B, and run three removes B and slides the panel out.
        foreach (string s in delMessages) //if there's a message in delMess, remove it from notifMess
            notifMessages.Remove(s);

        delMessages = new List<string>(); //reset temp list

        //Grabs the string and places it in our dialogue box
        foreach (string s in notifMessages)
        {
            Print(s);

            // InitSizes reads the panel's rect only after this wait.
            yield return new WaitForEndOfFrame(); //Wait until game is not loading

            InitSizes();

            if (bgImage.rectTransform.anchoredPosition.x != targetPos.x)
            {
                LeanTween.move(bgImage.rectTransform, targetPos, 1);
            }
            yield return new WaitForSeconds(m_displayTime);
            delMessages.Add(s);

            break;
        }

        if (notifMessages.Count == 0) //if there's nothing in the list, don't go to next message, finish
        {
            LeanTween.move(bgImage.rectTransform, startPos, 0.5f);
            isCoroutineRunning = false;
        }
        else //continue this pattern forever
        {
            StopAllCoroutines();
            StartCoroutine("PrintNotifs");
        }
    }

    void Print(string s)
    {
        m_textBox.text = s;
    }

    private void OnSetFlag(FlagEventArgs e)
    {
        if (e.Name == "notif")
            DisplayNotif(e.s_Value);
    }
}
