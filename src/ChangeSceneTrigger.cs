/*
 * Moves the scene manager to its next frame when a collider carrying an Interactor enters.
 */
using UnityEngine;

public class ChangeSceneTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Interactor>())
        {
            Singleton<SceneMgr>.Instance.NextFrame();
        }
    }
}
