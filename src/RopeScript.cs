using UnityEngine;

/// <summary>
/// A rope sent by AttachRope: it starts at the player's position, raised by randomY, where it
/// catches her.
/// </summary>
public class RopeScript : MonoBehaviour
{
    public GameObject clip;
    public GameObject player;
    public float randomY;
    public Vector2 destination;

    void Start()
    {
        transform.position = new Vector3(destination.x, destination.y + randomY, transform.position.z);
    }
}
