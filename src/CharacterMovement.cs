/*
 * Drives a 2D rigidbody horizontally each physics step from the Horizontal axis, with an optional
 * run mode. Setting disableMove halts the body. Setting disableKey switches to a scripted mode
 * that ignores input and pushes the body using the weight; PullingBack enters this mode and
 * StartMoving leaves it. When facing flips, the optional sight collider is turned 180 degrees
 * about Y. Any pause, including the start-screen pause, stops the body and resets the state to
 * idle.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    private Transform characterTransform;
    private Rigidbody2D characterRigidbody;
    public float Speed = 2.5f;
    public GameObject sightCollider;
    public float Weight;

    public bool IsFacingRight, IsIdle, IsRunning, IsWalking, IsWithLantern;
    public bool disableKey, disableMove, canRun;
    float startingSpeed, startingWeight;

    void Awake()
    {
        //Default Character Value
        startingWeight = Weight;
        // Saves the Inspector values of Speed and Weight so later steps can restore them after
        // runs and pull-backs.
        startingSpeed = Speed;
        IsIdle = true;
        IsWalking = false;
        IsRunning = false;
        characterTransform = GetComponent<Transform>();
        characterRigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        if (!PauseGame.Paused && !PauseGame.StartScreenPause)
        {
            if (!disableMove && !disableKey)
            {
                // Run is called first so Speed already holds the walk or run value that
                // ControlMove uses. When canRun is false, Speed keeps its current value.
                Run();

                if (Input.GetAxisRaw("Horizontal") < 0)
                {

                    // Rotates only on a change of facing, so holding a direction doesn't keep
                    // spinning the sight collider.
                    if (IsFacingRight)
                        if(sightCollider != null)
                            sightCollider.transform.Rotate(0, 180, 0);
                   
                    ControlMove(false);
                }
                else if (Input.GetAxisRaw("Horizontal") > 0)
                {

                    if (!IsFacingRight)
                        if(sightCollider != null)
                            sightCollider.transform.Rotate(0, 180, 0);
                    ControlMove(true);
                }
                else if (!IsRunning || !IsWalking)
                {
                    // Reached with no horizontal input: the state returns to idle, the starting
                    // speed is restored and the velocity becomes zero.
                    IsIdle = true;
                    IsRunning = false;
                    IsWalking = false;
                    Speed = startingSpeed;
                    characterRigidbody.velocity = (new Vector3(Input.GetAxis("Horizontal") * 0, 0, 0) * Weight);
                }
            }
            else if (disableKey == true)
            {
                // In scripted mode Speed is reset after Run, so the run state only chooses the
                // weight. Velocity is Speed times Weight along +x.
                Run();

                Speed = startingSpeed;

                // A negated twentieth of the starting weight is used when running and a tenth when
                // walking. Example: startingWeight 10 and Speed 2.5 give x velocities of -1.25 and
                // -2.5. From idle the weight is left unchanged for this step and the state
                // switches to walking, facing right.
                if (IsRunning)
                    Weight = -startingWeight / 20;
                else if (IsWalking)
                    Weight = -startingWeight / 10;
                else if (IsIdle)
                {
                    IsIdle = false;
                    IsFacingRight = true;
                    IsWalking = true;
                }

                characterRigidbody.velocity = (new Vector3(1 * Speed, 0, 0) * Weight);
                
            }
            else if (disableMove)
            {
                StopMove();
            }
        }
        else
            StopMove();
    }

    private void ControlMove(bool facingRight)
    {
        IsIdle = false;
        IsFacingRight = facingRight;
        if (!IsRunning)
            IsWalking = true;
        // Uses the smoothed Horizontal axis, so speed eases in and out around key presses.
        // IsWalking stays false while running.
        characterRigidbody.velocity = (new Vector3(Input.GetAxis("Horizontal") * Speed, 0, 0) * Weight);
    }

    private void StopMove()
    {
        IsIdle = true;
        IsRunning = false;
        IsWalking = false;
        characterRigidbody.velocity = (new Vector3(0, 0, 0) * Weight);
    }

    /// <summary>
    /// Acts only when canRun is set. While the lantern is held the character walks at 10; otherwise
    /// Left Shift or the right trigger runs at 20.
    /// </summary>
    private void Run()
    {
        if (canRun)
        {
            if (!IsWithLantern && (Input.GetKey(KeyCode.LeftShift) || Input.GetAxis("RightTrigger") > 0))
            {
                IsWalking = false;
                IsRunning = true;
                Speed = 20;
            }
            else
            {
                IsWalking = true;
                IsRunning = false;
                Speed = 10;
            }
        }

    }

    public void PullingBack()
    {
        // Enters scripted mode facing right, flipping the sight collider first if the character
        // was facing left.
        disableKey = true;
        if (!IsFacingRight && sightCollider != null)
            sightCollider.transform.Rotate(0, 180, 0);
        IsFacingRight = true;
    }

    public void StartMoving()
    {
        // Leaves scripted mode and restores the weight. If the character is still running, Speed
        // becomes double the starting speed.
        if (IsRunning)
        {
            Speed = startingSpeed * 2;
        }

        Weight = startingWeight;
        disableKey = false;
    }

    public void SetCanRun(bool boolean)
    {
        canRun = boolean;
    }
}
