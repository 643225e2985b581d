/*
 * Builds the lantern, rope and falling minigames from bare objects in a running scene and drives
 * them with key taps and stepped time. Make and Box give objects a position and a trigger box, Set
 * fills their fields as the inspector would, and Host turns objects into prefabs for blobs, ropes
 * and debris. Until steps frame by frame until a condition holds, so waits on random timings end
 * as soon as they can. The tests that begin on Day 19 end by checking flags, the pause, the day
 * caption and that nothing was thrown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DialogueMgr = DialogueSystem.DialogueMgr;
using DialogueUIMgr = DialogueSystem.DialogueUIMgr;
using Object = UnityEngine.Object;

public class MinigameTests : TestBase
{
    /// <summary>At (x, y), with a trigger box of that size unless 0.</summary>
    static GameObject Make(string name, float x = 0, float y = 0, float box = 0, params Type[] types)
    {
        // The type list goes to the GameObject constructor, so those components exist before any
        // field is set.
        var go = new GameObject(name, types);
        go.transform.position = new Vector3(x, y);
        if (box > 0) Box(go, box);
        return go;
    }

    /// <summary>Day 19, past the 0.1 s in which the dialogue UI still counts as up.</summary>
    static GameObject Day19()
    {
        Play.Day19();
        Host.Run(0.2f);
        return Host.Named("Kana");
    }

    static BoxCollider2D Box(GameObject go, float size, bool trigger = true)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    static void Until(Func<bool> done)
    {
        // At most 3000 steps. The assertion after the loop fails the test if done never became
        // true.
        for (int i = 0; i < 3000 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    /// <summary>Sets fields as the inspector does.</summary>
    static T Set<T>(T target, params (string member, object value)[] fields) where T : class
    {
        foreach (var (member, value) in fields) Host.Set(target, member, value);
        return target;
    }

    static void Lantern(GameObject kana, float size, float offset)
    {
        var lantern = Make("Lantern");
        lantern.transform.SetParent(kana.transform, false);
        // The light box is offset along x from Kana. For example, size 2 with offset 1.5 covers x
        // from 0.5 to 2.5 on her right.
        Box(lantern, size).offset = new Vector2(offset, 0);
        Set(lantern.AddComponent<StopBlob>(), ("player", kana), ("damage", 0.25f));
    }

    static GameObject Blob(float x = 0, float y = 0, float health = 1)
    {
        // Each blob has a 0.5 trigger box and a BlobCheck. Speed 2 is the pace the lantern test
        // expects once the light lets a blob go.
        var blob = Make("Blob", x, y, 0.5f, typeof(BlobCheck));
        Set(blob.AddComponent<BlobHealth>(), ("m_health", health));
        Set(blob.AddComponent<BlobMovement>(), ("speed", 2), ("weight", 1), ("damage", 1));
        return blob;
    }

    [Fact]
    public void LampStartsTheNightmareUntilTheBlobsPutTheLightOut()
    {
        var kana = Day19();
        Lantern(kana, 2, 1.5f);
        // The meter's three lights. The test expects lights[2] to go off first, when Life drops
        // from 4 to 3, and lights[0] after Life reaches 0.
        var lights = Enumerable.Range(0, 3).Select(i => Make("Light" + i, 0, 0, 0, typeof(SpriteRenderer))).ToList();
        var momo = Set(Host.Named("Momo").AddComponent<Interactor>(), ("m_prompt", Make("Momo.Prompt")));
        var meter = Set(kana.AddComponent<DarknessMeter>(), ("Darkness", Make("Darkness")), ("fire", Make("Fire", 0, 0, 0, typeof(SpriteRenderer))),
            ("Light", lights.ToArray()), ("Insults", Enumerable.Range(0, 3).Select(i => Make("Insult" + i).AddComponent<Text>().rectTransform).ToList()),
            ("Life", 4), ("m_momo", momo), ("m_target", Play.Get<SpawnPoint>("DormRoom.BedSide")));
        var blob = Host.Prefab(Blob());
        // timeSpawn 1 and xOffset 2: blobs appear about one per second, 2 units from Kana in x.
        // The run ends when Life runs out, not at blobGoal 100.
        var spawner = Set(Make("BlobSpawner").AddComponent<SpawnBlob>(), ("Blob", new[] { blob, blob, blob }), ("timeSpawn", 1), ("xOffset", 2), ("blobGoal", 100));
        // The lamp sits on Kana's start with a 1-unit trigger box, so the first E uses it.
        var lamp = Make("Lamp", -2.2f, -4.114f, 1, typeof(SpriteRenderer), typeof(InteractableUI));
        var use = Set(lamp.AddComponent<LampInteract>(), ("blobSpawner", spawner.gameObject), ("NoLamp", new Sprite()));
        Host.Step();

        Host.Tap(KeyCode.E);
        Assert.Equal("Lantern Reach", kana.GetComponent<Animator>().CurrentState);
        Host.Run(0.5f);
        Assert.Same(use.NoLamp, lamp.GetComponent<SpriteRenderer>().sprite);
        Host.Run(0.5f);
        Assert.True(lights.All(l => l.activeSelf));
        // A short shift tap shows that Kana cannot run during the minigame.
        Play.Do("LeftShift 0.02");
        Assert.False(kana.GetComponent<CharacterMovement>().IsRunning);
        Assert.True(meter.Darkness.transform.localScale.x > 0.6f);
        Until(() => spawner.spawnedBlob == 1);
        Assert.Equal(2, Math.Abs(spawner.transform.position.x - kana.transform.position.x), 3);
        var first = spawner.blobList[0].transform;
        float y = first.position.y;
        Host.Run(1);
        // A second later another blob has spawned and the first one has dropped below where it
        // appeared.
        Assert.True(spawner.spawnedBlob == 2 && first.position.y < y);

        Until(() => meter.Life < 4);
        // The first hit costs one life, turns off lights[2] and halves the fire's x scale.
        Assert.True(meter.Life == 3 && !lights[2].activeSelf && meter.fire.transform.localScale.x == 0.5f);
        Until(() => meter.Life == 0);
        // One step after Life reaches 0, every blob is gone and the spawner is off.
        Host.Step();
        Assert.Empty(Object.FindObjectsOfType<BlobMovement>());
        Assert.False(spawner.gameObject.activeSelf);
        Host.Run(2.2f);
        Assert.True(PauseGame.Paused && !lights[0].activeSelf);
        // After the long fade, Momo holds control on Day 20 and play has resumed.
        Host.Run(12);
        Assert.Same(momo, GameManager.Instance.currentControlledChar);
        Assert.Equal("DAY 20", Play.Text("DayCaption"));
        Assert.False(PauseGame.Paused);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void LanternLightStopsAndHurtsBlobsButNotTheBossAndLetsThemGo()
    {
        // No Day 19 here: a bare tagged object with a rigidbody carries the lantern.
        var kana = Make("Kana", 0, 0, 0, typeof(Rigidbody2D));
        kana.tag = "Player";
        // Size 4 with no offset covers 2 units on each side of Kana, reaching the blobs 1.5 to her
        // right, her left and above.
        Lantern(kana, 4, 0);
        var weak = Blob(1.5f, 0);
        // Health 100 keeps the strong blob alive. The test expects the Boss-tagged one to keep
        // moving under the light.
        var strong = Blob(-1.5f, 0, 100).GetComponent<BlobMovement>();
        var boss = Blob(0, 1.5f, 100).GetComponent<BlobMovement>();
        boss.tag = "Boss";
        Host.Run(0.06f);
        // Within 0.06 s the light has stopped the strong blob and disabled the weak one's
        // BlobCheck, while the boss keeps speed 2 and falls below y 1.4.
        Assert.True(strong.speed == 0 && !weak.GetComponent<BlobCheck>().enabled);
        Assert.True(boss.speed == 2 && boss.GetComponent<BlobCheck>().enabled && boss.transform.position.y < 1.4f);
        Host.Run(0.04f);
        // By 0.1 s the weak blob is destroyed, and Unity's == null reports the destroyed component
        // as null.
        Assert.True(weak == null);

        float x = strong.transform.position.x;
        // Moving Kana 10 units left takes the light away from the strong blob.
        kana.transform.position = new Vector3(-10, 0);
        Host.Run(0.06f);
        Assert.Equal(x, strong.transform.position.x);
        Host.Run(0.1f);
        // It stays put for 0.06 s, then within 0.1 s more it regains speed 2 and moves left of
        // where it stopped.
        Assert.True(strong.speed == 2 && strong.GetComponent<BlobCheck>().enabled && strong.transform.position.x < x);
    }

    [Fact]
    public void RopesDragKanaBackUntilTheRingGameCutsThemAll()
    {
        var kana = Day19();
        FrameMgr.Instance.ChangeFrame(Play.Get<Frame>("DormRoom")); // as the opening's pan leaves it
        var qte = Make("QTE", 0, 0, 0, typeof(Image));
        qte.SetActive(false);
        // Three icon sprites. Below, keys Alpha3, Alpha1 and Alpha2 answer icons 0, 1 and 2.
        var icon = Set(Make("Icon", 0, 0, 0, typeof(Image)).AddComponent<IconIdentifier>(), ("Icons", new[] { new Sprite(), new Sprite(), new Sprite() }));
        GameObject wrong = Make("WrongMark"), phoneMenu = Make("PhoneMenu"), particles = Make("Particles");
        wrong.SetActive(false);
        phoneMenu.SetActive(false);
        var holder = Make("Clip", -4, -3, 1, typeof(Animator), typeof(SpriteRenderer));
        // The clip starts disabled, with its rope, snap and monster prefabs set. The activator on
        // Kana's spot is expected to bring the monster out within 0.04 s.
        var clip = Set(holder.AddComponent<AttachRope>(), ("enabled", false), ("attach", Host.Prefab(Make("Rope", 0, 0, 0, typeof(RopeScript)))),
            ("destroyedParticle", Host.Prefab(Make("Snap"))), ("stringMonster", Host.Prefab(Make("Monster", 0, 0, 0, typeof(SpriteRenderer)))),
            ("QTE", qte), ("Timer", 1), ("doneTalking", true), ("attachedStringCount", 2), ("particleHolder", particles));
        var timer = Set(qte.AddComponent<QTETimer>(), ("Timer", 1), ("TimingSpace", 0.5f), ("IconObject", icon.gameObject), ("wrongMark", wrong),
            ("stringHolderList", new[] { holder }), ("CellphoneMenuUI", phoneMenu));
        var activator = Make("StringActivator", -2.2f, -4.114f, 1);
        Set(activator.AddComponent<StringActivator>(), ("clip", holder), ("QTE", qte));
        Host.Run(0.04f);
        var monster = Host.Named("Monster(Clone)");
        Assert.True(monster != null && DialogueUIMgr.Instance.IsCutsceneActive);
        Until(() => clip.Attaches.Count == 1);
        float x = kana.transform.position.x;
        Host.Step();
        var first = clip.Attaches[0];
        Assert.Equal(x, first.transform.position.x, 3);
        // The first rope ends at Kana's x, with its y between -4.3 and -3.6, and the QTE shows
        // while her keys are disabled.
        Assert.InRange(first.transform.position.y, -4.3f, -3.6f);
        Assert.True(qte.activeSelf && kana.GetComponent<CharacterMovement>().disableKey);

        var keys = new[] { KeyCode.Alpha3, KeyCode.Alpha1, KeyCode.Alpha2 };
        // This early even the matching key is marked wrong, and no rope is cut.
        Host.Tap(keys[icon.IconNumber]);
        Assert.True(wrong.activeSelf && clip.Attaches.Count == 1);
        Host.Run(1.1f);
        // A second later the mark clears, the activator is gone, a second rope is on and Kana has
        // been dragged left.
        Assert.True(!wrong.activeSelf && !activator.activeSelf && clip.Attaches.Count == 2 && kana.transform.position.x < x);
        // (IconNumber + 1) % 3 picks another icon's key. For icon 2 it gives icon 0's key, Alpha3.
        Host.Tap(keys[(icon.IconNumber + 1) % 3]);
        Assert.True(wrong.activeSelf);
        Host.Run(1.6f);
        // 1.6 s on, the QTE timer has restarted (under 0.2 s elapsed) and there are still two
        // ropes.
        Assert.True(timer.TimeElapsed < 0.2f && clip.Attaches.Count == 2);
        Host.Run(0.95f);
        Host.Tap(keys[icon.IconNumber]);
        // A correct key now snaps the oldest rope, which Unity then reports as null.
        Assert.True(first == null);
        Assert.Single(clip.Attaches);
        Host.Run(1.1f);
        // A correct key 1.1 s later cuts the last rope and ends the game.
        Host.Tap(keys[icon.IconNumber]);

        Assert.Equal(1, DialogueMgr.Instance.GetFlagValue("Strings"));
        Assert.Equal(1, DialogueMgr.Instance.GetFlagValue("Quest"));
        // Strings and Quest are now 1, the monster is destroyed and the phone menu is open.
        Assert.True(monster == null && phoneMenu.activeSelf);
        Assert.False(qte.activeSelf || icon.gameObject.activeSelf || DialogueUIMgr.Instance.IsCutsceneActive);
        Host.Run(2);
        // Two seconds later the clip holder rests at local y -0.626.
        Assert.Equal(-0.626f, holder.transform.localPosition.y, 3);
        x = Play.KanaAt.x;
        Play.Do("RightArrow 1");
        // A second of RightArrow moves Kana about 1 unit, so her movement is back.
        Assert.Equal(x + 1, Play.KanaAt.x, 1);
        Assert.Equal(0, Host.ExceptionCount);
    }

    static DebrisSpawning Spawner(Transform player, float min, float max)
    {
        var spawner = Make("DebrisSpawner").AddComponent<DebrisSpawning>();
        var arrow = Host.Prefab(Make("Arrow", 0, 0, 0.5f));
        var rock = Host.Prefab(Make("Debris", 0, 0, 0.5f, typeof(Rigidbody2D)));
        Set(rock.AddComponent<DebrisMove>(), ("Speed", -5));
        // yTransform 14 with warningArrowYPlacement -1 puts the arrow at y 13, one below where
        // debris spawns.
        return Set(spawner, ("playerTransform", player), ("minSpawnTime", min), ("maxSpawnTime", max), ("yTransform", 14),
            ("warningArrowYPlacement", -1), ("debris", new[] { rock }), ("warningArrow", arrow));
    }

    [Fact]
    public void CrumblingStartsTheDebrisThatCostsLivesUntilTheWakeUp()
    {
        Play.Day19();
        DialogueMgr.Instance.AddToDictionary("Crumble", 0);
        var faller = Make("FallingKana", 0, 10, 0, typeof(Rigidbody2D));
        faller.tag = "Player";
        Box(faller, 1, false);
        Set(faller.AddComponent<FallingControls>(), ("Speed", 2));
        var life = Make("Life").AddComponent<Text>();
        var game = Set(faller.AddComponent<FallingGame>(), ("LifeText", life), ("Life", 3), ("m_target", Play.Get<SpawnPoint>("DormRoom.BedSide")));
        var spawner = Spawner(faller.transform, 1, 1.3f);
        // The second spawner waits 3 to 4 s, and the test expects its spawnTime to start at the
        // maximum, 4.
        var trigger = Set(Make("Crumbling").AddComponent<CrumblingTransitionTrigger>(), ("m_cutscene", Make("Cutscene").AddComponent<Cutscene>()),
            ("m_debrisSpawning1", spawner), ("m_debrisSpawning2", Spawner(faller.transform, 3, 4)), ("m_fallingGame", game));
        Host.Step();

        Play.Do("RightArrow 0.5", "LeftArrow 0.25");
        Host.Step();
        // At speed 2, 0.5 s right and 0.25 s left net 2 × 0.5 − 2 × 0.25 = 0.5 units. 0.52 is
        // measured after the final step.
        Assert.Equal(0.52f, faller.transform.position.x, 3);

        DialogueMgr.Instance.AddToDictionary("Crumble", 1);
        Host.Run(2.1f);
        Assert.Equal("FadeOut", Play.Get<Animator>("ScreenFader").CurrentState);
        // By 2.1 s the screen has faded out and the cutscene's object is off.
        Assert.False(trigger.m_cutscene.gameObject.activeSelf);
        Host.Run(5);
        Assert.Equal("Life: 3", life.text);
        Assert.Equal(4, Host.Get<float>(trigger.m_debrisSpawning2, "spawnTime"));
        Until(() => Host.Named("Arrow(Clone)") != null);
        var arrow = Host.Named("Arrow(Clone)").transform.position;
        // The warning arrow sits within half a unit of the faller in x, at y 13.
        Assert.InRange(arrow.x - faller.transform.position.x, -0.5f, 0.5f);
        Assert.Equal(13, arrow.y);
        Until(() => Host.Named("Debris(Clone)") != null);
        // The rock drops from the arrow's x at y 14.
        Assert.Equal(new Vector3(arrow.x, 14), Host.Named("Debris(Clone)").transform.position);
        // The first rock lowers maxSpawnTime from 1.3 to 1.2, while spawnTime stays between 1 and
        // 1.3.
        Assert.Equal(1.2f, Host.Get<float>(spawner, "maxSpawnTime"), 4);
        Assert.InRange(Host.Get<float>(spawner, "spawnTime"), 1, 1.3f);
        Host.Run(0.2f);
        // The arrow is gone 0.2 s after its rock spawns.
        Assert.Null(Host.Named("Arrow(Clone)"));
        Until(() => life.text != "Life: 3");
        Assert.Equal("Life: 2", life.text);
        // The rock that cost the life is destroyed.
        Assert.Null(Host.Named("Debris(Clone)"));

        // An empty life text marks the end of the game, and the game pauses for the wake-up.
        Until(() => life.text == "");
        Assert.True(PauseGame.Paused);
        Host.Run(12);
        Assert.Equal("DAY 20", Play.Text("DayCaption"));
        Assert.False(PauseGame.Paused);
        // By the end, maxSpawnTime has fallen another 0.1, from 1.2 to 1.1.
        Assert.Equal(1.1f, Host.Get<float>(spawner, "maxSpawnTime"), 4);
        Assert.Equal(0, Host.ExceptionCount);
    }
}
