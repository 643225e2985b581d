/*
 * When a Player-tagged collider enters this trigger, it hides that object, shows the start and
 * title objects, and destroys itself so it fires once.
 */
using UnityEngine;

public class StartMenuTemp : MonoBehaviour
{
    public GameObject player;
    public GameObject start;
    public GameObject title;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.gameObject.SetActive(false);
            start.SetActive(true);
            title.SetActive(true);
            Destroy(gameObject);
        }
    }
}
