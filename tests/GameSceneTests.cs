/*
 * Boots the game from the title and plays the opening through to Day 19. The first test registers
 * the game scene and loads scene 0, where any key must switch to scene 1 with its frame manager.
 * The second starts the game through Play.Game and samples the opening on one timeline, so each
 * Host.Run adds to the time already passed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : TestBase
{
    [Fact]
    public void AnyKeyOnTheTitleLoadsTheGameScene()
    {
        GameScene.Register();
        Host.LoadScene(0);
        Host.Run(1);
        // After a second on the title there is still no frame manager, so the game scene has not
        // loaded.
        Assert.Null(Object.FindObjectOfType<FrameMgr>());

        Host.Tap(KeyCode.Space);
        // The load lands on the step after the key.
        Host.Step();
        Assert.Equal(1, Host.ActiveSceneIndex);
        Assert.NotNull(Object.FindObjectOfType<FrameMgr>());
        Assert.Null(Object.FindObjectOfType<TitleScreen>());
    }

    [Fact]
    public void OpeningPansEachFrameThenTitleThenDay19()
    {
        Play.Game();
        var audio = AudioMgr2.Instance;
        Host.Run(4);
        Assert.Equal(CameraType.PanningCamera, CameraMgr.Instance.m_activeCameraType);
        Assert.Equal("Hallway", FrameMgr.Instance.m_activeFrame.FrameID);
        Assert.Equal("The dorm's hallway", Play.Text("PanCaption"));
        Assert.True(audio.m_audioSourceBGM.isPlaying);
        Assert.True(PauseGame.Paused);

        Host.Run(2);
        Assert.Equal("DormRoom", FrameMgr.Instance.m_activeFrame.FrameID);
        Assert.Equal("Kana's room", Play.Text("PanCaption"));
        // Six seconds in, the title image is partway through its fade, with alpha between 0.01 and
        // 0.5.
        float title = Play.Get<Image>("Title").color.a;
        Assert.InRange(title, 0.01f, 0.5f);

        Host.Run(12);
        Assert.Equal("FadeOut", Play.Get<Animator>("ScreenFader").CurrentState);
        Assert.True(PauseGame.Paused);

        // At 21 s the opening has handed over: follow camera, no pause, BGM stopped and ambience
        // playing.
        Host.Run(3);
        Assert.Equal(CameraType.PlayerFollowCamera, CameraMgr.Instance.m_activeCameraType);
        Assert.False(PauseGame.Paused || PauseGame.StartScreenPause);
        Assert.False(audio.m_audioSourceBGM.isPlaying);
        Assert.True(audio.m_audioSourceAmbience.isPlaying);
        Assert.Equal("SUMMER", Play.Text("SeasonCaption"));
        Assert.Equal("DAY 19", Play.Text("DayCaption"));
        Assert.Equal(new Vector3(-2.20f, -4.114f, 0), Play.KanaAt);
        Assert.False(Host.Named("KanaSitting").activeSelf);
        Assert.True(Host.Named("Cellphone").activeSelf);
        Assert.Equal("FadeIn", Play.Get<Animator>("ScreenFader").CurrentState);
        Assert.Equal("Guide", Play.Get<Animator>("Guide").CurrentState);

        // Eight seconds into Day 19 the guide animation runs in reverse.
        Host.Run(8);
        Assert.Equal("GuideReverse", Play.Get<Animator>("Guide").CurrentState);
        Assert.Equal(0, Host.ExceptionCount);
    }
}
