/*
 * When the player enters, writes m_time into the ChangeFrame's time text and disables this trigger
 * after 0.2 s.
 */
using UnityEngine;

public class TimeTextSetterChangeFrame : MonoBehaviour
{
    public ChangeFrame m_changeFrame;
    public string m_time;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CharacterMovement>() != null)
        {
            m_changeFrame.m_timeText = m_time;
            Invoke("DisableSelf", 0.2f);
        }
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
