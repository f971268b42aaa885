/*
 * Tests the family features through the same helpers: a mate joining as a Consort, feeding for XP
 * and healing, and spending skill points on life. Also covered are the player levels that unlock
 * babies, renaming rules, member skins, and what survives a restart. Two tests use CharacterSkills
 * directly to pin down XP: each AddXp call levels up at most once, carries the excess and grants
 * one skill point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Family;
using VallaTra.Game;
using VallaTra.Skills;
using Xunit;
using static VallaTra.Skills.SkillData;

public class FamilyTests
{
    const string List = "MainCanvas/Family/List", Skins = "MainCanvas/Skins/List";

    /// <summary>
    /// The player's own character, shown first in the family panel under the name Bambi.
    /// </summary>
    static CharacterSkills Player => Hud.Data.skillData.GetPlayerStats();

    /// <summary>
    /// Each pass adds exactly the XP still missing, because one AddXp call levels up at most once.
    /// </summary>
    static void LevelUp(CharacterSkills c, int level)
    {
        while (c.Level < level) c.AddXp(c.NeedXpForLevelUp);
    }

    /// <summary>
    /// Appends a male character to the saved list, so it shows as the next row when the family
    /// panel opens.
    /// </summary>
    static CharacterSkills Add(string name, CharType type, int level = 1)
    {
        var c = new CharacterSkills(name, type, Gender.Male);
        LevelUp(c, level);
        Hud.Data.skillData.characters.Add(c);
        return c;
    }

    static Texture SkinOf(string body) => Host.Find(body + "/Body").GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex");

    [Fact]
    public void MateJoinsThenFoodSkillsAndLevelsGrowTheFamily()
    {
        var dir = Hud.Start();
        // The Mate object exists only after 2.5 s of game time. Entering it must make it join as a
        // male Consort named Consort with 30 max health.
        Host.Run(2.5f);
        Assert.True(Host.Enter("Player/Family", "Mate"));
        var consort = Hud.Data.skillData.GetCharsOfType(CharType.Consort).Single();
        Assert.Equal(("Consort", Gender.Male), (consort.Name, consort.gender));
        Assert.Equal(30f, Host.Find("Mate").GetComponent<ConsortFamily>().maxHealth);
        Hud.Data.moneyData.Food = 12;

        Play.Click("MainCanvas/OpenFamily");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Bambi", "Consort" }, new[] { 1, 2 }.Select(i => Hud.TextIn(List, i, "Name/Text")));
        // Ten feeds at 10 XP each give 100, exactly the level 1 cost. The consort reaches level 2
        // with 0/150 and one point, and food drops from 12 to 2.
        for (int i = 0; i < 10; i++) Hud.ClickIn(List, 2, "Feed");
        Assert.Equal("level up!", Play.Text("MainCanvas/OpenFamily/LevelUp/Text"));
        Assert.StartsWith("Consort: ", Play.Text("MainCanvas/Message/Text"));
        Assert.Equal(("2", "0/150", "1"), (Hud.TextIn(List, 2, "Level"), Hud.TextIn(List, 2, "Xp"), Hud.TextIn(List, 2, "Points")));
        Assert.Equal(2, Hud.Data.moneyData.Food);
        // Spending the point raises the consort's max health from 30 to 35 and the player's from
        // 20 to 21. AddLife is disabled at 0 points.
        Hud.ClickIn(List, 2, "AddLife");
        // Achievement names are looked up with First, which throws when no achievement has that
        // name.
        Assert.Equal(("0", "1"), (Hud.TextIn(List, 2, "Points"), Hud.TextIn(List, 2, "Life")));
        Assert.False(Hud.Row(List, 2).transform.Find("AddLife").GetComponent<Button>().interactable);
        Assert.Equal(35f, Host.Find("Mate").GetComponent<ConsortFamily>().maxHealth);
        Assert.Equal(21f, GameState.instance.player.MaxHealth);

        // Refused while the player is below level 3. After levelling, the baby appears as row 3,
        // within 0.9 to 4.1 units of the player, and counts toward achBaby.
        Hud.ClickIn(List, 2, "MakeBaby");
        Assert.Equal("Bambi must reach level 3 to have a baby.", Play.Text("MainCanvas/Message/Text"));
        LevelUp(Player, 3);
        Host.Run(0.1f);
        Hud.ClickIn(List, 2, "MakeBaby");
        Assert.Equal("Baby 1", Hud.TextIn(List, 3, "Name/Text"));
        Assert.InRange(Vector3.Distance(Host.Find("Baby").transform.position, Host.Find("Player").transform.position), 0.9f, 4.1f);
        Assert.Equal(1, Hud.Data.achievementData.achievements.First(a => a.name == "achBaby").achievementVal);
        Play.Click("MainCanvas/Family/Close");
        Assert.Null(Host.Find("MainCanvas/Family"));
        Assert.Equal(1f, Time.timeScale);

        // After a restart the consort stands 1 to 2.01 units along +x from the player and keeps 35
        // max health. The baby is half scale with 30 max health, and the Mate never returns.
        Hud.Start(dir);
        Host.Run(0.1f);
        var player = Host.Find("Player").transform.position;
        Assert.InRange(Host.Find("Consort").transform.position.x - player.x, 1f, 2.01f);
        Assert.Equal(35f, Host.Find("Consort").GetComponent<ConsortFamily>().maxHealth);
        Assert.InRange(Vector3.Distance(Host.Find("Baby").transform.position, player), 0.9f, 4.1f);
        Assert.Equal(0.5f, Host.Find("Baby").transform.localScale.x);
        Assert.Equal(30f, Host.Find("Baby").GetComponent<ConsortFamily>().maxHealth);
        Host.Run(2.5f);
        Assert.Null(Host.Find("Mate"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// Traced: 90 then 30 makes 120 of the 100 needed, giving level 2 with 20 left. A single 350
    /// levels once and keeps 250, though level 2 needs 150. 350 then 1 makes 251, giving level 3
    /// with 101. Adding 0 and -5 changes nothing.
    /// </summary>
    [Theory]
    [InlineData(new[] { 90, 30 }, 2, 20, 1)]
    [InlineData(new[] { 100 }, 2, 0, 1)]
    [InlineData(new[] { 99 }, 1, 99, 0)]
    [InlineData(new[] { 350 }, 2, 250, 1)]
    [InlineData(new[] { 350, 1 }, 3, 101, 2)]
    [InlineData(new[] { 0, -5 }, 1, 0, 0)]
    public void XpLevelsUpOnceACallWithCarryOverAndASkillPoint(int[] adds, int level, int xp, int points)
    {
        var c = new CharacterSkills("Rex", CharType.Consort, Gender.Male);
        int levelEvents = 0;
        c.LevelChanged += l => levelEvents++;
        foreach (var x in adds) c.AddXp(x);
        Assert.Equal((level, xp, points, level - 1), (c.Level, c.CurrentXp, c.SkillPointsAvailable, levelEvents));
    }

    /// <summary>
    /// Level 20 costs 6900 and level 21 costs 13800, 6900 more. A 1 XP add at level 20 only raises
    /// CurrentXp.
    /// </summary>
    [Fact]
    public void PastTheTableEachLevelCostsOneMoreStepOfTheLastEntry()
    {
        var c = new CharacterSkills("Rex", CharType.Consort, Gender.Male);
        LevelUp(c, 20);
        Assert.Equal(6900, c.NeedXpForLevelUp);
        c.AddXp(1);
        Assert.Equal((20, 1), (c.Level, c.CurrentXp));
        LevelUp(c, 21);
        Assert.Equal(13800, c.NeedXpForLevelUp);
    }

    /// <summary>
    /// Row 1 is the player, who gains 2 XP and heals from 50 to 60. Row 2 is the consort, which
    /// gains 10 XP while the player stays at 50. Feed is disabled whenever food is 0.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 60f)]
    [InlineData(2, 10, 50f)]
    public void FeedingCostsOneFoodAndGivesXp(int row, int xp, float health)
    {
        Hud.Start();
        Add("Consort", CharType.Consort);
        GameState.instance.player.Health = 50;
        GameState.instance.player.MaxHealth = 100;
        Play.Click("MainCanvas/OpenFamily");
        Assert.False(Hud.Row(List, row).transform.Find("Feed").GetComponent<Button>().interactable);
        Hud.Data.moneyData.Food = 1;
        Play.Click("MainCanvas/Family/Close");
        Play.Click("MainCanvas/OpenFamily");
        Hud.ClickIn(List, row, "Feed");
        Assert.Equal(xp, Hud.Data.skillData.characters[row - 1].CurrentXp);
        Assert.Equal(0, Hud.Data.moneyData.Food);
        Assert.Equal(health, GameState.instance.player.Health);
        Assert.False(Hud.Row(List, row).transform.Find("Feed").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Player level needed by existing baby count: none needs 3, one needs 6, two need 10 and three
    /// need 20. Four babies are refused at any level. A success shows the achBaby unlock message.
    /// </summary>
    [Theory]
    [InlineData(2, 0, "Bambi must reach level 3 to have a baby.")]
    [InlineData(3, 0, null)]
    [InlineData(5, 1, "Bambi must reach level 6 to have another baby.")]
    [InlineData(6, 1, null)]
    [InlineData(9, 2, "Bambi must reach level 10 to have another baby.")]
    [InlineData(10, 2, null)]
    [InlineData(19, 3, "Bambi must reach level 20 to have another baby.")]
    [InlineData(20, 3, null)]
    [InlineData(20, 4, "Your family can't have more babies now.")]
    public void BabiesNeedThePlayerLevelTheCodeNames(int level, int children, string refusal)
    {
        Hud.Start();
        LevelUp(Player, level);
        Add("Consort", CharType.Consort);
        for (int i = 1; i <= children; i++) Add("Baby " + i, CharType.Baby);
        Play.Click("MainCanvas/OpenFamily");
        Play.Click(List + "/Member(Clone)/MakeBaby");
        Assert.Equal(refusal ?? "New achievement unlocked!", Play.Text("MainCanvas/Message/Text"));
        int babies = children + (refusal == null ? 1 : 0);
        Assert.Equal(babies, Hud.Data.skillData.GetCharsOfType(CharType.Baby).Count);
        // Only active children of the list count as rows: player, consort and each baby.
        Assert.Equal(babies + 2, Host.Find(List).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        if (refusal == null) Assert.Equal("Baby " + babies, Hud.TextIn(List, babies + 2, "Name/Text"));
    }

    /// <summary>
    /// One-letter names and names already in the family are refused. When X breaks both rules, both
    /// messages are joined without a space. Keeping the current name is accepted, and after a
    /// refusal the field shows the old name again.
    /// </summary>
    [Theory]
    [InlineData("A", "The name is too short.", "Consort")]
    [InlineData("Bambi", "Someone in your family already has this name.", "Consort")]
    [InlineData("X", "The name is too short.Someone in your family already has this name.", "Consort")]
    [InlineData("Consort", null, "Consort")]
    [InlineData("Rex", null, "Rex")]
    public void RenameChecksLengthAndFamilyNames(string typed, string error, string name)
    {
        Hud.Start();
        Add("Consort", CharType.Consort);
        Add("X", CharType.Baby);
        Play.Click("MainCanvas/OpenFamily");
        Hud.TypeIn(List, 2, "Name", typed);
        Assert.Equal(error, Play.Text("MainCanvas/Message/Text"));
        Assert.Equal(name, Hud.Data.skillData.characters[1].Name);
        Assert.Equal(name, Hud.TextIn(List, 2, "Name/Text"));
        if (error == null) Assert.Equal(name, Hud.TextIn(List, 2, "NameText"));
    }

    /// <summary>
    /// Skin 1 is free and ticked, and the others cost 40, 80 and 120. Buying skin 2 at 0 coins does
    /// nothing, and at 50 coins it leaves 10. Picking an owned skin later charges nothing.
    /// </summary>
    [Fact]
    public void MemberSkinIsBoughtOnceThenPicked()
    {
        var dir = Hud.Start();
        Host.Run(2.5f);
        Host.Enter("Player/Family", "Mate");
        var consort = Hud.Data.skillData.characters[1];
        Play.Click("MainCanvas/OpenFamily");
        Hud.ClickIn(List, 2, "ChangeSkin");
        Assert.Equal(new[] { "", "40", "80", "120" }, new[] { 1, 2, 3, 4 }.Select(i => Hud.TextIn(Skins, i, "Price")));
        Assert.True(Hud.Row(Skins, 1).transform.Find("Tick").GetComponent<Image>().enabled);
        Assert.False(Hud.Row(Skins, 2).transform.Find("Buy").GetComponent<Button>().interactable);
        Hud.ClickIn(Skins, 2, "Buy");
        Assert.Equal(0, consort.avatarNum);
        Hud.Data.moneyData.Money = 50;
        Play.Click("MainCanvas/Skins/Close");
        Hud.ClickIn(List, 2, "ChangeSkin");
        Hud.ClickIn(Skins, 2, "Buy");
        Assert.Equal(10, Hud.Data.moneyData.Money);
        Assert.Equal(1, consort.avatarNum);
        Assert.Same(Hud.Data.customiztionData.skins[1].playerSkin, SkinOf("Mate"));
        Assert.True(Hud.Row(Skins, 2).transform.Find("Tick").GetComponent<Image>().enabled);
        Assert.Null(Hud.TextIn(Skins, 2, "Buy/Label"));

        Hud.ClickIn(Skins, 1, "Pick");
        Assert.Equal(0, consort.avatarNum);
        Assert.Same(Hud.Data.customiztionData.skins[0].playerSkin, SkinOf("Mate"));
        Hud.ClickIn(Skins, 2, "Pick");
        Assert.Equal((1, 10), (consort.avatarNum, Hud.Data.moneyData.Money));
        Play.Click("MainCanvas/Skins/Close");
        Assert.Null(Host.Find("MainCanvas/Skins"));

        // After a restart the consort wears skin 2, and that skin stays marked in babyBought.
        Hud.Start(dir);
        Host.Run(0.1f);
        Assert.Same(Hud.Data.customiztionData.skins[1].playerSkin, SkinOf("Consort"));
        Assert.True(Hud.Data.customiztionData.skins[1].babyBought);
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void FamilyLifePointsRaiseThePlayersHealth()
    {
        Hud.Start();
        var player = GameState.instance.player;
        Assert.Equal(20f, player.MaxHealth);
        // Adding characters straight to the list, without the UI, raises both the player's max and
        // current health from 20 to 25.
        Hud.Data.skillData.characters.Add(new CharacterSkills(0, "Rex", 0, 2, 4, 0, 3, 0, CharType.Consort, Gender.Male));
        Hud.Data.skillData.characters.Add(new CharacterSkills(0, "Baby 1", 0, 3, 5, 0, 3, 0, CharType.Baby, Gender.Female));
        Assert.Equal(25f, player.MaxHealth);
        Assert.Equal(25f, player.Health);
    }

    [Fact]
    public void BabyFedToLevelThreeCountsAsGrownUp()
    {
        Hud.Start();
        Add("Consort", CharType.Consort);
        var baby = Add("Baby 1", CharType.Baby, 2);
        // A level 2 baby with 145 XP gets 10 more from one feed, passing the 150 that level 2
        // needs. It reaches level 3, which completes achBabyGrows.
        baby.AddXp(145);
        Hud.Data.moneyData.Food = 1;
        Play.Click("MainCanvas/OpenFamily");
        Hud.ClickIn(List, 3, "Feed");
        Assert.Equal(3, baby.Level);
        Assert.True(Hud.Data.achievementData.achievements.First(a => a.name == "achBabyGrows").completed);
    }
}
