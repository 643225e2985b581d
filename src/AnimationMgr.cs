/*
 * Copies the CharacterMovement state on this object into Animator parameters every frame. Facing
 * sets Direction. Idle, walk and run are tested in that order, so only the first true one is
 * shown. While idle, a counter fires the Alt trigger at random intervals. The public methods
 * switch the Lantern, Depressed and Snow pose flags, clearing the others first.
 */
using System;
using UnityEngine;

public class AnimationMgr : MonoBehaviour
{
  private Animator m_animator;
  private CharacterMovement m_movement;
  private float m_counter;
  private float m_timer;

  private void Start()
  {
    m_animator = GetComponent<Animator>();
    m_movement = GetComponent<CharacterMovement>();
    m_counter = 0;
    m_timer = 0;
  }

  private void OnDisable()
  {
    GetComponent<SpriteRenderer>().flipX = false;
  }

  private void Update()
  {
    m_animator.SetBool("Direction", m_movement.IsFacingRight);

    if (m_movement.IsFacingRight)
    {
      m_animator.SetFloat("Direction", 1);
    }
    else
    {
      m_animator.SetFloat("Direction", 0);
    }

    if (m_movement.IsIdle)
    {
      m_animator.SetBool("Idle", true);
      m_animator.SetBool("Walk", false);
      m_animator.SetBool("Run", false);
      // The counter grows by 0.01 per idle frame, not per second, so a timer of 5 takes 500 idle
      // frames whatever the frame rate.
      m_counter += 0.01f;
    }
    else if (m_movement.IsWalking)
    {
      m_animator.SetBool("Idle", false);
      m_animator.SetBool("Walk", true);
      m_animator.SetBool("Run", false);
    }
    else if (m_movement.IsRunning)
    {
      m_animator.SetBool("Idle", false);
      m_animator.SetBool("Walk", false);
      m_animator.SetBool("Run", true);
    }

    // On the first frame both values are 0, so Alt fires at once. The integer Random.Range then
    // picks 5 to 9, never 10.
    if (m_counter >= m_timer)
    {
      m_timer = UnityEngine.Random.Range(5, 10);
      m_counter = 0;
      m_animator.SetTrigger("Alt");
    }
  }

  public void PlayAnimReach()
  {
    m_animator.SetTrigger("Reach");
    m_animator.Play("Reach");
  }

  public void PlayAnimLantern()
  {
    ResetAnim();
    m_animator.SetTrigger("Reach");
    m_animator.SetBool("Lantern", true);
    m_animator.Play("Lantern Reach");
  }

  public void OffFire()
  {
    m_animator.SetBool("Lantern", true);
    m_animator.SetBool("Idle", true);
  }

  public void PlayAltAnim()
  {
    ResetAnim();
    m_animator.SetBool("Lantern", true);
  }

  public void PlayDepressedAnim()
  {
    ResetAnim();
    m_animator.SetBool("Depressed", true);
  }

  public void PlaySnowAnim()
  {
    ResetAnim();
    m_animator.SetBool("Snow", true);
  }

  /// <summary>
  /// Called before each pose is set, so at most one of these flags stays true.
  /// </summary>
  public void ResetAnim()
  {
    m_animator.SetBool("Lantern", false);
    m_animator.SetBool("Depressed", false);
    m_animator.SetBool("Snow", false);
  }
}
