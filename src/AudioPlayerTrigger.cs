/*
 * Plays a named sound effect or music track when any 2D collider enters, then turns its own object
 * off 0.2 seconds later so it fires once.
 */
using UnityEngine;

public class AudioPlayerTrigger : MonoBehaviour 
{
    public AudioTriggerType m_audioTrigger;
    public string m_audioName;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(m_audioTrigger == AudioTriggerType.SFX)
        {
            Singleton<AudioMgr2>.Instance.playSFX(m_audioName);
        }

        if(m_audioTrigger == AudioTriggerType.BGM)
        {
            Singleton<AudioMgr2>.Instance.playBGM(m_audioName);
        }

        // A Stop trigger plays nothing and returns before scheduling, so it stays active.
        if(m_audioTrigger == AudioTriggerType.Stop)
        {
            return;
        }

        LeanTween.delayedCall(0.2f, DisableSelf);
    }

    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
