/*
 * Spawns blob prefabs beside the player at a fixed interval while the nightmare runs and the game
 * is not paused, and destroys them all and disables itself when the player's DarknessMeter life
 * reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnBlob : MonoBehaviour
{
    public List<GameObject> Blob;
    public float timeSpawn;
    public float xOffset;
    public int spawnedBlob;
    public bool isStartNightmare;
    public List<GameObject> blobList;

    GameObject player;
    Transform spawnerTransform;
    float timeElapsed;

    public Transform parent;

    /// <summary>
    /// When this many blobs have spawned, the next spawn uses Blob[3] and spawning stops, so Blob
    /// needs at least four entries.
    /// </summary>
    [SerializeField] private int blobGoal;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        spawnerTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isStartNightmare)
        {
            if (!PauseGame.Paused)
            {
                // The timer stops while paused, so a pause delays the next spawn instead of
                // skipping it.
                timeElapsed += Time.deltaTime;

                if (timeElapsed > timeSpawn)
                {
                    AdjustTransform();
                    Spawn();
                    timeElapsed = 0f;
                }
                EndSpawnBlob();
            }
            // Removes at most one null entry per frame.
            blobList.Remove(null);
        }
    }

    void AdjustTransform()
    {
        // A 0 flips the offset's sign and a 1 keeps it, so each blob appears xOffset away from the
        // player on a random side, at y 0.
        int randomNum = Random.Range(0, 2);
        if(randomNum == 0)
        {
            xOffset *= -1;
        }
        else if(randomNum == 1)
        {
            xOffset *= 1;
        }
        spawnerTransform.position = new Vector2(player.transform.position.x + xOffset, 0);
    }

    void Spawn()
    {
        // Picks one of the first three prefabs at random.
        int randomNum = Random.Range(0, 3);
        if(spawnedBlob == blobGoal)
        {
            randomNum = 3;
            isStartNightmare = false;
        }
        GameObject MyBlob = Instantiate(Blob[randomNum], transform.position, Quaternion.identity);
        MyBlob.transform.parent = parent;
        spawnedBlob++;
        blobList.Add(MyBlob);
    }
    void EndSpawnBlob()
    {
        // Also stops this spawner so it cannot restart on its own.
        if (player.GetComponent<DarknessMeter>().Life <= 0)
        {
            for (int i = 0; i < blobList.Count; i++)
            {
                Destroy(blobList[i]);
            }
            gameObject.SetActive(false);
            isStartNightmare = false;
        }
    }
   
}
