/*
 * Moves this enemy straight toward the object tagged Player each frame the game is not paused,
 * flipping its x scale to face the player. When resetSpeed is set, the speed goes back to its
 * starting value after timeStop seconds, and BlobCheck is re-enabled. The player is looked up
 * once, in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlobMovement : MonoBehaviour
{
  public float speed;
  public float weight;
  public float timeStop;
  public int damage;
  public bool resetSpeed;

  private float timeElapsed;
  private float originalSpeed;
  private GameObject player;
  private Transform blobTransform;

  private void Start()
  {
    originalSpeed = speed;
    resetSpeed = false;
    player = GameObject.FindGameObjectWithTag("Player");
    blobTransform = GetComponent<Transform>();
  }

  void Update()
  {
    if (!PauseGame.Paused)
    {
      ResetSpeed();
      FlipSprite();
      // Step size is speed * weight * deltaTime, e.g. 2 * 1.5 * 0.02 = 0.06 units. The Vector2
      // result sets z to 0.
      blobTransform.position = Vector2.MoveTowards(blobTransform.position, player.transform.position, speed * weight * Time.deltaTime);
    }
  }

  void FlipSprite()
  {
    if (blobTransform.position.x < player.transform.position.x)
    {
      // When the x values are equal, the last facing is kept.
      this.GetComponent<Transform>().localScale = new Vector3(-1, 1, 1);
    }
    else if (blobTransform.position.x > player.transform.position.x)
    {
      this.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
    }
  }

  void ResetSpeed()
  {
    if (resetSpeed)
    {
      timeElapsed += Time.deltaTime;

      if (timeElapsed > timeStop)
      {
        GetComponent<BlobCheck>().enabled = true;
        speed = originalSpeed;
        // timeStop is cleared, so a later resetSpeed restores speed on the next frame unless
        // timeStop is set again.
        timeStop = 0;
        timeElapsed = 0;
        resetSpeed = false;
      }
    }
  }
}
