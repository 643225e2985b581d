/*
 * When the player enters, hides the spawn point and places a new blocker at its position. The
 * blocker is labelled with m_blockerID and m_transitionType and registered with the GameManager.
 * Leaving the trigger deactivates the trigger.
 */
using UnityEngine;

public class SpawnPointDeactivator : MonoBehaviour
{
    public TransitionType m_transitionType;
    public string m_blockerID;
    public SpawnPoint m_spawnPoint;
    public Blocker m_blocker;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            m_spawnPoint.gameObject.SetActive(false);
            // The copy is parented to this trigger's parent. The blocker prefab needs a DialogueUI
            // on its root and a LocationSetter on itself or a child, or the next two lines throw.
            Blocker t_blocker = Instantiate(m_blocker, m_spawnPoint.transform.position, Quaternion.identity,transform.parent);
            t_blocker.GetComponent<DialogueSystem.DialogueUI>().ObjectID = m_blockerID;
            t_blocker.GetComponentInChildren<LocationSetter>().transitionType = m_transitionType;
            // Every entry before the exit creates and registers one more blocker.
            Singleton<GameManager>.Instance.AddElementToBlockerList(t_blocker);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {        
            gameObject.SetActive(false);
        }
    }
}
