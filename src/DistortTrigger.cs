/*
 * On the first trigger stay by any 2D collider, smoothly applies m_distortAmount camera distortion
 * and deactivates itself.
 */
using UnityEngine;

public class DistortTrigger : MonoBehaviour
{
    public float m_distortAmount;

    private void OnTriggerStay2D(Collider2D other)
    {
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(m_distortAmount);
        DisableSelf();
    }

    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
