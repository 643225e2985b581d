/*
 * Activates m_gameObject when an object carrying AISystem enters the trigger, and deactivates this
 * trigger itself when such an object leaves.
 */
using UnityEngine;

public class ObjectActivatorAI : MonoBehaviour
{
    public GameObject m_gameObject;
	private void OnTriggerEnter2D(Collider2D other)
	{
        // AISystem is looked up only on the collider's own object, not on its parents.
        if(other.GetComponent<AISystem>() != null)
        {
            m_gameObject.SetActive(true);
        }
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<AISystem>() != null)
        {
            gameObject.SetActive(false);
        }
    }
}
