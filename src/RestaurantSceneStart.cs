/*
 * On interaction, sets the start-screen pause flag, fades out, hides the cellphone and sets
 * "MomoSpeak" to 4. After 4 s it shows the food, seats Kana, hides the shadow, moves the
 * interacting object to a fixed spot and fades in. At 4.5 s it begins the cutscene.
 */
using DialogueSystem;
using UnityEngine;

public class RestaurantSceneStart : BaseUI
{
    private bool m_isInRange;
    public Animator m_kanaAnimator;
    public Cutscene m_cutscene;
    public GameObject m_parfait;
    public GameObject m_cake;
    public GameObject m_shadow;
    private Collider2D m_collider;
    private GameObject m_gameObject;
    public GameObject Cellphone;

    private void Awake()
    {
        m_collider = GetComponent<Collider2D>();
    }

    public override void Interact(Interactor source)
    {
        PauseGame.StartScreenPause = true;
        // The collider is disabled at once, so later physics contacts with this object stop.
        m_collider.enabled = false;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        Cellphone.SetActive(false);
        // The interactor's GameObject is kept so BeginPlayFadeIn can move it while the screen is
        // dark.
        m_gameObject = source.gameObject;
        Singleton<DialogueMgr>.Instance.AddToDictionary("MomoSpeak",4);
        Invoke("BeginPlayFadeIn", 4f);
        // Both delays start now, so the cutscene begins 0.5 s after the fade-in. Invoke finds
        // methods by their string names, which must match.
        Invoke("BeginCutScene", 4.5f);
    }

    void BeginCutScene()
    {
        m_cutscene.begin = true;
    }

    void ActivateFood()
    {
        m_parfait.SetActive(true);
        m_cake.SetActive(true);
    }
    void BeginPlayFadeIn()
    {
        ActivateFood();
        m_kanaAnimator.Play("SittingRight");
        m_shadow.SetActive(false);
        // This is a fixed world-space position, whatever spot the interactor stood on.
        m_gameObject.transform.position = new Vector3(-0.683f, -0.246f, 0f);
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
    }
    void BeginPlayIdle()
    {
        m_kanaAnimator.Play("Idle");
    }
    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
