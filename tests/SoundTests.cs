/*
 * Tests AudioMgr2 and the audio triggers on a sound manager built in code rather than taken from
 * the scene. Audio always puts the "Walk" effect first, so the effects a test asks for start at
 * index 1 of m_SFXAudios. Host.StartScene is called before the tests touch m_audioSourceAmbience
 * and the other sources. The zone triggers are driven by moving a Kana body into each box and
 * letting frames run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : TestBase
{
    /// <summary>The sound manager with the "Walk" effect its Init needs, the given effects and the music box.</summary>
    internal static AudioMgr2 Audio(params string[] effects)
    {
        var audio = new GameObject("AudioMgr2").AddComponent<AudioMgr2>();
        // Walk is prepended, so every effect passed in ends up one index later.
        audio.m_SFXAudios = effects.Prepend("Walk").Select(name =>
            new SFXAudioData { SFXName = name, SFXAudioClip = new AudioClip { name = name }, SFXVolume = 1, SFXPitch = 1 }).ToArray();
        audio.m_BGMAudios = new[] { new BGMAudioData { BGMName = "MusicBox", BGMAudioClip = new AudioClip(), BGMVolume = 0.5f } };
        return audio;
    }

    /// <summary>
    /// Builds a trigger box at x that plays or stops the named sound when entered.
    /// </summary>
    static GameObject Trigger(AudioTriggerType type, string name, float x)
    {
        var zone = new GameObject(name, typeof(BoxCollider2D));
        zone.transform.position = new Vector3(x, 0, 0);
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        var trigger = zone.AddComponent<AudioPlayerTrigger>();
        trigger.m_audioTrigger = type;
        trigger.m_audioName = name;
        return zone;
    }

    [Fact]
    public void TriggersPlayTheirEffectOrMusicOnceAndTheDoorSounds()
    {
        var audio = Audio("DoorSFX");
        var effect = Trigger(AudioTriggerType.SFX, "DoorSFX", 0);
        var music = Trigger(AudioTriggerType.BGM, "MusicBox", 5);
        var stop = Trigger(AudioTriggerType.Stop, "", 10);
        var door = new GameObject("Door").AddComponent<AudioSource>();
        audio.audioDoor = door;
        var kana = new GameObject("Kana", typeof(Rigidbody2D), typeof(BoxCollider2D));
        kana.transform.position = new Vector3(-5, 0, 0);
        Host.StartScene();
        // The ambience is started by hand so the Stop trigger has something to stop.
        audio.m_audioSourceAmbience.Play();

        // Kana is put straight into each box in turn. The SFX and BGM boxes switch themselves off
        // within 0.2 s, while the Stop box stays active.
        foreach (var zone in new[] { effect, music, stop })
        {
            kana.transform.position = zone.transform.position;
            Host.Step();
            Assert.True(zone.activeSelf);
            Host.Run(0.2f);
            Assert.Equal(zone == stop, zone.activeSelf);
        }
        Assert.True(audio.m_SFXAudios[1].source.isPlaying);
        Assert.True(audio.m_audioSourceBGM.isPlaying);
        Assert.False(audio.m_audioSourceAmbience.isPlaying);

        // playAudio on a fresh AudioSrcObject plays the manager's door source.
        new GameObject("DoorAnimation").AddComponent<AudioSrcObject>().playAudio();
        Assert.True(door.isPlaying);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void AmbiencePerFrameWeatherOnlyWithoutMusicEffectPitchAndWalkSpeeds()
    {
        var room = new GameObject("Room").AddComponent<Frame>();
        var yard = new GameObject("Yard").AddComponent<Frame>();
        var rain = new AudioClip();
        var audio = Audio("Sleep");
        audio.m_SFXAudios[1].SFXPitch = 0.8f;
        audio.m_ambientAudios = new[] { new AmbientAudioData { activeFrame = room, ambientAudioClip = new AudioClip(), ambientVolume = 0.3f } };
        audio.m_weatherAudios = new[] { new WeatherAudioData { weatherName = "Rain", weaterAudioClip = rain, weatherVolume = 0.6f } };
        Host.StartScene();
        var ambience = audio.m_audioSourceAmbience;

        // Ambient audio is chosen by frame. The room has an entry, so its clip plays at volume
        // 0.3. The yard has none, so the ambience stops.
        audio.playAmbient(room);
        Assert.True(ambience.isPlaying);
        Assert.Same(audio.m_ambientAudios[0].ambientAudioClip, ambience.clip);
        Assert.Equal(0.3f, ambience.volume);
        audio.playAmbient(yard);
        Assert.False(ambience.isPlaying);

        // Weather plays on its own. Once music is playing, a weather request still sets the clip
        // but stays silent.
        audio.playWeatherAudio("Rain");
        Assert.True(audio.m_audioSourceWeather.isPlaying);
        audio.playBGM("MusicBox");
        audio.playWeatherAudio("Rain");
        Assert.False(audio.m_audioSourceWeather.isPlaying);
        Assert.Same(rain, audio.m_audioSourceWeather.clip);

        // The source starts with the pitch from its data, 0.8.
        var sleep = audio.m_SFXAudios[1].source;
        Assert.Equal(0.8f, sleep.pitch);
        // A pitch given to playSFX stays on the source, so the later call with no pitch still
        // plays at 1.5.
        audio.playSFX("Sleep", 1.5f);
        audio.playSFX("Sleep");
        Assert.True(sleep.isPlaying);
        Assert.Equal(1.5f, sleep.pitch);

        // Walking pitch follows speed: 1.3 at speed 1, back to 1 at speed 0, with the Walk clip
        // still playing.
        audio.PlayWalk(1);
        Assert.Equal(1.3f, audio.audioWalk.pitch);
        audio.PlayWalk(0);
        Assert.Equal(1f, audio.audioWalk.pitch);
        Assert.True(audio.audioWalk.isPlaying);
        Assert.Same(audio.m_SFXAudios[0].SFXAudioClip, audio.audioWalk.clip);
    }
}
