using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VallaTra.Data.Achievement;
using VallaTra.Game;
using Xunit;

public class AchievementTests
{
    const string List = "MainCanvas/Achievements/List";

    static Achievement Get(string name) => Hud.Data.achievementData.achievements.First(a => a.name == name);

    /// <summary>
    /// Adds 60 coins for the crown. After the 20-coin reward is claimed, the balance is asserted to
    /// be exactly 20, so on a fresh session the purchase uses up these 60.
    /// </summary>
    static void BuyCrown()
    {
        Hud.Data.moneyData.Money += 60;
        Play.Click("MainCanvas/Customize");
        Play.Click("MainCanvas/Customization/Hat/Right");
        Play.Click("MainCanvas/Customization/Hat/Buy");
        Play.Click("MainCanvas/Customization/Close");
    }

    [Fact]
    public void CompletedAchievementPulsesThenPaysItsRewardOnce()
    {
        var dir = Hud.Start();
        Assert.Null(Host.Find("MainCanvas/OpenAchievements/New"));
        BuyCrown();
        Assert.Equal("new!", Play.Text("MainCanvas/OpenAchievements/New/Text"));
        Assert.Equal("New achievement unlocked!", Play.Text("MainCanvas/Message/Text"));
        var button = Host.Find("MainCanvas/OpenAchievements").transform;
        // Right after unlocking, the button is scaled above 1 to pulse, and after 5.5 s it must be
        // back to exactly one.
        Assert.True(button.localScale.x > 1.01f);
        Host.Run(5.5f);
        Assert.Equal(Vector3.one, button.localScale);

        Play.Click("MainCanvas/OpenAchievements");
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Host.Find("MainCanvas/OpenAchievements/New"));
        Assert.Equal(("Treasure keeper", "0/500"), (Hud.TextIn(List, 1, "Name"), Hud.TextIn(List, 1, "Progress")));
        Assert.Equal(("Fancy hat", null, "done", "20"), (Hud.TextIn(List, 7, "Name"), Hud.TextIn(List, 7, "Progress"), Hud.TextIn(List, 7, "Done"), Hud.TextIn(List, 7, "Reward/Coins")));
        // Two claims in a row must still pay the 20 coins only once.
        Hud.ClickIn(List, 7, "Claim");
        Hud.ClickIn(List, 7, "Claim");
        Assert.Equal(20, Hud.Data.moneyData.Money);
        // After 2.5 s the reward coins label is gone while the done mark stays, and a third claim
        // pays nothing.
        Host.Run(2.5f);
        Assert.Equal(("done", null), (Hud.TextIn(List, 7, "Done"), Hud.TextIn(List, 7, "Reward/Coins")));
        Hud.ClickIn(List, 7, "Claim");
        Assert.Equal(20, Hud.Data.moneyData.Money);
        Play.Click("MainCanvas/Achievements/Close");
        Assert.Equal(1f, Time.timeScale);

        // After a restart from the saved folder the achievement stays acquired. Buying the crown
        // again does not raise its value past 1 and does not bring the badge back.
        Hud.Start(dir);
        Assert.True(Get("achHat").acquired);
        BuyCrown();
        Assert.Equal(1, Get("achHat").achievementVal);
        Assert.Null(Host.Find("MainCanvas/OpenAchievements/New"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// Maps each achievement name to one game event. achKillSpecial reaches only 5 after five
    /// calls, so only one of the two kills in each call counts toward it.
    /// </summary>
    static readonly Dictionary<string, Action> Events = new Dictionary<string, Action>
    {
        { "achGold", () => Hud.Data.moneyData.Money += 100 },
        { "achFood", () => Hud.Data.moneyData.Food += 1 },
        { "achKill", () => GameState.instance.BotKilled("Hare") },
        { "achKillSpecial", () => { GameState.instance.BotKilled("Hare"); GameState.instance.BotKilled("Wolf"); } },
        { "achDeath", () => GameState.instance.PlayerDied() },
        { "achLevel", () => { var p = Hud.Data.skillData.GetPlayerStats(); p.AddXp(p.NeedXpForLevelUp); } },
        { "achHat", () => GameState.instance.HatBeenBought() },
        { "achSkin", () => GameState.instance.SkinBeenBought() },
        { "achHome", () => GameState.instance.ImprovementBought() },
        { "achBaby", () => GameState.instance.BabyMade() },
        { "achBabyGrows", () => GameState.instance.BabyGrowsUp() },
    };

    /// <summary>
    /// The columns are the events needed to complete and the value stored then. achGold reaches 5 ×
    /// 100 coins = 500, and achLevel stores 5 after four level-ups.
    /// </summary>
    [Theory]
    [InlineData("achGold", 5, 500)]
    [InlineData("achFood", 20, 20)]
    [InlineData("achKill", 10, 10)]
    [InlineData("achKillSpecial", 5, 5)]
    [InlineData("achDeath", 3, 3)]
    [InlineData("achLevel", 4, 5)]
    [InlineData("achHat", 1, 1)]
    [InlineData("achSkin", 1, 1)]
    [InlineData("achHome", 1, 1)]
    [InlineData("achBaby", 1, 1)]
    [InlineData("achBabyGrows", 1, 1)]
    public void EachKindCountsItsEventAndCompletesOnce(string name, int events, int value)
    {
        Hud.Start();
        var a = Get(name);
        int achieved = 0;
        a.Achieved += x => achieved++;
        for (int i = 1; i < events; i++) Events[name]();
        Assert.False(a.completed);
        Assert.Null(Host.Find("MainCanvas/OpenAchievements/New"));
        Events[name]();
        Assert.Equal((value, true, 1), (a.achievementVal, a.completed, achieved));
        // The badge appears only once game time advances, not in the same step as completion.
        Host.Run(0.1f);
        Assert.NotNull(Host.Find("MainCanvas/OpenAchievements/New"));
        Events[name]();
        Assert.Equal(1, achieved);
    }
}
