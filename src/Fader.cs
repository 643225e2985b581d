/*
 * Fades a full-screen image from black to clear when a scene starts, and back to black when it
 * ends, stepping once per frame in Update. The two flags act as a small state machine. Starting
 * runs until the image is nearly clear, and ending runs until it is nearly black and then re-arms
 * starting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public bool sceneEnding;                    //Whether the scene is ending or not
    public Image img;                           //Reference to image object
    public float fadeSpeed = 1.5f;              //How fast the transition happens
    public bool sceneStarting = true;           //Whether the scene is starting or not

    void Start()
    {
        img.color = Color.black;                //Black image   
        img.gameObject.SetActive(true);          //Enable image object
    }

    private void Update()
    {
        if (sceneStarting && !sceneEnding)
        { 
            StartScene();
        }
        if (sceneEnding && !sceneStarting)
        {
            EndScene();
        }
    }

    /// <summary>
    /// Lerp moves a fraction of the remaining distance each frame, so alpha only approaches zero.
    /// For example, at 1.5 and 60 fps each frame removes about 2.5% of what is left.
    /// </summary>
    private void FadeToClear()
    {
        //lerp between color of the image to clear
        img.color = Color.Lerp(img.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    private void FadeToBlack()
    {
        //lerp between color of the image to black
        img.color = Color.Lerp(img.color, Color.black, fadeSpeed * Time.deltaTime);
    }

    public void StartScene()
    {
        FadeToClear();

        // The 0.05 threshold ends the slow tail by snapping to clear and hiding the image.
        if (img.color.a <= 0.05f)
        {
            img.color = Color.clear;
            img.enabled = false;
            sceneStarting = false;
        }
    }

    public void EndScene()
    {
        // The image is re-enabled first because a finished StartScene leaves it disabled.
        img.enabled = true;
        FadeToBlack();
        
        if (img.color.a >= 0.95f)
        {
            // Swapping the flags makes the next Update fade back to clear.
            sceneEnding = false;
            sceneStarting = true;
        }
    }
}
