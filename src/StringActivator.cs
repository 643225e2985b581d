/*
 * A Player entering the trigger enables the clip's AttachRope component. While a collider stays
 * inside and the QTE object is active, this object deactivates itself 0.2 seconds later.
 */
using UnityEngine;

public class StringActivator : MonoBehaviour
{
    public GameObject clip;
    public GameObject QTE;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            clip.GetComponent<AttachRope>().enabled = true;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (QTE.gameObject.activeSelf == true)
        {
            Invoke("Deactivate", 0.2f);
        }
    }

    void Deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
