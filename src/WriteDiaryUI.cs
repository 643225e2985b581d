/*
 * Builds one button per diary choice under a panel. Clicking a button reports its entry ID, runs
 * the read callback, removes every button and sets the "Quest" flag to 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class WriteDiaryUI : MonoBehaviour
{
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private GameObject parentPanel;

    public void ShowChoices(DiaryEntry choices, System.Action<string> onClickButton, System.Action readFunction)
    {
        // Clearing first keeps buttons from an earlier call from piling up.
        DeleteChildren();
        foreach (var choice in choices.Entry)
        {
            var go = Instantiate(buttonPrefab, parentPanel.transform);
            go.GetComponentInChildren<Text>().text = choice.summary;
            go.GetComponent<Button>().onClick.AddListener(() => 
            {
                onClickButton.Invoke(choice.entryID);
                readFunction.Invoke();
                DeleteChildren();
                OnWritingComplete();
            });
        }
    }

    private void DeleteChildren()
    {
        foreach (Transform child in parentPanel.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void OnWritingComplete()
    {
        // Setting the flag to 2 takes it past the single value 1 that WriteButton accepts, so
        // writing is disabled after one entry.
        DialogueSystem.DialogueMgr.Instance.AddToDictionary("Quest", 2);
    }
}
