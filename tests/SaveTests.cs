/*
 * Checks that game progress comes back when the game is started again on the same save directory.
 * Each test gets a directory from Hud.Start or Play.Start and changes state through UI clicks or
 * directly on Hud.Data. It then passes that directory back to start a second time and compares the
 * results. The tests also pin the first-launch defaults, the loading of saves whose arrays are
 * shorter than the current ones, and the name and sex prompt shown before the tutorial. Hud.Errors
 * must be empty at the end, so anything collected there fails a test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using VallaTra.Skills;
using Xunit;

public class SaveTests
{
    [Fact]
    public void EarnedProgressSurvivesARestart()
    {
        var dir = Hud.Start();
        // Three reward clicks at 40 coins each give 120. Buying shop row 2 (Life, priced 80) then
        // leaves the 40 asserted below.
        for (int i = 0; i < 3; i++) Play.Click("MainCanvas/Reward");
        Play.Click("MainCanvas/OpenShop");
        Hud.ClickIn("MainCanvas/Shop/List", 2, "Buy");
        Play.Click("MainCanvas/Shop/Close");
        Assert.Equal("40", Play.Text("MainCanvas/Money"));
        Play.Click("MainCanvas/OpenFamily");
        // No Save call follows this typing or the purchase, so the restart checks that UI actions
        // alone keep the name, the level and the money.
        Host.Type("MainCanvas/Family/List/Member(Clone)/Name", "Luna");
        Assert.Equal("", Hud.Errors);

        // The welcome and tutorial must stay hidden on this second start because the first start
        // already went past them.
        Hud.Start(dir);
        Assert.Null(Host.Find("MainCanvas/Welcome"));
        Assert.Null(Host.Find("MainCanvas/Tutorial"));
        Assert.Equal("40", Play.Text("MainCanvas/Money"));
        Play.Click("MainCanvas/OpenShop");
        Assert.Equal("1", Hud.TextIn("MainCanvas/Shop/List", 2, "Level"));
        Play.Click("MainCanvas/Shop/Close");
        Play.Click("MainCanvas/OpenFamily");
        Assert.Equal("Luna", Play.Text("MainCanvas/Family/List/Member(Clone)/Name/Text"));
        // This test never sets the member's sex, so female is what the family list shows for it
        // after a restart.
        Assert.Equal("female", Play.Text("MainCanvas/Family/List/Member(Clone)/Female"));
        Play.Click("MainCanvas/Family/Close");
        // A first start needs about a second of running before FreePrize/Get is ready. The prize
        // amount is random, so the money is read back rather than predicted.
        Host.Run(1.1f);
        Play.Click("MainCanvas/FreePrize/Get");
        var money = Play.Text("MainCanvas/Money");

        // A third start must show the same money, which shows the free prize payout is kept
        // without a manual Save.
        Hud.Start(dir);
        Assert.Equal(money, Play.Text("MainCanvas/Money"));
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void FirstStartLoadsTheDefaults()
    {
        // Play.Start is used instead of Hud.Start so the data stays at first-launch defaults;
        // after Hud.Start the other tests expect a player named Bambi.
        var dir = Play.Start("game");
        var d = Hud.Data;
        Assert.Equal(0, d.moneyData.Money);
        Assert.Equal(0, d.moneyData.Food);
        var player = Assert.Single(d.skillData.characters);
        // A first start holds only the player character, at level 1 with no xp and no points.
        Assert.Equal(("Player", SkillData.CharType.Player, SkillData.Gender.Male, 1, 0, 0), (player.Name, player.charType, player.gender, player.Level, player.CurrentXp, player.SkillPointsAvailable));
        var c = d.customiztionData;
        Assert.True(c.firstLaunch && c.showTutorial);
        // Only the first entry of each customization list starts owned, and every current index
        // points at it, so a new player wears item 0.
        Assert.Equal(new[] { true, false, false, false }, c.skins.Select(s => s.bought));
        Assert.Equal(new[] { true, false, false, false }, c.skins.Select(s => s.babyBought));
        foreach (var dress in new[] { c.hats, c.mount, c.armor }) Assert.Equal(new[] { true, false, false }, dress.Select(x => x.bought));
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { c.skinCurrentIndex, c.hatCurrentIndex, c.mountCurrentIndex, c.armorCurrentIndex });
        Assert.All(d.achievementData.achievements, a => Assert.False(a.completed || a.acquired));
        // Every achievement value starts at 0 except the sixth, which starts at 1.
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0 }, d.achievementData.achievements.Select(a => a.achievementVal));
        Assert.False(d.homeData.homeTutorialFinished || d.homeData.improvements.Any(i => i.bought));
        Assert.All(d.levelData.levels, l => Assert.Equal(0, l.startedTimes));
        Assert.All(d.upgradeData.upgrades, u => Assert.Equal(0, u.CurrentUpgradeLevel));
        // Loading the defaults must not write save.dat into the directory.
        Assert.False(File.Exists(Path.Combine(dir, "save.dat")));
    }

    [Fact]
    public void EveryPartOfTheSaveComesBackAfterARestart()
    {
        var dir = Hud.Start();
        var d = Hud.Data;
        // Every section is moved off its default value, so a section that fails to save or load
        // shows up as a mismatch after the restart.
        d.moneyData.Money = 123;
        d.moneyData.Food = 7;
        var a = d.achievementData.achievements;
        a[2].achievementVal = 4;
        a[6].achievementVal = 1; a[6].completed = true; a[6].acquired = true;
        var c = d.customiztionData;
        c.skins[2].bought = true; c.skins[3].babyBought = true; c.hats[1].bought = true; c.mount[2].bought = true; c.armor[1].bought = true;
        c.skinCurrentIndex = 2; c.hatCurrentIndex = 1; c.mountCurrentIndex = 2; c.armorCurrentIndex = 1;
        d.homeData.homeTutorialFinished = true;
        d.homeData.improvements[1].bought = true;
        d.levelData.levels[4].startedTimes = 3;
        var p = d.skillData.GetPlayerStats();
        // From level 1, 130 xp must end at level 2 with 30 xp left. The one point gained is spent
        // on Attack, giving SkillPointsAvailable 0 and AttackSkillPoints 1 below.
        p.AddXp(130);
        p.AddSkillPoint(SkillData.Skill.Attack);
        // The expected tuple fixes the argument order: 2 comes back as avatarNum, 1 as
        // SkillPointsAvailable, 2 as LifeSkillPoints, 4 as Level and 35 as CurrentXp.
        d.skillData.characters.Add(new SkillData.CharacterSkills(2, "Rex", 1, 2, 0, 0, 4, 35, SkillData.CharType.Consort, SkillData.Gender.Male));
        d.upgradeData.upgrades[3].CurrentUpgradeLevel = 2;
        d.saveData.Save();

        Hud.Start(dir);
        d = Hud.Data;
        Assert.Equal((123, 7), (d.moneyData.Money, d.moneyData.Food));
        a = d.achievementData.achievements;
        Assert.Equal((4, false, false), (a[2].achievementVal, a[2].completed, a[2].acquired));
        Assert.Equal((1, true, true), (a[6].achievementVal, a[6].completed, a[6].acquired));
        c = d.customiztionData;
        // This test does not set firstLaunch or showTutorial, yet both must read false after the
        // restart.
        Assert.False(c.firstLaunch || c.showTutorial);
        Assert.Equal(new[] { true, false, true, false }, c.skins.Select(s => s.bought));
        Assert.Equal(new[] { true, false, false, true }, c.skins.Select(s => s.babyBought));
        Assert.Equal(new[] { true, true, false }, c.hats.Select(s => s.bought));
        Assert.Equal(new[] { true, false, true }, c.mount.Select(s => s.bought));
        Assert.Equal(new[] { true, true, false }, c.armor.Select(s => s.bought));
        Assert.Equal(new[] { 2, 1, 2, 1 }, new[] { c.skinCurrentIndex, c.hatCurrentIndex, c.mountCurrentIndex, c.armorCurrentIndex });
        Assert.True(d.homeData.homeTutorialFinished);
        Assert.Equal(new[] { false, true, false, false, false }, d.homeData.improvements.Select(i => i.bought));
        Assert.Equal(3, d.levelData.levels[4].startedTimes);
        Assert.Equal(new[] { 0, 0, 0, 2, 0 }, d.upgradeData.upgrades.Select(u => u.CurrentUpgradeLevel));
        var chars = d.skillData.characters.Select(x => (x.Name, x.charType, x.gender, x.Level, x.CurrentXp, x.SkillPointsAvailable, x.LifeSkillPoints, x.AttackSkillPoints, x.avatarNum));
        // The player keeps the name and sex it has after Hud.Start rather than the defaults, and
        // the added consort follows it in insertion order.
        Assert.Equal(new[]
        {
            ("Bambi", SkillData.CharType.Player, SkillData.Gender.Female, 2, 30, 0, 0, 1, 0),
            ("Rex", SkillData.CharType.Consort, SkillData.Gender.Male, 4, 35, 1, 2, 0, 2),
        }, chars);
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void ASaveFromBeforeAnUpdateAddedEntriesStillLoads()
    {
        var dir = Hud.Start();
        var d = Hud.Data;
        d.homeData.improvements[1].bought = true;
        d.levelData.levels[4].startedTimes = 3;
        d.upgradeData.upgrades[3].CurrentUpgradeLevel = 2;
        d.customiztionData.hats[1].bought = true;
        // Values are set before the arrays are cut, so the kept prefix holds something to check.
        // The cut arrays make the save look as if it was written before entries were added.
        d.homeData.improvements = d.homeData.improvements.Take(2).ToArray();
        d.levelData.levels = d.levelData.levels.Take(5).ToArray();
        d.upgradeData.upgrades = d.upgradeData.upgrades.Take(4).ToArray();
        d.customiztionData.hats = d.customiztionData.hats.Take(2).ToArray();
        d.saveData.Save();

        Hud.Start(dir);
        d = Hud.Data;
        // Each array must come back at full length, with saved values in the prefix and defaults
        // in the missing tail. For example, improvements saved with 2 entries return as 5 with
        // only index 1 bought.
        Assert.Equal(new[] { false, true, false, false, false }, d.homeData.improvements.Select(i => i.bought));
        // Levels were cut to 5, so the sixth entry is compared to show that a re-added level
        // starts at 0.
        Assert.Equal(new[] { 0, 0, 0, 0, 3, 0 }, d.levelData.levels.Take(6).Select(l => l.startedTimes));
        Assert.Equal(new[] { 0, 0, 0, 2, 0 }, d.upgradeData.upgrades.Select(u => u.CurrentUpgradeLevel));
        Assert.Equal(new[] { true, true, false }, d.customiztionData.hats.Select(h => h.bought));
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void FirstStartAsksNameAndSexThenShowsTheTutorialOnce()
    {
        var dir = Play.Start("game");
        // A short run lets the welcome appear; the game is paused with timeScale 0 while it asks.
        Host.Run(0.1f);
        Assert.Equal("Who are you?", Play.Text("MainCanvas/Welcome/Title"));
        Assert.Equal(0f, Time.timeScale);
        Host.Type("MainCanvas/Welcome/Name", "Bambi");
        Play.Click("MainCanvas/Welcome/Female");
        // Picking the sex must not open the tutorial; it appears after Start is pressed.
        Assert.Null(Host.Find("MainCanvas/Tutorial"));
        Play.Click("MainCanvas/Welcome/Start");
        Assert.Null(Host.Find("MainCanvas/Welcome"));
        Assert.Equal(1f, Time.timeScale);
        Assert.StartsWith("Walk up to the glowing giver", Play.Text("MainCanvas/Tutorial/Text"));
        Play.Click("MainCanvas/Tutorial/Close");
        Assert.Null(Host.Find("MainCanvas/Tutorial"));

        // Starting again without any Save call must skip both windows and keep the typed name and
        // chosen sex.
        Play.Start("game", dir);
        Host.Run(0.1f);
        Assert.Null(Host.Find("MainCanvas/Welcome"));
        Assert.Null(Host.Find("MainCanvas/Tutorial"));
        Assert.Equal(1f, Time.timeScale);
        var p = Hud.Data.skillData.GetPlayerStats();
        Assert.Equal(("Bambi", SkillData.Gender.Female), (p.Name, p.gender));
    }

    /// <summary>
    /// All missing parts are reported in one message. The short-name text comes first, and the sex
    /// request is prefixed with Also when both are missing.
    /// </summary>
    [Theory]
    [InlineData(null, null, "Choose male or female.")]
    [InlineData("A", null, "The name is too short. Also choose male or female.")]
    [InlineData("A", "Male", "The name is too short.")]
    public void FirstStartRefusesAShortNameOrNoSex(string name, string sex, string message)
    {
        Play.Start("game");
        Host.Run(0.1f);
        if (name != null) Host.Type("MainCanvas/Welcome/Name", name);
        if (sex != null) Play.Click("MainCanvas/Welcome/" + sex);
        Play.Click("MainCanvas/Welcome/Start");
        // After a refused start the welcome stays open, the game stays paused and firstLaunch
        // stays true.
        Assert.Equal(message, Play.Text("MainCanvas/Message/Text"));
        Assert.NotNull(Host.Find("MainCanvas/Welcome"));
        Assert.Null(Host.Find("MainCanvas/Tutorial"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Hud.Data.customiztionData.firstLaunch);
    }
}
