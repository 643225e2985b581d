/*
 * When a collider that belongs to an AISystem hierarchy enters, fades that NPC to transparent over
 * 0.15 s and deactivates it at 0.15 s. This trigger deactivates itself at 0.2 s.
 */
using UnityEngine;

public class NPCDeactivator : MonoBehaviour
{
    GameObject m_object;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponentInParent<AISystem>() != null)
        {
            m_object = other.GetComponentInParent<AISystem>().gameObject;
            LeanTween.alpha(m_object, 0, 0.15f);
            // The deactivation is timed to match the 0.15 s alpha tween, so the NPC disappears
            // only after it is fully faded.
            Invoke("DisableObject",0.15f);
            Invoke("DisableSelf", 0.2f);
        }
    }

    void DisableObject()
    {
        m_object.SetActive(false);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
