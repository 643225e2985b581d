/*
 * Moves a piece of debris upward at a fixed speed and handles its trigger hits. Hitting the player
 * costs a life and removes the debris. Hitting a destroyer removes it. Touching its own warning
 * arrow removes that arrow.
 */
using UnityEngine;

public class DebrisMove : MonoBehaviour
{
    [SerializeField]
    private float Speed;
    [SerializeField]
    private Transform debrisTransform;
    public GameObject myArrow;

    // Start is called before the first frame update
    void Start()
    {
        debrisTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Moves by Speed units per second on y; a negative Speed makes it fall.
        debrisTransform.position += new Vector3(0, Speed * Time.deltaTime, 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<FallingGame>().DecreaseLife();
            Destroy(gameObject);
        }

        if (other.CompareTag("DebrisDestroyer"))
        {
            Destroy(gameObject);
        }

        // myArrow is set by DebrisSpawning when the debris is spawned.
        if (other.gameObject == myArrow)
        {
            Destroy(other.gameObject);
        }
    }
}
