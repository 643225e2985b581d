/*
 * When interacted with, it pauses the start screen and plays a knock sound, then hides this object
 * after 0.2 seconds. After 1.4 seconds it plays the door sound, fades in, activates the game
 * manager's object and lifts the pause.
 */
using DialogueSystem;
using UnityEngine;

public class ATestScript : BaseUI
{
    public override void Interact(Interactor source)
    {
        Debug.Log("knock knock");
        PauseGame.StartScreenPause = true;
        Singleton<AudioMgr2>.Instance.playSFX("DoorKnock");
        LeanTween.delayedCall(1.4f, ActivateMomo);
        LeanTween.delayedCall(0.2f, DisableSelf);
    }

    void ActivateMomo()
    {
        Singleton<AudioMgr2>.Instance.playSFX("DoorSFX");
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        Singleton<GameManager>.Instance.ActivateGameObject();
        PauseGame.StartScreenPause = false;
    }
    
    void DisableSelf()
    {
        this.gameObject.SetActive(false);
    }
}
