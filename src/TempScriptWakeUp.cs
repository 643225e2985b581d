/*
 * Shows the wakeUp object once 12.5 seconds have passed while scene index 4 is current, and moves
 * it out of view when Space is pressed.
 */
using UnityEngine;

public class TempScriptWakeUp : MonoBehaviour
{
    // This is a public porpoerty to serve as a referenece to the wakeUp GameObject.
    public GameObject wakeUp;

    // Defines a float type property that will serve as a timer for the update loop.
    private float timer;

    // Start is called before the first frame update and is 
    // called to initialize all references to properties and values of the script.
    void Start()
    {

    }

    // Update is called once per frame and is
    // called to update the state of the script. With the exception of fixed interval intervals
    // that are handled by unity's update pipeline, code within this function will be run once per frame.
    private void Update()
    {
        timer += Time.deltaTime;

        if (SceneMgr.Instance.m_currentIndex == 4 && timer >= 12.5f)
        {
            wakeUp.gameObject.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Moving it far away hides it but leaves it active; turning it off would be undone on
            // the next frame, because the check above keeps activating it.
            wakeUp.transform.position = new Vector3(9999, 9999, 9999);
        }
    }
}
