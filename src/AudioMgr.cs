/*
 * Keeps inspector tables of named ambience, music, weather and effect clips. It plays them through
 * AudioSources that it adds to its own GameObject, and other scripts reach it through Instance.
 * Awake runs Init, which creates the shared looping sources and one source per effect; the play
 * methods depend on those sources. Each play method finds its entry with Array.Find, by name or by
 * Frame, and then sets the clip and volume on the shared source. Only playAmbient checks for a
 * missing entry.
 */
using System;
using UnityEngine;

[System.Serializable]

public class SFXAudioData
{
  public string SFXName;
  public AudioClip SFXAudioClip;

  /// <summary>
  /// Filled in by Init. Hidden from the inspector because it only exists at runtime.
  /// </summary>
  [HideInInspector]
  public AudioSource source;

  [Range(0.0f, 1f)]
  public float SFXVolume;

  [Range(-2f, 2f)]
  public float SFXPitch;
  public bool loop;
}

[System.Serializable]

public class BGMAudioData
{
  public string BGMName;
  public AudioClip BGMAudioClip;

  [Range(0.0f, 1f)]
  public float BGMVolume;
}

[System.Serializable]

public class AmbientAudioData
{
  public string frameID;
  public Frame activeFrame;
  public AudioClip ambientAudioClip;

  [Range(0.0f, 1f)]
  public float ambientVolume;
}

[System.Serializable]

public class WeatherAudioData
{
  public string weatherName;
  public Frame activeFrame;
  public AudioClip weaterAudioClip;

  [Range(0.0f, 1f)]
  public float weatherVolume;
}

public class AudioMgr2 : Singleton<AudioMgr2>
{
  public AmbientAudioData[] m_ambientAudios;
  public BGMAudioData[] m_BGMAudios;
  public SFXAudioData[] m_SFXAudios;
  public WeatherAudioData[] m_weatherAudios;

	public AudioSource m_audioSourceAmbience;
	public AudioSource m_audioSourceBGM;
  public AudioSource m_audioSourceWeather;

	public AudioSource audioWalk;
	public AudioSource audioDoor;

	/// <summary>
	/// Each call adds a new component. The returned reference is the only handle this class keeps
	/// to it.
	/// </summary>
	public AudioSource AddAudio(AudioClip clip, bool loop, bool playAwake, float vol)
	{
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip;
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = vol;
		return newAudio;
	}

  public void Awake()
  {
    Init();
  }

	public void Init()
	{
    // An SFX entry named "Walk" is required. audioWalk reuses its clip at a fixed volume of 0.2,
    // not its SFXVolume.
    SFXAudioData walkAudio = Array.Find(m_SFXAudios, sound => sound.SFXName == "Walk");

		// These sources start without a clip; the play methods assign one later.
		m_audioSourceAmbience = AddAudio(null, true, true, 0.8f);
		m_audioSourceBGM = AddAudio(null, true, true, 0.5f);
    m_audioSourceWeather = AddAudio(null, true, true, 0.8f);

    audioWalk = AddAudio(walkAudio.SFXAudioClip, true, false, 0.2f);

    // Each effect gets its own source so effects can overlap. Settings are copied once, so later
    // edits to the data are not picked up.
    foreach (SFXAudioData s in m_SFXAudios)
    {
        s.source = gameObject.AddComponent<AudioSource>();
        s.source.clip = s.SFXAudioClip;
        s.source.volume = s.SFXVolume;
        s.source.playOnAwake = false;
        s.source.loop = s.loop;
        s.source.pitch = s.SFXPitch;
    }
	}

  public void playWeatherAudio(string weatherName)
  {
    WeatherAudioData tempWeatherAudio = Array.Find(m_weatherAudios, sound => sound.weatherName == weatherName);

    m_audioSourceWeather.Stop();

    m_audioSourceWeather.volume = tempWeatherAudio.weatherVolume;
    m_audioSourceWeather.clip = tempWeatherAudio.weaterAudioClip;

		// Weather only starts while no music is playing. Otherwise the new clip is loaded but left
		// stopped.
		if (!m_audioSourceBGM.isPlaying)
			m_audioSourceWeather.Play();
  }

  public void playAmbient(Frame activeFrame)
  {
    m_audioSourceAmbience.Stop();

    // If no entry matches, ambience stays stopped after the Stop above.
    AmbientAudioData tempAmbientAudio = Array.Find(m_ambientAudios, sound => sound.activeFrame == activeFrame);

    if (tempAmbientAudio == null)
    {
      return;
    }

    m_audioSourceAmbience.clip = tempAmbientAudio.ambientAudioClip;
    m_audioSourceAmbience.volume = tempAmbientAudio.ambientVolume;

    // Stop was called above, so this always starts playback.
    if (!m_audioSourceAmbience.isPlaying)
      m_audioSourceAmbience.Play();
  }

  public void playBGM(string bgmName)
  {
    BGMAudioData tempBGMAudio = Array.Find(m_BGMAudios, sound => sound.BGMName == bgmName);

    // Starting music stops ambience but leaves weather untouched.
    m_audioSourceAmbience.Stop();

    m_audioSourceBGM.volume = tempBGMAudio.BGMVolume;
    m_audioSourceBGM.clip = tempBGMAudio.BGMAudioClip;

		if (!m_audioSourceBGM.isPlaying)
			m_audioSourceBGM.Play();
  }

  public void playSFX(string sfxName)
  {
    SFXAudioData s = Array.Find(m_SFXAudios, sound => sound.SFXName == sfxName);
    s.source.Play();
  }

  public void playSFX(string sfxName, float pitch)
  {
    SFXAudioData s = Array.Find(m_SFXAudios, sound => sound.SFXName == sfxName);
    s.source.Play();
    // Pitch is set after Play and stays on the source, so later plain playSFX calls keep it.
    s.source.pitch = pitch;
  }

  public void setPitch(string sfxName, float pitch)
  {
    SFXAudioData s = Array.Find(m_SFXAudios, sound => sound.SFXName == sfxName);
    s.source.pitch = pitch;
  }

	/// <summary>
	/// 0 gives walk pitch 1 and 1 gives run pitch 1.3; any other value keeps the last pitch. Play
	/// restarts the loop from the beginning.
	/// </summary>
	public void PlayWalk(int isRunning)
	{
		if (isRunning == 0)
		{
			audioWalk.pitch = 1f;
		}
		if (isRunning == 1)
		{
			audioWalk.pitch = 1.3f;
		}

		audioWalk.Play();
	}

  public AudioClip GetSFXAudioClip(string sfxName)
  {
    SFXAudioData s = Array.Find(m_SFXAudios, sound => sound.SFXName == sfxName);
    return s.SFXAudioClip;
  }
}
