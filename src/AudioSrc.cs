/*
 * Plays looping footsteps for the CharacterMovement on this object, using two sources of its own.
 * Both use the manager's "Walk" clip: walking at volume 0.1 and pitch 1, running at 0.2 and pitch
 * 1.3. Awake needs AudioMgr2.Instance already set up.
 */
using UnityEngine;

public class AudioSrc : MonoBehaviour
{
  private CharacterMovement cm;
  private AudioSource m_walk;
  private AudioSource m_run;
  private AudioClip m_walkAudio;

  private void Awake()
  {
    cm = GetComponent<CharacterMovement>();

    m_walkAudio = AudioMgr2.Instance.GetSFXAudioClip("Walk");

    m_walk = AddAudio(m_walkAudio, true, false, 0.1f, 1f);
    m_run = AddAudio(m_walkAudio, true, false, 0.2f, 1.3f);
  }

  private void Update()
  {
    PlayFootsteps();
  }

  public AudioSource AddAudio(AudioClip clip, bool loop, bool playAwake, float vol, float pitch)
	{
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip;
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = vol;
    newAudio.pitch = pitch;
		return newAudio;
	}

  private void PlayFootsteps()
  {
    if (!cm.IsIdle)
    {
      // Only a speed of exactly 10 or 20 switches sources; any other speed leaves the current one
      // running. The isPlaying checks keep the loop from restarting every frame.
      if (cm.Speed == 10 && !m_walk.isPlaying)
      {
        if (m_run.isPlaying)
        {
          m_run.Stop();
        }
        m_walk.Play();
      }
      if (cm.Speed == 20 && !m_run.isPlaying)
      {
        if (m_walk.isPlaying)
        {
          m_walk.Stop();
        }
        m_run.Play();
      }
    }
    else
    {
      m_run.Stop();
      m_walk.Stop();
    }
  }
}
