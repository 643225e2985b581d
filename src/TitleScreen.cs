/*
 * Loads the scene at build index 1 on the first frame that any key or mouse button goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour
{
    // TitleScreen Script is used to make it so pressing any key moves to the next level
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    // If any key is pressed, then go to the next scene
    void Update()
    {
        if (Input.anyKeyDown)
        {
            //Go to scene with the build index 1
            SceneManager.LoadScene(1);
        }
    }
}
