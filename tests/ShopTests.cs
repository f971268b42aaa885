/*
 * Drives the coin economy through the UI: reward videos, the hourly free prize, the customization
 * panel and the upgrade shop. Each test starts with Hud.Start, often sets money with Hud.SetMoney,
 * and clicks by object path. It then reads back text, button state, Hud.Data or the player's
 * components. The customization and shop panels pause the game with timeScale 0 while open.
 * Customization purchases reach the player on Close, while upgrades change the player stats
 * immediately.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Game;
using VallaTra.Menu.Upgrades;
using VallaTra.Utils;
using MalbersAnimations;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Custom ends with a slash so row and button names can be appended; Shop is the upgrade list,
    /// whose rows are addressed from 1.
    /// </summary>
    const string Custom = "MainCanvas/Customization/", Shop = "MainCanvas/Shop/List";

    static float Fill(string path) => Host.Find(path).GetComponent<Image>().fillAmount;

    /// <summary>
    /// Signed shortest turn between two angles in degrees, within [-180, 180). C# % keeps the sign
    /// of its left operand, so 540 is added before the second %. From 350 to 10: (-340 + 540) % 360
    /// - 180 = 20.
    /// </summary>
    static float Angle(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

    [Fact]
    public void RewardVideoPaysCoinsShownAtOnceAndSaved()
    {
        var dir = Hud.Start();
        Assert.Equal("0", Play.Text("MainCanvas/Money"));
        // Coins show on the HUD at once and survive the following restart with no Save call.
        Play.Click("MainCanvas/Reward");
        Assert.Equal("40", Play.Text("MainCanvas/Money"));
        Hud.Start(dir);
        Assert.Equal("40", Play.Text("MainCanvas/Money"));
        Play.Click("MainCanvas/OpenShop");
        Play.Click("MainCanvas/Shop/Reward");
        Hud.Start(dir);
        Assert.Equal("80", Play.Text("MainCanvas/Money"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// The rows pin the payout at 40 times the economy level, with levels 0 and 1 both paying 40.
    /// The same rule holds for the HUD, shop and customization reward buttons.
    /// </summary>
    [Theory]
    [InlineData("", 0, 40)]
    [InlineData("", 1, 40)]
    [InlineData("", 3, 120)]
    [InlineData("OpenShop", 0, 40)]
    [InlineData("OpenShop", 2, 80)]
    [InlineData("Customize", 3, 120)]
    public void RewardVideoPaysFortyTimesTheEconomyLevel(string panel, int economy, int coins)
    {
        Hud.Start();
        // The level is changed on the data just before the click, so the payout must read it at
        // click time.
        Hud.Data.upgradeData.GetUpgradeByName("economyUpgrName").CurrentUpgradeLevel = economy;
        if (panel != "") Play.Click("MainCanvas/" + panel);
        // An empty panel means the HUD button; otherwise the panel is opened first and its own
        // Reward button is used.
        Play.Click(panel == "" ? "MainCanvas/Reward" : panel == "OpenShop" ? "MainCanvas/Shop/Reward" : Custom + "Reward");
        Assert.Equal(coins, Hud.Data.moneyData.Money);
        Assert.Equal(coins.ToString(), Play.Text("MainCanvas/Money"));
    }

    [Fact]
    public void FreePrizeIsReadyOnAFirstStartThenWaitsAnHour()
    {
        var dir = Hud.Start();
        // With no earlier claim, a second of running leaves the button ready, the time text empty
        // and the fill full.
        Host.Run(1.1f);
        Assert.True(Hud.Interactable("MainCanvas/FreePrize/Get"));
        Assert.Equal("", Play.Text("MainCanvas/FreePrize/Time"));
        Assert.Equal(1f, Fill("MainCanvas/FreePrize/Fill"));
        Play.Click("MainCanvas/FreePrize/Get");
        var prize = int.Parse(Play.Text("MainCanvas/PrizeWindow/Prize"));
        // The prize is a random amount from 20 to 59 and goes straight into money.
        Assert.InRange(prize, 20, 59);
        Assert.Equal(prize, Hud.Data.moneyData.Money);
        Play.Click("MainCanvas/PrizeWindow/Close");
        Assert.Null(Host.Find("MainCanvas/PrizeWindow"));
        Host.Run(1.1f);
        Assert.False(Hud.Interactable("MainCanvas/FreePrize/Get"));
        // Either text is accepted because a second may tick over during the 1.1 s run.
        Assert.Contains(Play.Text("MainCanvas/FreePrize/Time"), new[] { "60:00", "59:59" });

        // The claim time must survive a restart, so the prize stays locked afterwards.
        Hud.Start(dir);
        Host.Run(1.1f);
        Assert.False(Hud.Interactable("MainCanvas/FreePrize/Get"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// Each row puts the last claim a number of minutes in the past. At 30 minutes the text shows
    /// 30:00 and the fill is 30/60 = 0.5; at 59 it shows 01:00 and about 0.983. At 61 the prize is
    /// ready with empty text, and -30, a claim in the future, is clamped to 60:00 with no fill.
    /// </summary>
    [Theory]
    [InlineData(-30, false, "60:00", 0f)]
    [InlineData(30, false, "30:00", 0.5f)]
    [InlineData(59, false, "01:00", 0.983f)]
    [InlineData(61, true, "", 1f)]
    public void FreePrizeCountsDownTheHourAndFills(int minutesAgo, bool ready, string left, float fill)
    {
        Hud.Start();
        // The claim time is written straight into PlayerPrefs under freePrize, then two seconds
        // run so the display updates.
        PlayerPrefs.SetString("freePrize", DateTime.Now.AddMinutes(-minutesAgo).ToString());
        Host.Run(2.1f);
        Assert.Equal(ready, Hud.Interactable("MainCanvas/FreePrize/Get"));
        var shown = Play.Text("MainCanvas/FreePrize/Time");
        // The text is mm:ss, so 00: is prepended to parse it as a TimeSpan. Up to 3 seconds of
        // drift from the run is allowed, while an empty expected text must match exactly.
        Assert.True(shown == left || left != "" && Math.Abs(TimeSpan.Parse("00:" + shown).TotalSeconds - TimeSpan.Parse("00:" + left).TotalSeconds) <= 3, shown);
        Assert.InRange(Fill("MainCanvas/FreePrize/Fill"), fill - 0.002f, fill + 0.002f);
        // The icon must show the same fill amount as the fill image.
        Assert.Equal(Fill("MainCanvas/FreePrize/Fill"), Fill("MainCanvas/FreePrize/Icon"));
    }

    [Fact]
    public void CustomizationSellsASkinThatThePlayerWearsAfterClosing()
    {
        Hud.Start();
        Play.Click("MainCanvas/Customize");
        Assert.Equal(0f, Time.timeScale);
        // One step right reaches skin 1, priced 40, which cannot be bought with 0 coins until the
        // panel's own reward adds 40.
        Play.Click(Custom + "Skin/Right");
        Assert.Equal("40", Play.Text(Custom + "Skin/Price"));
        Assert.False(Hud.Interactable(Custom + "Skin/Buy"));
        Play.Click(Custom + "Reward");
        Assert.True(Hud.Interactable(Custom + "Skin/Buy"));
        Play.Click(Custom + "Skin/Buy");
        Assert.Equal("0", Play.Text("MainCanvas/Money"));
        // A bought item shows no Buy button; buying also selects it as index 1 and completes
        // achSkin.
        Assert.Null(Host.Find(Custom + "Skin/Buy"));
        var data = Hud.Data.customiztionData;
        Assert.Equal(1, data.skinCurrentIndex);
        Assert.True(Hud.Data.achievementData.achievements.First(a => a.name == "achSkin").completed);

        Play.Click(Custom + "Close");
        Assert.Null(Host.Find("MainCanvas/Customization"));
        Assert.Equal(1f, Time.timeScale);
        // On Close the player's model material gets the same Texture object that is stored in the
        // skin data.
        Assert.Same(data.skins[1].playerSkin, Host.Find("Player/Model").GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex"));
        Play.Click("MainCanvas/Customize");
        // Browsing to an unbought skin and closing must not leave it chosen, so the reopened panel
        // shows an owned skin with no Buy button.
        Play.Click(Custom + "Skin/Right");
        Play.Click(Custom + "Close");
        Play.Click("MainCanvas/Customize");
        Assert.Null(Host.Find(Custom + "Skin/Buy"));
        Assert.Equal("", Hud.Errors);
    }

    [Theory]
    [InlineData("Mount", "Player/Mount", "Saddle")]
    [InlineData("Armor", "Player/Armor", "Bark")]
    public void BoughtDressIsWornByThePlayerAfterClosing(string row, string part, string material)
    {
        Hud.Start();
        // The mount and armor parts are absent until a bought item is worn; after Close they carry
        // the item's material.
        Assert.Null(Host.Find(part));
        Hud.SetMoney(200);
        Play.Click("MainCanvas/Customize");
        Play.Click(Custom + row + "/Right");
        Play.Click(Custom + row + "/Buy");
        Play.Click(Custom + "Close");
        Assert.Equal(material, Host.Find(part).GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal("", Hud.Errors);
    }

    [Fact]
    public void BoughtHatIsWornByThePlayerAndCountsForAchievements()
    {
        Hud.Start();
        Hud.SetMoney(60);
        Play.Click("MainCanvas/Customize");
        Play.Click(Custom + "Hat/Right");
        // Browsing alone puts a Crown preview on the head bone. Buying it for 60 keeps it,
        // completes achHat and sets hatCurrentIndex to 1 after Close.
        Assert.Equal("hat: Crown", Play.Text("Player/CG/Pelvis/Spine/Spine1/Spine2/Neck/Head/Crown(Clone)/Label"));
        Play.Click(Custom + "Hat/Buy");
        Assert.Equal(0, Hud.Data.moneyData.Money);
        Assert.True(Hud.Data.achievementData.achievements.First(a => a.name == "achHat").completed);
        Play.Click(Custom + "Close");
        Assert.Equal(1, Hud.Data.customiztionData.hatCurrentIndex);
        Assert.NotNull(Host.Find("Player/CG/Pelvis/Spine/Spine1/Spine2/Neck/Head/Crown(Clone)"));
    }

    /// <summary>
    /// Skins have 4 entries and the other rows 3, and browsing wraps both ways. Skin Right 5 times
    /// ends at 5 mod 4 = 1 and Skin Left once at 3. Hat Left once ends at 2, Mount Right 4 times at
    /// 4 mod 3 = 1, and Armor Left twice at 1.
    /// </summary>
    [Theory]
    [InlineData("Skin", "Left", 1, "120")]
    [InlineData("Skin", "Right", 5, "40")]
    [InlineData("Hat", "Left", 1, "30")]
    [InlineData("Mount", "Right", 4, "50")]
    [InlineData("Armor", "Left", 2, "40")]
    public void CustomizationBrowsingWrapsAround(string row, string arrow, int clicks, string price)
    {
        Hud.Start();
        Play.Click("MainCanvas/Customize");
        for (int i = 0; i < clicks; i++) Play.Click(Custom + row + "/" + arrow);
        Assert.Equal(price, Play.Text(Custom + row + "/Price"));
        Assert.Equal("", Hud.Errors);
    }

    [Theory]
    [InlineData(39, false)]
    [InlineData(40, true)]
    public void SkinIsSoldOnlyForItsPrice(int money, bool sold)
    {
        Hud.Start();
        Hud.SetMoney(100);
        Play.Click("MainCanvas/Customize");
        Play.Click(Custom + "Skin/Right");
        // Money is lowered after the skin is shown, so the Buy button must follow money changes
        // while the panel is open. A click on the disabled button changes nothing.
        Hud.SetMoney(money);
        Assert.Equal(sold, Hud.Interactable(Custom + "Skin/Buy"));
        Play.Click(Custom + "Skin/Buy");
        Assert.Equal(sold, Hud.Data.customiztionData.skins[1].bought);
        Assert.Equal(sold ? 0 : money, Hud.Data.moneyData.Money);
    }

    [Fact]
    public void PreviewTurnsWhileARotateButtonIsHeld()
    {
        Hud.Start();
        Play.Click("MainCanvas/Customize");
        var preview = Host.Find("Preview").transform;
        // Holds a rotate button for half a second and measures the turn, then waits another half
        // second to check that the preview stopped on release.
        float Turn(string button)
        {
            var b = Host.Find(Custom + button).GetComponent<EventTriggerCallbacks>();
            var before = preview.eulerAngles.y;
            // The pointer handlers are called directly with null event data.
            b.OnPointerDown(null);
            Host.Run(0.5f);
            b.OnPointerUp(null);
            var turned = Angle(before, preview.eulerAngles.y);
            Host.Run(0.5f);
            Assert.Equal(turned, Angle(before, preview.eulerAngles.y), 3);
            return turned;
        }
        // Half a second of holding must turn 5 to 60 degrees, with right positive and left
        // negative.
        Assert.InRange(Turn("RotateRight"), 5f, 60f);
        Assert.InRange(Turn("RotateLeft"), -60f, -5f);
    }

    [Fact]
    public void UpgradeShopSellsALevelAndPausesWhileOpen()
    {
        var dir = Hud.Start();
        Play.Click("MainCanvas/OpenShop");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Economy", "Life", "Hunter", "Power", "Runner" }, Enumerable.Range(1, 5).Select(i => Hud.TextIn(Shop, i, "Name")));
        Assert.Equal("80", Hud.TextIn(Shop, 2, "Price"));
        Hud.SetMoney(100);
        // Buying with 100 coins leaves 20 on both counters. Life level 1 raises max health from 20
        // to 22 and current health with it.
        Hud.ClickIn(Shop, 2, "Buy");
        Assert.Equal("20", Play.Text("MainCanvas/Shop/Money"));
        Assert.Equal("20", Play.Text("MainCanvas/Money"));
        Assert.Equal("1", Hud.TextIn(Shop, 2, "Level"));
        Assert.Equal(22f, GameState.instance.player.MaxHealth);
        Assert.Equal(22f, GameState.instance.player.Health);
        Play.Click("MainCanvas/Shop/Close");
        Assert.Null(Host.Find("MainCanvas/Shop"));
        Assert.Equal(1f, Time.timeScale);

        Hud.Start(dir);
        // After the restart the level is kept and applied again, so max health is 22 at once.
        Assert.Equal(1, Hud.Data.upgradeData.GetUpgradeByName("lifeUpgradeName").CurrentUpgradeLevel);
        Assert.Equal(22f, GameState.instance.player.MaxHealth);
        Assert.Equal("", Hud.Errors);
    }

    [Theory]
    [InlineData(2, "health", 22f)]
    [InlineData(3, "food chance", 0.25f)]
    [InlineData(4, "attack", 1.4f)]
    [InlineData(5, "speed", 0.1f)]
    public void UpgradeRecomputesThePlayerStats(int row, string stat, float value)
    {
        Hud.Start();
        Hud.SetMoney(100);
        Play.Click("MainCanvas/OpenShop");
        Hud.ClickIn(Shop, row, "Buy");
        var player = GameState.instance.player;
        var animal = player.GetComponent<Animal>();
        // Collects the four stats the shop rows affect. The expected array starts from the
        // baselines and only the bought row's stat is replaced, so one purchase must move exactly
        // one stat.
        var stats = new[] { player.MaxHealth, player.GetComponent<PlayerUpgrades>().currentHunterChanceToGetMoreFood, animal.attackStrength, animal.runSpeed.position };
        var expected = new[] { 20f, 0.05f, 1f, 0f };
        expected[Array.IndexOf(new[] { "health", "food chance", "attack", "speed" }, stat)] = value;
        // Rounding to 3 places removes float noise, such as in the 0.25 food chance.
        Assert.Equal(expected, stats.Select(s => (float)Math.Round(s, 3)));
    }

    [Theory]
    [InlineData(59, false)]
    [InlineData(60, true)]
    public void UpgradeIsSoldOnlyForItsPrice(int money, bool sold)
    {
        Hud.Start();
        Play.Click("MainCanvas/OpenShop");
        Hud.SetMoney(money);
        // Hunter in row 3 costs 60: at 59 coins the button is disabled, and a click leaves the
        // level at 0 and the money unchanged.
        Assert.Equal(sold, Hud.Row(Shop, 3).transform.Find("Buy").GetComponent<Button>().interactable);
        Hud.ClickIn(Shop, 3, "Buy");
        Assert.Equal(sold ? 1 : 0, Hud.Data.upgradeData.GetUpgradeByName("hunterUpgrName").CurrentUpgradeLevel);
        Assert.Equal(sold ? 0 : money, Hud.Data.moneyData.Money);
    }
}
