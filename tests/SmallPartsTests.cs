/*
 * Tests small standalone components on objects built in code: the coat's life counter, the caption
 * fader, the light that follows Kana, random icon picks, the ending caption, the timed wake-up
 * prompt and the test door that knocks. Each test sets public or private fields directly and
 * advances time with Host.Run or Host.Step. It then reads the results back from the components.
 * Some scripts are added only to check that they run without logging an exception.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPartsTests : TestBase
{
    /// <summary>
    /// Makes a UI Text on its own object, white with the given alpha, for the fade scripts to
    /// drive.
    /// </summary>
    static Text Caption(float alpha)
    {
        var caption = new GameObject("Caption").AddComponent<Text>();
        caption.color = new Color(1, 1, 1, alpha);
        return caption;
    }

    [Fact]
    public void CoatFaderLightIconsAndEmptyScriptsWork()
    {
        var coat = new GameObject("Coat").AddComponent<HeavyCoat>();
        var fader = Caption(1).gameObject.AddComponent<TextFader>();
        fader.startFade = 1;
        var kana = new GameObject("Kana");
        var light = new GameObject("Light").AddComponent<LightFollowPlayer>();
        light.player = kana;
        // A fixed seed makes the icon picks repeatable from run to run.
        Random.InitState(9);
        var icons = new[] { new Sprite(), new Sprite(), new Sprite() }.ToList();
        var identifiers = Enumerable.Range(0, 12).Select(i => new GameObject("Icon", typeof(Image)).AddComponent<IconIdentifier>()).ToList();
        identifiers.ForEach(identifier => identifier.Icons = icons);
        new GameObject("Test").AddComponent<TEST>();
        new GameObject("Switch").AddComponent<WDay1SwitchTrigger>();

        // Life is capped at 100, so two additions of 60 give 100, not 120.
        coat.addLife(60);
        coat.addLife(60);
        Assert.Equal(100, coat.getLifeValue());
        coat.subtractLife(30);
        Assert.Equal(70, coat.LifeValue);
        // Subtracting more than is left stops at 1 rather than going to zero or below.
        coat.subtractLife(500);
        Assert.Equal(1, coat.getLifeValue());

        // With startFade at 1, the caption is still fully opaque at 0.9 s, partly faded at 1.4 s,
        // and gone by 3.4 s.
        Host.Run(0.9f);
        Assert.Equal(1, fader.GetComponent<Text>().color.a);
        // The light is checked after Kana moves, to see that it follows her to the new spot.
        kana.transform.position = new Vector3(3, -4, 0);
        Host.Run(0.5f);
        Assert.InRange(fader.GetComponent<Text>().color.a, 0.7f, 0.9f);
        Assert.Equal(kana.transform.position, light.transform.position);
        Host.Run(2);
        Assert.Equal(0, fader.GetComponent<Text>().color.a);

        // Each icon's Image shows the sprite at its own IconNumber in the shared list. With this
        // seed, the twelve picks cover all three sprites.
        Assert.All(identifiers, identifier => Assert.Same(icons[identifier.IconNumber], identifier.GetComponent<Image>().sprite));
        Assert.Equal(3, identifiers.Select(identifier => identifier.IconNumber).Distinct().Count());
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void EndingCaptionFadesInHoldsThenFadesOutPerPanFrame()
    {
        var caption = Caption(0);
        var display = caption.gameObject.AddComponent<TextDisplayEnd>();
        // Private fields are set through Host.Set, and both pan frames share the same startFade
        // and fadeOutSpeed.
        Host.Set(display, "m_textDisplay", caption);
        Host.Set(display, "panTextDataList", new[] { "Dock", "Grave" }.Select(id =>
            new CameraPanTextData { frameID = id, startFade = 2, fadeOutSpeed = 0.05f }).ToList());
        Host.Step();

        // After the Dock frame is chosen and the text is set, the caption is near full alpha at
        // 1.9 s. By 2.5 s it has fully faded and nextFrame is set.
        display.textFade("Dock");
        display.displayText("THE END");
        Host.Run(1.9f);
        Assert.Equal("THE END", caption.text);
        Assert.InRange(caption.color.a, 0.99f, 1.03f);
        Host.Run(0.6f);
        Assert.Equal(0, caption.color.a);
        Assert.True(display.nextFrame);

        // From alpha 0, the Grave frame brings the caption to about half in 0.5 s.
        display.textFade("Grave");
        Host.Run(0.5f);
        Assert.InRange(caption.color.a, 0.49f, 0.51f);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void WakeUpShowsAfterTwelveAndAHalfSecondsAtIndexFourAndSpaceMovesItAway()
    {
        // The index is SceneMgr's current spawn point index, which LoadFrame sets.
        new GameObject("Kana", typeof(Rigidbody2D), typeof(CharacterMovement));
        var scenes = new GameObject("SceneMgr").AddComponent<SceneMgr>();
        scenes.GetComponent<Fader>().img = new GameObject("Black").AddComponent<Image>();
        Host.Set(scenes, "spawnPoints", Enumerable.Range(0, 5).Select(i => new GameObject("Spawn" + i).transform).ToList());
        var wakeUp = new GameObject("WakeUp");
        wakeUp.SetActive(false);
        new GameObject("Temp").AddComponent<TempScriptWakeUp>().wakeUp = wakeUp;
        Host.Step();

        // 12.3 s at index 4 is not yet enough.
        scenes.LoadFrame(4);
        Host.Run(12.3f);
        Assert.False(wakeUp.activeSelf);
        // Time spent at index 2 still counts: after 13.3 s in all, a single frame back at index 4
        // shows the prompt.
        scenes.LoadFrame(2);
        Host.Run(1);
        Assert.False(wakeUp.activeSelf);
        scenes.LoadFrame(4);
        Host.Step();
        Assert.True(wakeUp.activeSelf);

        // Space does not hide the prompt. It stays active and is moved far off to (9999, 9999,
        // 9999).
        Host.Tap(KeyCode.Space);
        Host.Step();
        Assert.True(wakeUp.activeSelf);
        Assert.Equal(new Vector3(9999, 9999, 9999), wakeUp.transform.position);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void TestInteractorKnocksOnlyWhileSomethingIsInRange()
    {
        var knock = SoundTests.Audio("DoorKnock").m_SFXAudios[1];
        // Made first, the door hears the entry before the Interactor asks whether it is Active.
        var door = new GameObject("Door", typeof(BoxCollider2D)).AddComponent<InteractorTEST>();
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        var kana = new GameObject("Kana", typeof(Rigidbody2D), typeof(BoxCollider2D));
        kana.transform.position = new Vector3(5, 0, 0);
        Host.Set(kana.AddComponent<Interactor>(), "m_prompt", new GameObject("Prompt"));
        Host.Step();

        // Kana starts out of range, steps into the door at x 0, then goes out again. Only while
        // she is inside does the door report Active and E play the knock.
        foreach (float x in new[] { 5, 0, 5 })
        {
            kana.transform.position = new Vector3(x, 0, 0);
            Host.Step();
            Assert.Equal(x == 0, door.Active());
            Host.Tap(KeyCode.E);
            Assert.Equal(x == 0, knock.source.isPlaying);
            // Stopping the sound each pass keeps a knock from one pass from showing in the next.
            knock.source.Stop();
        }
        Assert.Equal(0, Host.ExceptionCount);
    }
}
