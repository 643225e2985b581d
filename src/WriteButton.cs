/*
 * Each time the object is enabled, the write button is made clickable only while the "Quest" flag
 * is exactly 1. A missing flag, 0 or any higher value disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WriteButton : MonoBehaviour
{
    [SerializeField] private Button writeButton;

    private void OnEnable()
    {
        var FlagValue = DialogueSystem.DialogueMgr.Instance.GetFlagValue("Quest");
        if (FlagValue == null || (int)FlagValue == 0 || (int)FlagValue > 1)
        {
            writeButton.interactable = false;
        }
        else if ((int)FlagValue == 1)
        {
            writeButton.interactable = true;
        }
    }
}
