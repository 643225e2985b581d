/*
 * Drops random debris near the player's x position on a timer that shrinks over time. Each drop is
 * preceded by a warning arrow. Update does nothing until Init has set the spawner transform. Two
 * clocks drive each cycle: the arrow clock fires 0.5 s before the spawn clock. Each spawn hands
 * the latest arrow to its debris.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebrisSpawning : MonoBehaviour
{
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private float minSpawnTime;
    [SerializeField]
    private float maxSpawnTime;
    [SerializeField]
    private float yTransform;

    [SerializeField]
    private List<GameObject> debris;

    [SerializeField]
    private GameObject warningArrow;
    [SerializeField]
    private float warningArrowYPlacement;

    [SerializeField]
    private float spawnTime;
    private float timeElapsed;
    private float timeElapsed2;
    private Transform spawnerTransform;

    private GameObject arrow;

    public void Init()
    {
        spawnTime = maxSpawnTime;
        spawnerTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Stays idle until Init runs, so spawning starts only when Init is called.
        if (spawnerTransform == null)
            return;

        timeElapsed += Time.deltaTime;
        timeElapsed2 += Time.deltaTime;

        // With spawnTime 3, the arrow appears at 2.5 s and its clock resets, so it cannot fire
        // again before the spawn at 3 s resets both clocks.
        if (timeElapsed2 >= (spawnTime - 0.5))
        {
            spawnerTransform.position = new Vector2(playerTransform.position.x + Random.Range(-0.5f, 0.5f), yTransform);

            arrow = Instantiate(warningArrow, new Vector2(spawnerTransform.position.x, spawnerTransform.position.y + warningArrowYPlacement), warningArrow.transform.rotation);

            timeElapsed2 = 0;
        }

        if (timeElapsed >= spawnTime)
        {
            GameObject myDebris;
            myDebris = Instantiate(debris[Random.Range(0, debris.Count)], spawnerTransform.position, Quaternion.identity);

            // The debris then removes this arrow when it touches it.
            myDebris.GetComponent<DebrisMove>().myArrow = arrow;

            spawnTime = Random.Range(minSpawnTime, maxSpawnTime);
            timeElapsed = 0;
            timeElapsed2 = 0;

            // Each spawn lowers the upper bound by 0.1 until it is within 0.1 of the minimum. For
            // example, max 3 and min 1 reach about 1.1 after 19 spawns.
            if(maxSpawnTime > minSpawnTime + 0.1f)
                maxSpawnTime -= 0.1f;
        }
    }

}
