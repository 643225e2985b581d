/*
 * Tests scripted movers on bare objects built in code. AISystem walks a looping list of timed
 * moves once an AICountStarter switches its startCount on, and AImover paces back and forth. Each
 * starter's TriggerType decides which entrant it reacts to, and one starter can instead poll the
 * "AI" flag each update. Time advances only through Host.Run and Host.Step, so each position check
 * is tied to a known elapsed time.
 */
using System.Collections.Generic;
using System.Linq;
using DialogueSystem;
using UnityEngine;
using Xunit;

public class ScriptedCharacterTests : TestBase
{
    /// <summary>
    /// Each tuple becomes one AIControl: wait that many seconds, then walk to (x, 0) at the given
    /// speed. isLooping is set so the list can start over after its last step.
    /// </summary>
    static AISystem Npc(params (float wait, float x, float speed)[] steps)
    {
        var npc = new GameObject("Npc", typeof(Rigidbody2D), typeof(BoxCollider2D)).AddComponent<AISystem>();
        Host.Set(npc, "isLooping", true);
        Host.Set(npc, "AIMoveList", steps.Select(s => new AIControl { TimeBeforeMove = s.wait, MoveTo = new Vector2(s.x, 0), Speed = s.speed }).ToList());
        return npc;
    }

    /// <summary>
    /// Builds a trigger box of the given width, centred at x on the ground line, holding the NPC to
    /// start. A null npc leaves m_NPC empty.
    /// </summary>
    static AICountStarter Starter(TriggerType type, AISystem npc, float x, float width = 1)
    {
        var zone = new GameObject("Starter", typeof(BoxCollider2D));
        zone.transform.position = new Vector3(x, 0, 0);
        var box = zone.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, 1);
        var starter = zone.AddComponent<AICountStarter>();
        starter.m_type = type;
        starter.m_NPC = npc;
        return starter;
    }

    static GameObject Kana(float x)
    {
        var kana = new GameObject("Kana", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CharacterMovement));
        kana.transform.position = new Vector3(x, 0, 0);
        return kana;
    }

    static float X(Component c) => c.transform.position.x;

    [Fact]
    public void CharacterWaitsWalksEachStepWhenStartedAndLoopsBack()
    {
        // The first step waits 1 s, then walks to x 2 at speed 2. The second waits 0.5 s, then
        // walks to x -1 at speed 4.
        var npc = Npc((1, 2, 2), (0.5f, -1, 4));
        npc.transform.position = new Vector3(0, 0, 1); // placed in front, at z 1
        // With no starter yet, the character does not move at all.
        Host.Run(1.5f);
        Assert.Equal(0, X(npc));

        // An NPC-type starter placed on the character starts it and then switches itself off.
        var byNpc = Starter(TriggerType.NPC, null, 0);
        Host.Run(1);
        Assert.True(npc.startCount);
        Assert.False(byNpc.gameObject.activeSelf);
        Assert.Equal(0, X(npc));
        Host.Run(0.1f);
        float walked = X(npc);
        // Half a second at speed 2 covers 1 unit.
        Host.Run(0.5f);
        Assert.Equal(walked + 1, X(npc), 3);
        Host.Run(1);
        Assert.Equal(2, X(npc));
        // Reaching the step's target ends the run: startCount goes false, and the character stays
        // at 2 until started again.
        Assert.False(npc.startCount);
        Host.Run(2);
        Assert.Equal(2, X(npc));

        Kana(10);
        // A MainCharacter starter fires when Kana stands in it, and the character carries on with
        // the second step, to x -1.
        Starter(TriggerType.MainCharacter, npc, 10);
        Host.Run(1.5f);
        Assert.Equal(-1, X(npc));

        // The InfiniteNPC box spans x -3 to 1 around the character and sends it through the first
        // step again. The character is at x 0 after 1.6 s and at 2 after 2.2 s more.
        Starter(TriggerType.InfiniteNPC, null, -1, 4);
        Host.Run(1.6f);
        Assert.Equal(0, X(npc));
        Host.Run(2.2f);
        Assert.Equal(2, X(npc));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void CountStartersAnswerOnlyTheirOwnEntrantOrTheAIFlag()
    {
        var npc = Npc((5, 2, 2));
        // The MainCharacter box sits on the character and the NPC box sits on Kana, so each holds
        // the wrong kind of entrant and neither fires.
        var byKana = Starter(TriggerType.MainCharacter, npc, 0);
        var byNpc = Starter(TriggerType.NPC, null, 10);
        Kana(10);
        var flags = new GameObject("DialogueMgr").AddComponent<DialogueMgr>();
        flags.Init();
        // The flag manager gets a subscriber for its flag event before any flag is set.
        flags.SetFlagHandler += e => { };
        flags.AddToDictionary("AI", 0);
        // This starter watches the "AI" flag each update instead of its box. While the flag is 0,
        // nothing happens.
        Starter(TriggerType.NPC, npc, 20).m_runUpdate = true;
        Host.Run(1);
        Assert.False(npc.startCount);
        Assert.True(byKana.gameObject.activeSelf && byNpc.gameObject.activeSelf);

        // Setting "AI" to 1 starts the character within one frame, and the starter puts the flag
        // back to 0.
        flags.AddToDictionary("AI", 1);
        Host.Step();
        Assert.True(npc.startCount);
        Assert.Equal(0, flags.GetFlagValue("AI"));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void MoverPacesBetweenItsBoundsRestingAtEachEnd()
    {
        // The mover paces out from its start object with speed 2, rests of 1 s and a distance of
        // 1.
        var mover = new GameObject("Mover", typeof(Animator)).AddComponent<AImover>();
        mover.sPos = new GameObject("Start");
        mover.Speed = 2;
        mover.idleTime = 1;
        mover.distance = 1;
        var rests = new List<double>();
        float x = 0;
        for (int still = 0, i = 0; i < 450; i++)
        {
            Host.Step();
            // Counts frames in a row with no change in x. The 45th still frame records the resting
            // spot, once per rest.
            still = X(mover) == x ? still + 1 : 0;
            x = X(mover);
            if (still == 45) rests.Add(System.Math.Round(x, 2));
            Assert.InRange(x, -1.001f, 1.041f);
        }
        // Rests come at the start, then near the right end, then at the left end, alternating.
        Assert.Equal(new[] { 0, 0.96, -1, 0.96, -1 }, rests);
    }
}
