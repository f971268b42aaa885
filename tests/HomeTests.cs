/*
 * Plays one visit to the home from start to finish. Entering the entrance trigger shows a loading
 * screen with a progress bar and then moves the player into the home, where a tutorial appears
 * that takes two clicks on Close. The test then tries to buy the path improvement without coins
 * and again with coins, and checks the price, the speed bonus and the achievement count. Last, the
 * player leaves by the exit and comes back, to see that the purchase and the finished tutorial are
 * kept.
 */
using System.Linq;
using MalbersAnimations;
using UnityEngine;
using VallaTra.Data.Achievement;
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeLoadsWithATutorialSellsImprovementsAndSendsThePlayerBack()
    {
        Hud.Start();
        Host.Enter("HomeEntrance", "Player");
        Assert.Equal("Loading home...", Play.Text("MainCanvas/HomeLoading/Text"));
        Host.Run(0.2f);
        // Partway through loading the bar must be partly filled, neither empty nor full; the wide
        // range leaves room for frame timing.
        Assert.InRange(Host.Find("MainCanvas/HomeLoading/Bar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.1f, 0.8f);
        Host.Run(0.5f);
        Assert.Null(Host.Find("MainCanvas/HomeLoading"));
        Assert.Equal(new Vector3(500, 0, 500), Quest.Player.transform.position);
        Assert.Null(Host.Find("HomeCanvas/Tutor"));
        Host.Run(1f);
        Assert.Equal("This is your home. Walk into a glowing zone to build an improvement for your family.", Play.Text("HomeCanvas/Tutor/Text"));
        Play.Click("HomeCanvas/Tutor/Close");
        // The first click on Close does not dismiss the tutorial; only the second click, half a
        // second later, removes it and marks it finished.
        Assert.NotNull(Host.Find("HomeCanvas/Tutor"));
        Host.Run(0.5f);
        Play.Click("HomeCanvas/Tutor/Close");
        Assert.Null(Host.Find("HomeCanvas/Tutor"));
        Assert.True(Hud.Data.homeData.homeTutorialFinished);

        Host.Enter("Home/Yard/Path", "Player");
        Assert.Equal("Buy Trodden path", Play.Text("HomeCanvas/Buy/Name"));
        Assert.Equal("Speed +2", Play.Text("HomeCanvas/Buy/Stats"));
        Assert.Equal("30", Play.Text("HomeCanvas/Buy/Price"));
        Play.Click("HomeCanvas/Buy");
        Assert.Equal("Not enough coins to buy Trodden path", Play.Text("HomeCanvas/Message/Text"));
        Assert.NotNull(Host.Find("Home/Yard/Path/Fence"));

        Hud.Data.moneyData.Money = 100;
        Play.Click("HomeCanvas/Buy");
        // 100 coins minus the price of 30 leaves 70, and a successful purchase removes both the
        // buy panel and the fence.
        Assert.Equal(70, Hud.Data.moneyData.Money);
        Assert.Null(Host.Find("HomeCanvas/Buy"));
        Assert.Null(Host.Find("Home/Yard/Path/Fence"));
        Assert.Equal("Path built", Play.Text("Home/Yard/Path/Built/Label"));
        // The speed bonus is read from the run speed's position value and compared to three
        // decimal places.
        Assert.Equal(0.4f, Quest.Player.GetComponent<Animal>().runSpeed.position, 3);
        Assert.Equal(1, Hud.Data.achievementData.achievements.OfType<AchievementHomeImprovement>().Single().achievementVal);
        // Leaving the zone and entering it again shows a message naming the built improvement
        // instead of the buy panel.
        Host.Exit("Home/Yard/Path", "Player");
        Host.Enter("Home/Yard/Path", "Player");
        Assert.Null(Host.Find("HomeCanvas/Buy"));
        Assert.Equal("Trodden path (Speed +2)", Play.Text("HomeCanvas/Message/Text"));

        Host.Enter("Home/Exit", "Player");
        Host.Run(0.2f);
        Assert.Equal(new Vector3(0, 0, -20), Quest.Player.transform.position);
        Assert.Null(Host.Find("Home"));
        Assert.Null(Host.Find("HomeCanvas"));
        Host.Enter("HomeEntrance", "Player"); // stepping off the entrance where the player came back
        Host.Run(0.5f);
        // The first Enter after coming back must not load the home; only the next Enter loads it,
        // with the built path and no tutorial.
        Assert.Null(Host.Find("Home"));
        Host.Enter("HomeEntrance", "Player");
        Host.Run(2f);
        Assert.NotNull(Host.Find("Home/Yard/Path/Built"));
        Assert.Null(Host.Find("HomeCanvas/Tutor"));
    }
}
