/*
 * Plays the tear fade animation and deactivates itself, either when the "Vanish" flag reads 1 or
 * when any collider enters its trigger.
 */
using DialogueSystem;
using UnityEngine;

public class TearFader : MonoBehaviour
{
    public Animator m_tearAnimator;
    private bool runUpdate = true;

    private void Update()
    {
        if((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Vanish") == 1 && runUpdate)
        {
            runUpdate = false;
            m_tearAnimator.Play("TearFade");
            // "Vanish" is set back to 0, so later checks of the flag see it cleared.
            Singleton<DialogueMgr>.Instance.AddToDictionary("Vanish", 0);
            DisableSelf();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        m_tearAnimator.Play("TearFade");
        // The trigger path waits 0.2 s before deactivating, while the flag path deactivates at
        // once.
        Invoke("DisableSelf", 0.2f);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
