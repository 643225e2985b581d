/*
 * A spawn point that activates itself when a 2D collider enters its trigger, with no interactor
 * passed in.
 */
using UnityEngine;

public class TrigerredSpawnPoint : SpawnPoint
{
    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("triggerenterdebug");

        Interact(null);
    }
}
