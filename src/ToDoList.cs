/*
 * Keeps the phone's to-do list. Quests are added by name without duplicates, marked finished, and
 * drawn as a checklist into a Text field. DialogueMgr flag events start and finish quests. A
 * FrameMgr sequence change finishes the whole list and then wipes it. While the to-do screen is
 * open, the vertical axis scrolls text taller than 133 units.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using DialogueSystem;


[Serializable]
public class ToDo
{
    public string QuestName;
    public bool OnList, Finished;
}

public class ToDoListManager : MonoBehaviour {

    public List<ToDo> ToDoList;
    public GameObject Notif;
    public UnityEngine.UI.Text ToDoText;

    RectTransform todoRectTrans;

    bool isSubscribed;

    [SerializeField]
    float scrollSpeed;

	// Use this for initialization
	void Start () {
        todoRectTrans = ToDoText.GetComponent<RectTransform>();
	}

    void Update()
    {

        if (gameObject.GetComponent<CellphoneManager>().showToDoScreen)
        {
            if (todoRectTrans.sizeDelta.y > 133)
            {
                Debug.Log(Input.GetAxis("Vertical") * scrollSpeed);
                todoRectTrans.anchoredPosition += new Vector2(0, Input.GetAxis("Vertical") * scrollSpeed);
            }
        }
    }

    void changeText()
    {
        
        string totalString = string.Empty;
        // Draws only OnList entries, one per line: open ones get '[   ]' and finished ones '[/]'.
        // For example, open 'Feed cat' and finished 'Call' give '[   ]Feed cat', newline,
        // '[/]Call'.
        for (int i = 0; i < ToDoList.Count; i++)
        {
            if (i > 0)
            {
                if (!ToDoList[i].Finished && ToDoList[i].OnList)
                    totalString += ("\n[   ]" + ToDoList[i].QuestName);
                if (ToDoList[i].Finished && ToDoList[i].OnList)
                    totalString += ("\n[/]" + ToDoList[i].QuestName);
            }
            else
            {
                if (!ToDoList[i].Finished && ToDoList[i].OnList)
                    totalString += ("[   ]" + ToDoList[0].QuestName);
                if (ToDoList[i].Finished && ToDoList[i].OnList)
                    totalString += ("[/]" + ToDoList[0].QuestName);
            }
        }
        ToDoText.text = totalString;

    }

    public void StartQuest(string questName)
    {
        ToDo q = new ToDo();
        q.QuestName = questName;
        q.OnList = true;
        q.Finished = false;

        // A name that is already listed is ignored, finished or not, so a quest can't be
        // restarted.
        if(ToDoList.Where(td => td.QuestName == questName).FirstOrDefault() == null)
        {
            ToDoList.Add(q);
            changeText();
        }
    }

    public void EndQuest(string questName)
    {
        for(int i = 0; i<ToDoList.Count; i++)
        {
            // Marks every entry with that name. An unknown name changes nothing, but the text is
            // still redrawn.
            if (ToDoList[i].QuestName == questName)
                ToDoList[i].Finished = true;
        }

        changeText();
    }

    void CompleteList()
    {
        foreach (ToDo q in ToDoList)
            q.Finished = true;
    }

    void ClearList()
    {
        ToDoList.Clear();
        ToDoText.text = string.Empty;
    }

    void OnEnable()
    {
        // The flag prevents double subscription across repeated enables; the handlers stay
        // attached while the component is disabled.
        if (isSubscribed)
            return;
        DialogueMgr.Instance.SetFlagHandler += OnSetFlag;
        FrameMgr.Instance.ChangeSequenceEvent += OnChangeSequence;
        isSubscribed = true;
    }

    void OnSetFlag(FlagEventArgs e)
    {
        if (e.Name == "todo")
        {
            StartQuest(e.s_Value);
            Notification.Instance.DisplayNotif("Todo list updated");
            Notif.SetActive(true);
        }
        else
        {
            ToDo t = ToDoList.Where(td => td.QuestName == e.Name).FirstOrDefault();
            if (t != null && t.Finished == false && e.b_Value)
            {
                EndQuest(e.Name);
                Notification.Instance.DisplayNotif("Task completed");
            }
        }
    }

    void OnChangeSequence(System.Object obj, System.EventArgs e)
    {
        CompleteList();
        ClearList();
    }

}
