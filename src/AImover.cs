/*
 * Walks this object left and right along x between two bounds, resting idleTime seconds at each
 * end. Update counts the rest, then moves right until x passes startingPos + distance, then sets
 * pointB and moves left until x reaches startingPos - distance, then rests and repeats. Animator
 * flags follow the same state.
 */
using UnityEngine;

public class AImover : MonoBehaviour
{
  public GameObject sPos;
  public bool pointB;
  public bool pointA;
  public bool IsIdle;
  public float Speed;
  public float timeElapsed;
  public float idleTime;
  public float distance;
  private Animator AIanimator;
  private Transform AiTransform;
  private float startingPos;

  private void Start()
  {
    AIanimator = this.GetComponent<Animator>();
    AiTransform = this.GetComponent<Transform>();
    // The bounds are measured from sPos's x at start, not from this object's own x. With
    // startingPos 0 and distance 3, it turns at x > 3 and x <= -3.
    startingPos = sPos.transform.position.x;
    IsIdle = true;
    pointB = false;
    pointA = false;
  }

  private void Update()
  {
    if (IsIdle)
    {
      AIanimator.SetBool("isIdle", true);
      timeElapsed += Time.deltaTime;
      if (timeElapsed >= idleTime)
      {
        IsIdle = false;
        timeElapsed = 0f;
      }
    }

    if (!IsIdle)
    {
      AIanimator.SetBool("isIdle", false);
      // In this class pointA is only ever set false, so the right leg always follows a left leg
      // once pointB is cleared.
      if (pointA || !pointA && !pointB)
      {
        AIanimator.SetBool("isWalkingRight", true);
        AiTransform.position += new Vector3(Speed * Time.deltaTime, 0f, 0f);
        pointA = false;
      }

      if (AiTransform.position.x > startingPos + distance)
      {
        AIanimator.SetBool("isWalkingRight", false);
        // pointB is checked just below, so this frame already takes one step left before the rest
        // starts.
        pointB = true;
        IsIdle = true;
      }

      if (pointB)
      {
        AIanimator.SetBool("isWalkingLeft", true);
        AiTransform.position -= new Vector3(Speed * Time.deltaTime, 0f, 0f);
      }

      if (AiTransform.position.x <= startingPos - distance)
      {
        AIanimator.SetBool("isWalkingLeft", false);
        pointB = false;
        IsIdle = true;
      }
    }
  }
}
