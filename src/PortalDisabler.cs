/*
 * Shows or hides a dialogue object and a frame-change object from dialogue flags: Start and each
 * frame sequence change hide both, and setting the named flag, after half a second, shows the
 * frame-change object only when the flag's value equals the value field and otherwise hides both.
 */
using DialogueSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PortalDisabler : MonoBehaviour
{
    public string flagName;
    public int value;
    public GameObject dialogue;
    public GameObject changeFrame;

    /// <summary>
    /// OnEnable runs at each enable; this flag stops the handlers being added again.
    /// </summary>
    private bool subscribed;
    private void OnEnable()
    {
        if (subscribed)
        {
            return;
        }
        Singleton<DialogueMgr>.Instance.SetFlagHandler += OnSetFlag;
        Singleton<FrameMgr>.Instance.ChangeSequenceEvent += OnChangeSequence;
        subscribed = true;
    }

    void Start()
    {
        Init();
    }

    private void OnChangeSequence(object o, EventArgs e)
    {
        Init();
    }

    void OnSetFlag(FlagEventArgs e)
    {
        if (flagName == e.Name)
        {
            if (value == e.i_Value)
            {
                Invoke("Disable", 0.5f);

            }
            else if (value == -1)
            {
                Invoke("DisableAll", 0.5f);
            }
            else
            {
                Invoke("Init", 0.5f);
            }
        }
    }

    void Init()
    {
        dialogue.SetActive(false);
        changeFrame.SetActive(false);
    }

    void Disable()
    {
        dialogue.SetActive(false);
        changeFrame.SetActive(true);
    }

    void DisableAll()
    {
        dialogue.SetActive(false);
        changeFrame.SetActive(false);
    }
}
