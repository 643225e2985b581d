/*
 * When any collider enters, or OnSwitch is called, hands control and the camera to the target
 * character, then deactivates this object 0.2 seconds later.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public Interactor m_targetCharacter;
    public UIElement uiElement;

    void OnTriggerEnter2D(Collider2D other)
    {
        OnSwitch();
    }

    public void OnSwitch()
    {
        Singleton<GameManager>.Instance.ChangeCharacter(m_targetCharacter);
        Singleton<CameraMgr>.Instance.SetCameraTarget(m_targetCharacter.transform);
        LeanTween.delayedCall(0.2f, DisableSelf);
    }

    void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
