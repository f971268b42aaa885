/*
 * Tests the quest giver: what it proposes, how it pauses the game while the proposal is open, and
 * what a coin quest shows and pays. Quest.Offer steers the giver by setting startedTimes, and
 * Accept then clicks Accept on the proposal. ArrowAt checks the direction of the player's quest
 * arrow.
 */
using System;
using System.Linq;
using UnityEngine;
using VallaTra.Data.Levels;
using VallaTra.Game;
using Xunit;

/// <summary>Takes a chosen level from a giver in the game scene that Hud.Start opened.</summary>
static class Quest
{
    public static Player Player => GameState.instance.player;

    /// <summary>Marks every other level as played once, so the giver proposes this one.</summary>
    public static void Offer(string level)
    {
        // Setting the chosen level to 0 and every other level to 1 makes it the one least-started
        // level; a name that matches no level leaves every level at 1.
        foreach (var l in Hud.Data.levelData.levels) l.startedTimes = l.name == level ? 0 : 1;
        Assert.True(Host.Enter("Giver", "Player"));
    }

    public static void Accept(string level)
    {
        Offer(level);
        Play.Click("MainCanvas/Proposal/Accept");
    }

    /// <summary>Whether the quest arrow looks at the object.</summary>
    public static bool ArrowAt(string target)
    {
        var arrow = Host.Find("Player/Arrow").transform;
        // Compares the arrow's forward direction with the unit direction to the target; a dot
        // product above 0.999 means the two are within about 2.6 degrees.
        return Vector3.Dot(arrow.forward, (Host.Find(target).transform.position - arrow.position).normalized) > 0.999f;
    }
}

public class QuestTests
{
    [Fact]
    public void GiverQuestShowsProgressArrowAndPaysOnWin()
    {
        Hud.Start();
        Quest.Offer("levelCoinsDescription");
        Assert.Equal("Collect the coins scattered around the forest.", Play.Text("MainCanvas/Proposal/Text"));
        // Time is paused while the proposal is open, and accepting it resumes time at 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Click("MainCanvas/Proposal/Accept");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Coins: 0/3", Play.Text("MainCanvas/Mission"));
        Assert.Null(Host.Find("Giver2"));
        Assert.True(Quest.ArrowAt("Coins(Clone)/Coin1"));

        Host.Enter("Coins(Clone)/Coin1", "Player");
        // After a coin is taken the mission counts it, a +1 popup shows, and the arrow turns to
        // the next coin.
        Host.Run(1.3f);
        Assert.Equal("Coins: 1/3", Play.Text("MainCanvas/Mission"));
        Assert.Equal("+1", Play.Text("MainCanvas/Popup/Text"));
        Assert.Null(Host.Find("Coins(Clone)/Coin1"));
        Assert.True(Quest.ArrowAt("Coins(Clone)/Coin2"));
        Host.Enter("Coins(Clone)/Coin2", "Player");
        Host.Run(0.1f);
        Assert.Equal("Coins: 2/3", Play.Text("MainCanvas/Mission"));

        Host.Enter("Coins(Clone)/Coin3", "Player");
        Host.Run(0.1f);
        Assert.Equal("+30", Play.Text("MainCanvas/WinWindow/Coins"));
        // The coin quest pays 30 coins and 60 XP. Winning removes the quest objects and the arrow
        // and brings out a second giver with its billboard.
        Assert.Equal("+60", Play.Text("MainCanvas/WinWindow/Xp"));
        Assert.Equal("30", Play.Text("MainCanvas/Money"));
        Assert.Equal(60, Hud.Data.skillData.GetPlayerStats().CurrentXp);
        Assert.Null(Play.Text("MainCanvas/Mission"));
        Assert.Null(Host.Find("Coins(Clone)"));
        Assert.Null(Host.Find("Player/Arrow"));
        Assert.NotNull(Host.Find("Giver2/Billboard"));
        Play.Click("MainCanvas/WinWindow/Close");
        Assert.Null(Host.Find("MainCanvas/WinWindow"));
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void GiverProposesTheLeastStartedLevelsAndCountsEachProposal()
    {
        Hud.Start();
        var levels = Hud.Data.levelData.levels;
        foreach (var l in levels) l.startedTimes = 5;
        // With two levels at 1 and the rest at 5, the two proposals must be exactly levels 3 and
        // 8, in either order. Each proposal, even a cancelled one, raises that level's
        // startedTimes from 1 to 2, so after the first proposal the other level is the least
        // started.
        levels[3].startedTimes = 1;
        levels[8].startedTimes = 1;
        var shown = new string[2];
        for (int i = 0; i < 2; i++)
        {
            Host.Enter("Giver", "Player");
            shown[i] = Play.Text("MainCanvas/Proposal/Text");
            Play.Click("MainCanvas/Proposal/Cancel");
            Assert.Null(Host.Find("MainCanvas/Proposal"));
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal(new[] { "Find the old oak on the hill.", "Smash the old clay vases with your antlers." }, shown.OrderBy(s => s));
        Assert.Equal(2, levels[3].startedTimes);
        Assert.Equal(2, levels[8].startedTimes);
        Assert.Equal(5, levels[0].startedTimes);
    }
}
