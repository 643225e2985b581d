/*
 * Follows the player and, each physics step, damages every blob inside its trigger. Normal blobs
 * are stopped and get their BlobCheck disabled, while boss-tagged blobs keep moving at speed 2
 * with BlobCheck enabled, so they can still hurt the DarknessMeter. Leaving the trigger sets
 * resetSpeed.
 */
using UnityEngine;

public class StopBlob : MonoBehaviour
{
    public GameObject player;
    public float damage;
    float timer;
    
    // Update is called once per frame
    void Update()
    {
        transform.position = player.transform.position;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        
        if (other.GetComponent<BlobMovement>())
        {
            other.GetComponent<BlobMovement>().resetSpeed = false;
            other.GetComponent<BlobMovement>().timeStop += Time.deltaTime;
            other.GetComponent<BlobHealth>().Damage(damage);
            if (other.CompareTag("Boss"))
            {
                other.GetComponent<BlobMovement>().speed = 2f;
                other.GetComponent<BlobCheck>().enabled = true;
            }
            else
            {
                other.GetComponent<BlobMovement>().speed = 0f;
                other.GetComponent<BlobCheck>().enabled = false;
            }

        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<BlobMovement>())
        {
            other.GetComponent<BlobMovement>().resetSpeed = true;
        }
    }
}
