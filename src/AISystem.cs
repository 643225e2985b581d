/*
 * Plays back an inspector list of scripted steps for one character. Each step waits until
 * TimeElapsed exceeds its TimeBeforeMove, then walks toward MoveTo at its Speed, then advances
 * moveNumber. Time is only counted while startCount is true, and this class only ever clears it
 * after each step. After the last step, a looping character walks back to where it started, using
 * the wait and speed of the first step, and then begins again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One scripted step. myAction only chooses which animator flags show while waiting; movement
/// always targets MoveTo.
/// </summary>
[System.Serializable]
public class AIControl
{
  public enum Action
  {
    Talk,
    Idle,
    Walk,
  };

  public AIControl.Action myAction;
  public float TimeBeforeMove;
  public Vector2 MoveTo;
  public float Speed;
}

public class AISystem : MonoBehaviour
{
  [SerializeField] private bool isLooping;
  public bool startCount;
  [SerializeField] private int moveNumber;
  [SerializeField] private float TimeElapsed;
  [SerializeField] private List<AIControl> AIMoveList;
  private Animator myAnimator;
  private SpriteRenderer mySprite;
  private bool isIdle;
  private Vector3 startPosition;

  void Start()
  {
    isIdle = true;
    moveNumber = 0;
    myAnimator = GetComponent<Animator>();
    mySprite = GetComponent<SpriteRenderer>();
    startPosition = transform.position;
  }

  void Update()
  {
    if (isIdle)
    {
      if (startCount)
      {
        TimeElapsed = TimeElapsed + Time.deltaTime;
      }

      AIIdle();

      if (moveNumber >= AIMoveList.Count
        && TimeElapsed > AIMoveList[0].TimeBeforeMove
        && isLooping)
        ReturnToStartPosition();
    }

    // This runs in the same frame the wait expires. Clearing isIdle stops both the timer and the
    // idle flags until AIMove reaches the target.
    if (moveNumber < AIMoveList.Count
      && TimeElapsed > AIMoveList[moveNumber].TimeBeforeMove)
    {
      isIdle = false;
      AIMove();
    }
  }

  private void ReturnToStartPosition()
  {
    MoveToPosition(startPosition, AIMoveList[0].Speed);

    // Exact equality works because MoveTowards lands exactly on the target once it is within one
    // step. Only x and y are compared, since the moves set z to 0.
    if ((Vector2)transform.position == (Vector2)startPosition)
    {
      moveNumber = 0;
      TimeElapsed = 0;
      startCount = false;
    }
  }

  private void AIIdle()
  {
    if (myAnimator != null)
    {
      if (moveNumber >= AIMoveList.Count)
      {
        myAnimator.SetBool("Idle", true);
        myAnimator.SetBool("Walk", false);
        myAnimator.SetBool("Run", false);
      }
      else if (AIMoveList[moveNumber].myAction == AIControl.Action.Idle)
      {
        myAnimator.SetBool("Idle", true);
        myAnimator.SetBool("Walk", false);
        myAnimator.SetBool("Reach", false);
        myAnimator.SetBool("Run", false);
      }
      else if (AIMoveList[moveNumber].myAction == AIControl.Action.Walk)
      {
        myAnimator.SetBool("Idle", false);
        myAnimator.SetBool("Walk", true);
        myAnimator.SetBool("Run", false);
      }
      else if (AIMoveList[moveNumber].myAction == AIControl.Action.Talk)
      {
        myAnimator.SetBool("Idle", false);
        myAnimator.SetBool("Walk", false);
        myAnimator.SetBool("Run", true);
      }
    }
  }

  private void AIMove()
  {
    // Progress is judged on x alone. From (2,0) with MoveTo (2,5), the step ends at once without
    // moving in y.
    if (transform.position.x != AIMoveList[moveNumber].MoveTo.x)
    {
      MoveToPosition(AIMoveList[moveNumber].MoveTo, AIMoveList[moveNumber].Speed);
    }
    else
    {
      moveNumber++;
      isIdle = true;
      startCount = false;
      TimeElapsed = 0;
    }
  }

  /// <summary>
  /// Direction becomes 1 when the target is to the right and 0 when it is to the left. Equal x
  /// keeps the previous value.
  /// </summary>
  private void MoveToPosition(Vector3 pos, float speed)
  {
    if (myAnimator != null)
    {
      myAnimator.SetBool("Idle", false);
      myAnimator.SetBool("Walk", true);

      if (transform.position.x < pos.x)
      {
        myAnimator.SetFloat("Direction", 1);
      }
      else if (transform.position.x > pos.x)
      {
        myAnimator.SetFloat("Direction", 0);
      }
    }

    // Moves at most Time.deltaTime * speed per frame, e.g. 0.02 s at speed 2 gives 0.04 units.
    // Assigning the Vector2 result sets z to 0.
    this.transform.position = Vector2.MoveTowards(this.transform.position, pos, Time.deltaTime * speed);
  }
}
