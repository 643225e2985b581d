/*
 * Tracks the player's remaining life during the nightmare and shows it through lights, a fire
 * sprite and a darkness overlay that shrink as life drops. The sequence starts when
 * isStartNightmare is set from outside, which after one second enlarges the darkness and turns
 * every light on. Each blob that touches the trigger subtracts its damage and is destroyed; at
 * life three or below, DiminishLight steps the visuals down. At zero, the player goes through
 * black and wake-up transitions, then play moves to another character and spawn point with the
 * next-day text.
 */
using System.Collections.Generic;
using UnityEngine;

public class DarknessMeter : MonoBehaviour
{
    public GameObject Darkness;
    public List<GameObject> Light;
    public List<RectTransform> Insults;
    public Collider2D Sight;
    public Color dimLight;
    public GameObject fire;
    /// <summary>
    /// Also read by SpawnBlob, which stops spawning once it is zero or less. DiminishLight reacts
    /// only when Life equals 3, 2, 1 or 0.
    /// </summary>
    public int Life;
    public bool isStartNightmare;
    public GameObject Cellphone;
    public Interactor m_momo;
    public SpawnPoint m_target;
    public SpriteRenderer m_kana;
    /// <summary>
    /// True until the first Update that sees the Nightmare frame, so the cellphone is hidden only
    /// once.
    /// </summary>
    bool onStartNightmare;
    // Start is called before the first frame update
    void Start()
    {
        onStartNightmare = true;
        isStartNightmare = false;
        // Starting place and size of the darkness and fire; at zero life the darkness tweens back
        // to this spot.
        Darkness.transform.localPosition = new Vector2(0.075f, -0.045f);
        Darkness.transform.localScale = new Vector2(0.6f, 0.6f);
        fire.transform.localScale = new Vector2(0.6f, 0.6f);

        for (int i = 0; i < Light.Count; i++)
        {
            Light[i].SetActive(false);
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {

        // The blob needs BlobHealth, BlobCheck and BlobMovement; a disabled BlobCheck, which
        // StopBlob sets on normal blobs, lets it pass without harm. While Life stays above
        // Light.Count, only the number drops. Example: Life 5 with three lights and damage 2 gives
        // 3 and triggers the first visual step.
        if (other.GetComponent<BlobHealth>() && other.GetComponent<BlobCheck>().isActiveAndEnabled && Life > 0)
        {
            Life -= other.GetComponent<BlobMovement>().damage;
            if (Life <= Light.Count)
                DiminishLight();
            Destroy(other.gameObject);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<FrameMgr>.Instance.m_activeFrame.FrameID == "Nightmare" && onStartNightmare)
        {
            if (Cellphone != null)
            {
                Cellphone.SetActive(false);
            }
            onStartNightmare = false;
        }

        // Invoke delays StartDarkness by one second; clearing the flag right away keeps later
        // frames from scheduling it again.
        if (isStartNightmare)
        {
            Invoke("StartDarkness", 1f);
            isStartNightmare = false;
        }
    }

    /// <summary>
    /// Tells CharacterMovement the lantern is carried, grows the darkness over two seconds and
    /// turns every light on.
    /// </summary>
    void StartDarkness()
    {
        GetComponent<CharacterMovement>().IsWithLantern = true;
        LeanTween.moveLocal(Darkness, new Vector2(0.15f, -0.15f), 2);
        LeanTween.scale(Darkness, new Vector3(1.6f, 1.6f, 1f), 2);
        fire.GetComponent<SpriteRenderer>().color = Color.white;
        SetActiveLight();
        isStartNightmare = false;
    }
    void SetActiveLight()
    {
        for (int i = 0; i < Light.Count; i++)
        {
            Light[i].SetActive(true);
        }
    }

    /// <summary>
    /// Each step fades in the insult at index Life if there is one, shrinks the fire and moves and
    /// scales the darkness over two seconds. At 3 and 2 it disables and removes the light at Life -
    /// 1, so with three lights the list goes from three to two to one, and Light[0] is left for the
    /// dim and black tweens at 1 and 0; the list therefore needs at least three lights.
    /// </summary>
    void DiminishLight()
    {
        if (Life == 3)
        {
            if (Insults.Count > Life && Insults[Life] != null)
                LeanTween.alphaText(Insults[Life], 1, 2);
            fire.transform.localScale = new Vector2(0.5f, 0.5f);
            Light[Life - 1].SetActive(false);
            Light.RemoveAt(Life - 1);
            LeanTween.moveLocal(Darkness, new Vector2(0.15f, -0.15f), 2);
            LeanTween.scale(Darkness, new Vector3(1.33f, 1.33f, 1f), 2);
        }
        else if (Life == 2)
        {
            if (Insults.Count > Life && Insults[Life] != null)
                LeanTween.alphaText(Insults[Life], 1, 2);
            fire.transform.localScale = new Vector2(0.4f, 0.4f);
            Light[Life - 1].SetActive(false);
            Light.RemoveAt(Life - 1);
            LeanTween.moveLocal(Darkness, new Vector2(0.12f, -0.05f), 2);
            LeanTween.scale(Darkness, new Vector3(0.98f, 0.98f, 1f), 2);
        }
        else if (Life == 1)
        {
            if (Insults.Count > Life && Insults[Life] != null)
                LeanTween.alphaText(Insults[Life], 1, 2);
            fire.transform.localScale = new Vector2(0.2f, 0.2f);
            Invoke("DimLight", 2f);
            LeanTween.moveLocal(Darkness, new Vector2(0.075f, -0.02f), 2);
            LeanTween.scale(Darkness, new Vector3(0.6f, 0.6f, 1f), 2);
        }
        else if (Life == 0)
        {
            if (Insults.Count > Life && Insults[Life] != null)
                LeanTween.alphaText(Insults[Life], 1, 2);
            fire.transform.localScale = new Vector2(0f, 0f);
            LeanTween.moveLocal(Darkness, new Vector2(0.075f, -0.045f), 2);
            LeanTween.color(Light[0], Color.black, 2);
            // The 2.2 s wait lets the two-second fade to black finish first.
            Invoke("WakeUp", 2.2f);
        }
    }
    void DimLight()
    {
        LeanTween.color(Light[0], dimLight, 1);
    }
    /// <summary>
    /// Hides lights and insults, pauses the game so SpawnBlob stops its timer, shows the black
    /// transition and removes the lantern, then after two seconds moves on to GoToWakeUp. Disabling
    /// this component stops its Update.
    /// </summary>
    public void WakeUp()
    {
        Debug.Log("Wake UP");
        for (int i = 0; i < Light.Count; i++)
        {
            Light[i].SetActive(false);
        }
        for (int i = 0; i < Insults.Count; i++)
        {
            Insults[i].gameObject.SetActive(false);
        }
        PauseGame.Paused = true;
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Black);
        GetComponent<CharacterMovement>().IsWithLantern = false;
        GetComponent<Animator>().SetBool("Lantern", false);
        Darkness.SetActive(false);
        LeanTween.delayedCall(2, GoToWakeUp);
        this.enabled = false;
    }
    /// <summary>
    /// Shows the wake-up shot, starts BeginPlayFadeOut at 8 s and BeginChangeFrame at 10 s, two
    /// seconds later.
    /// </summary>
    public void GoToWakeUp()
    {
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(0.9f);
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Wakeup);
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        LeanTween.delayedCall(8f, BeginPlayFadeOut);
        LeanTween.delayedCall(10, BeginChangeFrame);
    }
    public void GoToBlack()
    {
        Singleton<CameraMgr>.Instance.GoToTransition(GameTransitionType.Black);
    }
    public void ActivateFollow()
    {
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        if (Cellphone != null)
        {
            Cellphone.SetActive(true);
        }
    }
    void BeginPlayFadeOut()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
    }
    /// <summary>
    /// Moves play to m_target with the m_momo interactor, returns to the follow camera, shows the
    /// next-day text and lifts the pause set in WakeUp.
    /// </summary>
    void BeginChangeFrame()
    {
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1f);
        Singleton<FrameMgr>.Instance.ChangeSequence(m_target);
        Singleton<GameManager>.Instance.ChangeCharacter(m_momo);
        Singleton<CameraMgr>.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
        Singleton<TransitionMgr>.Instance.NextDayText();
        Singleton<TransitionMgr>.Instance.PlayTextFade();
        if (Cellphone != null)
        {
            Cellphone.SetActive(true);
        }
        PauseGame.Paused = false;
    }
}
