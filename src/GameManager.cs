/*
 * Holds scene-wide game state: which character is being controlled, a stored GameObject to turn on
 * later, and the blockers to remove. Awake starts up dialogue, the dialogue UI and the cellphone,
 * and hides the diary and the phone.
 */
using System.Collections.Generic;
using UnityEngine;

using DialogueSystem;

public class GameManager : Singleton<GameManager>
{
    public Interactor currentControlledChar;
    [SerializeField] public Interactor m_Kana;

    private GameObject m_gameObject;

    [SerializeField] private GameObject m_diary;

    [SerializeField] private GameObject m_cellphone;

    /// <summary>
    /// Blockers are added through AddElementToBlockerList. DeactivateBlockers hides them and then
    /// starts a new empty list.
    /// </summary>
    private List<Blocker> m_blockerList = new List<Blocker>(); //for blockers, only deactivates them during load. (we don't care if they're turned back on during unload)

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        DialogueMgr.Instance.Init();
        DialogueUIMgr.Instance.Init();
        m_diary.SetActive(false);
        m_cellphone.GetComponent<CellphoneManager>().Init();
        m_cellphone.SetActive(false);
        currentControlledChar = m_Kana;
    }

    /// <summary>
    /// Shows the object given earlier to SetGameObject and then forgets it, so each stored object
    /// is shown once.
    /// </summary>
    public void ActivateGameObject()
    {
        m_gameObject.SetActive(true);
        m_gameObject = null;
    }

    public void SetGameObject(GameObject go)
    {
        m_gameObject = go;
    }

    public void AddElementToBlockerList(Blocker b)
    {
        m_blockerList.Add(b);
    }
    public void DeactivateBlockers()
    {
        foreach(Blocker b in m_blockerList)
        {
            b.gameObject.SetActive(false);
        }

        m_blockerList = new List<Blocker>();
    }

    /// <summary>
    /// Hides the old character, shows the new one and points the camera at it. A null character
    /// leaves everything as it is.
    /// </summary>
    public void ChangeCharacter(Interactor i)
    {
        if (i != null)
        {
            currentControlledChar.gameObject.SetActive(false);
            currentControlledChar = i;
            currentControlledChar.gameObject.SetActive(true);
            CameraMgr.Instance.SetCameraTarget(i.GetComponent<Transform>());
        }
    }
}
