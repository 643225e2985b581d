/*
 * Runs a timed matching mini-game. A ring shrinks and turns from red to green over Timer seconds,
 * and a press of the key that matches the shown icon counts only after Timer and before Timer plus
 * TimingSpace. Each correct press detaches one rope from the current string holder and lowers the
 * count still needed. Every press or timeout restarts the ring with a new icon. When no matches
 * remain, Finish sets dialogue flags, removes the monster, lowers the holder, shows the cellphone
 * menu and turns this object off.
 */
using DialogueSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QTETimer : MonoBehaviour
{
    // Define a private SerializeField for the cellphone menu.
    // GameObject referenace to the CellphoneMenuUI GameObject
    [SerializeField] private GameObject CellphoneMenuUI;

    // Define an integer property to store the number of correct matches needed.
    public int correctNeeded = default;

    // Define a float property to store the total time allotted for the mini-game.
    public float Timer = default;

    // Define a float property to store the total time for the mini-game, including the grace period.
    public float TimingSpace = default;

    // Define a float property to store the remaining time for the mini-game player.
    public float TimeElapsed = default;

    // Define a GameObject property to store the object representing current symbol icon.
    public GameObject IconObject = default;

    // Define a list of all possible StringHolder prefabs, each representing a "cutting section".
    public List<GameObject> stringHolderList = default;

    // Define a reference to the prefab of the current "cutting section".
    public GameObject StringHolder = default;

    // Define a reference to the prefab of the current "cutting section" monster.
    public GameObject stringMonster = default;

    // Define a GameObject property to store the prefab of the wrong mark UI element.
    public GameObject wrongMark = default;

    // Define a boolean property to tell the QTE when to change color.
    public bool changeColor = default;

    // Define a Vector2 type property to store the data of the starting size of the outer ring.
    private Vector2 startingSize = default;

    // Define a float property to serve as a referenece to lerp the color of the outer ring during the mini-game.
    private float t = 0;

    // Define a reference property of the RectTransform component of the script.
    private RectTransform QTETransform = default;

    //input
    private KeyCode m_choiceOneKey;
    private KeyCode m_choiceTwoKey;
    private KeyCode m_choiceThreeKey;

    private KeyCode m_choiceOnePad;
    private KeyCode m_choiceTwoPad;
    private KeyCode m_choiceThreePad;

    // Start is called before the first frame update and is 
    // called to initialize all references to properties and values of the script.
    void Start()
    {
        // Each choice is looked up once for both keyboard and gamepad, so either device can answer
        // an icon in KeyConfirm.
        m_choiceOneKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceOne", InputType.Keyboard);
        m_choiceTwoKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceTwo", InputType.Keyboard);
        m_choiceThreeKey = Singleton<InputManager>.Instance.FindKeyCode("ChoiceThree", InputType.Keyboard);

        m_choiceOnePad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceOne", InputType.Gamepad);
        m_choiceTwoPad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceTwo", InputType.Gamepad);
        m_choiceThreePad = Singleton<InputManager>.Instance.FindKeyCode("ChoiceThree", InputType.Gamepad);

        GetComponent<Image>().color = new Color32(255, 0, 0, 255);

        IconObject.SetActive(true);

        QTETransform = GetComponent<RectTransform>();

        // The starting size is kept so Reset can restore the ring and Update can work out how fast
        // to shrink it.
        startingSize = QTETransform.sizeDelta;
        changeColor = true;

        stringHolderIdentifier();
    }

    // Update is called once per frame and is
    // called to update the state of the script. With the exception of fixed interval intervals
    // that are handled by unity's update pipeline, code within this function will be run once per frame.
    private void Update()
    {
        // While paused, the clock, input, color and shrinking all stop, so an attempt resumes
        // where it left off.
        if (!PauseGame.Paused)
        {
            if (StringHolder != null)
            {
                // With a holder set, the count is read from its rope list every frame, so the
                // value Correct lowers is overwritten on the next frame.
                correctNeeded = StringHolder.GetComponent<AttachRope>().Attaches.Count;
            }

            TimeElapsed += Time.deltaTime;
            // Pressing nothing by the end of the window counts as a miss and starts a new attempt;
            // with Timer 2 and TimingSpace 0.5 that happens at 2.5 seconds.
            if (TimeElapsed >= Timer + TimingSpace)
            {
                Debug.Log("NO CUT");
                Reset();
            }

            KeyConfirm();

            ChangeColor();

            // The ring shrinks toward 35 by 35 over Timer seconds: starting at 200 by 200 with
            // Timer 2, it loses 82.5 units a second, reaches 35 just as the window opens, then
            // keeps shrinking through the grace time.
            QTETransform.sizeDelta -= (startingSize - new Vector2(35, 35)) / Timer * Time.deltaTime;
        }

        else
        {
            LeanTween.pause(gameObject);
        }
    }

    private void stringHolderIdentifier()
    {

        // Only the DormRoom frame takes a holder from the list; in any other frame the holder set
        // in the editor is kept.
        if (FrameMgr.Instance.m_activeFrame.FrameID == "DormRoom")
        {
            StringHolder = stringHolderList[0];
        }
    }

    // This method is called to change the color of the ring during the mini-game.
    private void ChangeColor()
    {
        // Color32.Lerp clamps t, so the ring reaches full green at Timer seconds and stays green
        // through the grace time.
        GetComponent<Image>().color = Color32.Lerp(Color.red, Color.green, t);
        t += Time.deltaTime / Timer;
    }

    // This method is called to reset the ring, its color, the icon and the timer for the next attempt,
    // and finishes the mini-game once no more correct matches are needed.
    private void Reset()
    {
        t = 0;

        changeColor = true;

        GetComponent<Image>().color = new Color32(255, 0, 0, 255);

        IconObject.SendMessage("RandomSprite");

        QTETransform.sizeDelta = startingSize;

        TimeElapsed = 0;

        // The game can end only here, so the last correct press finishes it in the same frame,
        // because Correct lowers the count just before KeyConfirm calls Reset.
        if (correctNeeded == 0)
        {
            Finish();
        }
    }

    // This method is called when the player makes the correct matching input within the correct timing section.
    private void Correct()
    {
        Debug.Log("CUT STRING");
        if (StringHolder != null)
        {
            StringHolder.GetComponent<AttachRope>().DetachRope();
        }
        correctNeeded -= 1;
    }

    private void KeyConfirm()
    {
        // Choice three matches icon 0, choice one matches icon 1 and choice two matches icon 2;
        // the three blocks differ only in key and icon number.
        if (Input.GetKeyDown(m_choiceThreeKey) || Input.GetKeyDown(m_choiceThreePad))
        {
            if (IconObject.GetComponent<IconIdentifier>().IconNumber == 0 && TimeElapsed > Timer)
            {
                Correct();
            }
            else
            {
                if (wrongMark != null)
                {
                    wrongMark.SetActive(true);
                    Invoke("WrongMarkSetFalse", 0.5f);
                }

                Debug.Log("NO CUT");
            }
            // Every press of a choice key, right or wrong, ends the attempt and sets the clock
            // back to zero, so a second press in the same window cannot count.
            Reset();
        }

        if (Input.GetKeyDown(m_choiceOneKey) || Input.GetKeyDown(m_choiceOnePad))
        {
            if (IconObject.GetComponent<IconIdentifier>().IconNumber == 1 && TimeElapsed > Timer)
            {
                Correct();
            }
            else
            {
                if (wrongMark != null)
                {
                    wrongMark.SetActive(true);
                    Invoke("WrongMarkSetFalse", 0.5f);
                }

                Debug.Log("NO CUT");
            }
            Reset();
        }

        if (Input.GetKeyDown(m_choiceTwoKey) || Input.GetKeyDown(m_choiceTwoPad))
        {
            if (IconObject.GetComponent<IconIdentifier>().IconNumber == 2 && TimeElapsed > Timer)
            {
                Correct();
            }
            else
            {
                if (wrongMark != null)
                {
                    wrongMark.SetActive(true);
                    Invoke("WrongMarkSetFalse", 0.5f);
                }

                Debug.Log("NO CUT");
            }
            Reset();
        }
    }

    private void WrongMarkSetFalse()
    {
        wrongMark.SetActive(false);
    }

    // The main finish method that is called upon the end of the mini game.
    private void Finish()
    {
        DialogueMgr.Instance.AddToDictionary("Strings", 1);
        DialogueMgr.Instance.AddToDictionary("Quest", 1);
        if (StringHolder != null)
        {
            stringMonster = StringHolder.GetComponent<AttachRope>().instantiatedMonster;
            StringHolder.GetComponent<BoxCollider2D>().isTrigger = true;
            Destroy(stringMonster);
        }
        LeanTween.moveLocalY(StringHolder, -0.626f, 2f);
        StringHolder = null;

        IconObject.SetActive(false);

        if (CellphoneMenuUI != null)
        {
            CellphoneMenuUI.SetActive(true);
        }

        // Turning this object off stops Update, so no more attempts run after the game ends.
        gameObject.SetActive(false);

        DialogueUIMgr.Instance.EnableCutsceneUI(false);
    }
}
