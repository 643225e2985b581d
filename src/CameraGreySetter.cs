/*
 * Applies a smooth greyscale camera effect once. It fires either when the character's collider
 * enters or, if m_runUpdate is set, when the dialogue flag m_flag reaches 1. Both paths reset the
 * flag to 0 and deactivate the object 0.2 seconds later.
 */
using UnityEngine;
using DialogueSystem;

public class CameraGreySetter : MonoBehaviour {
    public float m_greyScaleValue;
    public string m_flag;
    public bool m_runUpdate;

	// Update is called once per frame
	void Update ()
    {
        if(m_runUpdate)
        {
            // Polled every frame, and resetting the flag and clearing m_runUpdate keep the effect
            // from reapplying during the 0.2-second wait.
            if((int)Singleton<DialogueMgr>.Instance.GetFlagValue(m_flag) == 1)
            {
                Singleton<CameraMgr>.Instance.SmoothGreyScaleEffect(m_greyScaleValue);
                Singleton<DialogueMgr>.Instance.AddToDictionary(m_flag, 0);
                Invoke("DeactivateSelf", 0.2f);
                m_runUpdate = false;
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<CharacterMovement>() != null)
        {
            Singleton<CameraMgr>.Instance.SmoothGreyScaleEffect(m_greyScaleValue);
            Singleton<DialogueMgr>.Instance.AddToDictionary(m_flag, 0);
            Invoke("DeactivateSelf", 0.2f);
        }
    }
    private void DeactivateSelf()
    {
        Singleton<DialogueMgr>.Instance.AddToDictionary(m_flag, 0);
        gameObject.SetActive(false);
    }
}
