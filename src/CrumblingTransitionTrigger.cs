/*
 * When the Crumble dialogue flag reaches 1, fades out and starts the cutscene after 2 seconds. It
 * fades back in 3 seconds later, and after another 2 seconds initialises both debris spawners and
 * the falling game.
 */
using UnityEngine;

using DialogueSystem;

public class CrumblingTransitionTrigger : MonoBehaviour {
    public Animator m_floorAnimator;
    public Cutscene m_cutscene;
    public DebrisSpawning m_debrisSpawning1;
    public DebrisSpawning m_debrisSpawning2;
    public FallingGame m_fallingGame;
    private bool runUpdate = true;

	// Update is called once per frame
	void Update () {
        if((int)Singleton<DialogueMgr>.Instance.GetFlagValue("Crumble")==1 && runUpdate)
        {
            runUpdate = false;
            Singleton<TransitionMgr>.Instance.PlayFadeOut();
            LeanTween.delayedCall(2f, BeginTransition);
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Fires on any collider entry with no guard, so the collapse animation is requested again
        // on every entry.
        m_floorAnimator.Play("FloorCollapse");
    }

    void BeginTransition()
    {
        m_cutscene.begin = true;
        LeanTween.delayedCall(3f, FadeIn);
    }

    void FadeIn()
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        LeanTween.delayedCall(2f, InitializeCrumblingWorld);
    }

    void InitializeCrumblingWorld()
    {
        m_debrisSpawning1.Init();
        m_debrisSpawning2.Init();
        m_fallingGame.Init();
    }
}
