/*
 * Interactable that loads its lines by ID through FileReader on Start, outlines its sprite as the
 * prompt by swapping in the Outline material, and advances a wrapping line index on each use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TriggerObject : MonoBehaviour, IInteractable
{
    [SerializeField] string m_ID;
    int m_currentLine;
    [SerializeField]
    List<string> readLines = new List<string>();

    SpriteRenderer rend;
    Material outlineMat;
    Material originalMat;

    private int CurrentLine
    {
        get
        {
            return m_currentLine;
        }
        set
        {
            // Wraps at the end: with three lines the index goes 0, 1, 2, 0; with none it stays 0.
            if (value >= readLines.Count)
            {
                m_currentLine = 0;
            }
            else
            {
                m_currentLine = value;
            }
        }
    }

    void Start()
    {
        Singleton<FileReader>.Instance.Init();
        readLines = Singleton<FileReader>.Instance.GetLines(m_ID, Constants.DialogTestPath);

        rend = GetComponent<SpriteRenderer>();
        originalMat = rend.material;
        outlineMat = Resources.Load("Outline") as Material;
    }

    public void Interact(Interactor source)
    {
        CurrentLine++;
    }

    public void EnablePrompt()
    {
        rend.material = outlineMat;
    }

    public void DisablePrompt()
    {
        rend.material = originalMat;
    }

    /// <summary>
    /// Implemented explicitly, so it is reachable only through IInteractable.
    /// </summary>
    bool IInteractable.Active()
    {
        return true;
    }
}
