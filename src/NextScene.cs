/*
 * Interactable that is always active, shows its prompt text in an optional text box and clears it,
 * and moves the scene manager to its next frame when used.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextScene : MonoBehaviour, IInteractable
{
    [SerializeField] Text m_textBox;
    [SerializeField] string prompt = "Press E";

    public bool Active()
    {
        return true;
    }

    public void DisablePrompt()
    {
        if(m_textBox != null)
        {
            m_textBox.text = string.Empty;
        }
    }

    public void EnablePrompt()
    {
        if(m_textBox != null)
        {
            m_textBox.text = prompt;
        }
    }

    public void Interact(Interactor source)
    {
        Singleton<SceneMgr>.Instance.NextFrame();
    }
}
