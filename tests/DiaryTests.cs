/*
 * Drives the diary at Kana's desk through scripted play. Each test starts on Day 19 with Kana
 * walked to the desk, sets the "Quest" flag to unlock writing, and then checks the menu, the
 * choice list, the reader page and its paging arrows. Each write uses up the flag and adds an
 * entry, so the paging test's three writes must run one after another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DialogueMgr = DialogueSystem.DialogueMgr;

public class DiaryTests : TestBase
{
    /// <summary>Day 19 after the opening (which loads the dorm room), Kana at the desk.</summary>
    public DiaryTests()
    {
        Play.Day19();
        // Holding RightArrow for 5.7 s brings Kana from her Day 19 start to the desk, so a plain E
        // in each test uses it.
        Play.Do("RightArrow 5.7");
    }

    static bool Shown(string name) => Host.Named(name).activeSelf;

    /// <summary>
    /// Writes the flag straight into the dialogue dictionary. In these tests 1 is the value at
    /// which Write offers its choices.
    /// </summary>
    static void Quest(int value) => DialogueMgr.Instance.AddToDictionary("Quest", value);

    // The reader's arrows shown: "<" left, ">" right.
    static string Arrows() => (Shown("Diary.LeftArrow") ? "<" : "") + (Shown("Diary.RightArrow") ? ">" : "");

    [Fact]
    public void DeskWritesTheChosenEntryAndShowsIt()
    {
        Quest(1);
        Play.Do("E");
        Assert.True(Shown("Diary.Menu"));
        Assert.True(PauseGame.Paused);

        Play.Do("click Write");
        var labels = Host.Named("Diary.ChoiceList").GetComponentsInChildren<Text>().Select(text => text.text);
        Assert.Equal(new[] { "Momo's dinner", "A quiet night" }, labels);
        Play.Do("click Momo's dinner");
        Assert.False(Shown("Diary.Choices"));
        Assert.True(Shown("Diary.Reader"));
        Assert.Equal("Momo's dinner\n\nMomo asked me to dinner.\nI said yes.\n", Play.Text("Diary.Page"));
        Assert.Equal("", Arrows());
        // Choosing an entry moves Quest from 1 to 2, so a second write needs Quest set again.
        Assert.Equal(2, DialogueMgr.Instance.GetFlagValue("Quest"));

        Play.Do("Escape");
        Assert.False(Shown("Diary.Reader") || Shown("Diary.Menu"));
        Assert.False(PauseGame.Paused);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void ReaderPagesBetweenEntriesWithFittingArrowsAndStopsAtTheEnds()
    {
        // Quest unset: Write does nothing; an empty diary reads "No entries." and ignores paging.
        Play.Do("E", "click Write");
        Assert.False(Shown("Diary.Choices"));
        Play.Do("click Read", "A");
        Assert.Equal("No entries.", Play.Text("Diary.Page"));
        Assert.Equal("", Arrows());

        // Each write takes the next log's choices.
        foreach (var choice in new[] { "A quiet night", "Class", "Rain" })
        {
            Play.Do("Escape");
            Quest(1);
            Play.Do("E", "click Write", "click " + choice);
        }
        // Each tuple is (key to press, or "" for none; title the page must start with; arrows
        // expected). The reader opens on the latest entry, "Rain", showing only "<". Each A steps
        // back, and a second A at the oldest entry leaves the page there. Each D steps forward,
        // and a D at "Rain" changes nothing.
        var pages = new[] { ("", "Rain", "<"), ("A", "Class", "<>"), ("A", "A quiet night", ">"), ("A", "A quiet night", ">"),
            ("D", "Class", "<>"), ("D", "Rain", "<"), ("D", "Rain", "<") };
        foreach (var (key, summary, arrows) in pages)
        {
            if (key != "") Play.Do(key);
            Assert.StartsWith(summary + "\n\n", Play.Text("Diary.Page"));
            Assert.Equal(arrows, Arrows());
        }
        Assert.Equal(0, Host.ExceptionCount);
    }
}
