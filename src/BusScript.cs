/*
 * Plays a bus's move animation while tweening it to another transform's x position, keeping its
 * own y and z, and returns it to the idle animation once the tween has ended.
 */
using UnityEngine;

public class BusScript : MonoBehaviour
{
    Animator m_busAnimator;
    GameObject m_bus;
    Transform m_transform;

    void Start()
    {
        m_busAnimator = GetComponent<Animator>();
        m_bus = gameObject;
    }

    void Update()
    {
        // Once no tween runs on the bus but BusMove still plays, idle starts, so the animation
        // ends with the movement.
        if (!LeanTween.isTweening(m_bus))
        {
            if (m_busAnimator.GetCurrentAnimatorStateInfo(0).IsName("BusMove"))
            {
                PlayBusIdle();
            }
        }
    }

    public void MoveBus(Transform busTransform, float arrivalTime)
    {
        m_transform = busTransform;
        PlayBusMove();
        LeanTween.move(m_bus, new Vector3(busTransform.position.x, m_bus.transform.position.y, m_bus.transform.position.z), arrivalTime);
    }

    public void DelayPlayBusMove(float t)
    {
        Invoke("PlayBusMove", t);
    }

    public void DelayPlayBusIdle(float t)
    {
        Invoke("PlayBusIdle", t);
    }

    void PlayBusMove()
    {
        m_busAnimator.Play("BusMove");
    }

    void PlayBusIdle()
    {
        m_busAnimator.Play("BusIdle");
    }
}
