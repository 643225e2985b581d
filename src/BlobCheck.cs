/*
 * Has no behavior of its own; BlobMovement re-enables it when a timed speed reset ends.
 */
using UnityEngine;

public class BlobCheck : MonoBehaviour
{
}
