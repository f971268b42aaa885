using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Data.Levels.MiniGames;
using VallaTra.Game;
using Xunit;

public class MiniGameTests
{
    /// <summary>Accepts the mini-game level and taps its start button; the 3-2-1 countdown then runs.</summary>
    static void StartGame(string level, string game)
    {
        Hud.Start();
        Quest.Accept(level);
        Assert.Null(Host.Find("MainCanvas"));
        Assert.Null(Host.Find("Camera"));
        Assert.Equal(0, GameState.instance.villageController.maxObjectCount);
        Host.Run(0.3f);
        Play.Click(game + "/Canvas/Start");
        Assert.Null(Host.Find(game + "/Canvas/Start"));
    }

    /// <summary>Taps the first icon on screen showing a target (apple) or not (stone); false when there is none.</summary>
    static bool Tap(bool target)
    {
        var icon = Object.FindObjectsOfType<IconObject>().FirstOrDefault(i => (i.GetComponent<Image>().overrideSprite.texture.name == "apple") == target);
        if (icon == null) return false;
        icon.name = "Tapped";
        Assert.True(Host.Click("TapGame(Clone)/Canvas/Tapped"));
        Host.Run(0.05f);
        return true;
    }

    static void MainGameBack()
    {
        Assert.NotNull(Host.Find("MainCanvas"));
        Assert.NotNull(Host.Find("Camera"));
        Assert.Equal(8, GameState.instance.villageController.maxObjectCount);
    }

    [Fact]
    public void TapGameCountsDownPlaysAndWinsBackInTheMainGame()
    {
        StartGame("levelMiniGameDescription", "TapGame(Clone)");
        Assert.Equal("3", Play.Text("TapGame(Clone)/Canvas/Countdown"));
        Host.Run(1f);
        Assert.Equal("2", Play.Text("TapGame(Clone)/Canvas/Countdown"));
        Host.Run(1f);
        Assert.Equal("1", Play.Text("TapGame(Clone)/Canvas/Countdown"));
        Host.Run(1f);
        Assert.Equal("Go!", Play.Text("TapGame(Clone)/Canvas/Countdown"));
        Assert.Null(Host.Find("TapGame(Clone)/Canvas/Icon(Clone)"));
        Host.Run(1f);
        Assert.Null(Host.Find("TapGame(Clone)/Canvas/Countdown"));
        for (int i = 0; i < 30 && Host.Find("TapGame(Clone)") != null; i++)
        {
            if (!Tap(true)) Host.Run(0.5f);
        }
        MainGameBack();
        Assert.Equal("+40", Play.Text("MainCanvas/WinWindow/Coins"));
        Assert.Null(Host.Find("TapGame(Clone)"));
    }

    [Fact]
    public void WrongTapsCostLivesAndLosingAllOffersARestart()
    {
        StartGame("levelMiniGameDescription", "TapGame(Clone)");
        Host.Run(3.8f);
        var lives = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 40 && Host.Find("TapGame(Clone)") != null; i++)
        {
            if (Tap(false)) lives.Add(Play.Text("TapGame(Clone)/Canvas/Lives") ?? "gone");
            else Host.Run(0.5f);
        }
        Assert.Equal(new[] { "2/3", "1/3", "gone" }, lives);
        MainGameBack();
        Assert.Equal("You lost the game.", Play.Text("MainCanvas/LoseWindow/Text"));
        Play.Click("MainCanvas/LoseWindow/Restart");
        Assert.Equal("3/3", Play.Text("TapGame(Clone)/Canvas/Lives"));
        Assert.Equal("Tap to start", Play.Text("TapGame(Clone)/Canvas/Start/Label"));
        Assert.Null(Host.Find("MainCanvas"));
    }

    [Fact]
    public void CatchingTheFruitWinsTheCatchGame()
    {
        StartGame("levelCatchDescription", "CatchGame(Clone)");
        Host.Run(3.8f);
        Assert.Equal("0/3", Play.Text("CatchGame(Clone)/Canvas/Score"));
        for (int i = 0; i < 30 && Host.Find("CatchGame(Clone)") != null; i++)
        {
            Host.Run(0.5f);
            if (Host.Enter("CatchGame(Clone)/Basket", "CatchGame(Clone)/Spawner/Drop/Fruit(Clone)") && Play.Text("CatchGame(Clone)/Canvas/Score") == "1/3")
                Assert.Null(Host.Find("CatchGame(Clone)/Spawner/Drop/Fruit(Clone)"));
        }
        MainGameBack();
        Assert.Equal("+40", Play.Text("MainCanvas/WinWindow/Coins"));
    }

    [Theory]
    [InlineData("levelMiniGameDescription", "TapGame(Clone)")]
    [InlineData("levelCatchDescription", "CatchGame(Clone)")]
    public void MiniGameIsLostWhenItsTimeRunsOut(string level, string game)
    {
        StartGame(level, game);
        Host.Run(4f);
        Assert.Equal("00:30", Play.Text(game + "/Canvas/Timer"));
        Host.Run(29f);
        Assert.Equal("00:01", Play.Text(game + "/Canvas/Timer"));
        Host.Run(1.1f);
        MainGameBack();
        Assert.Null(Host.Find(game));
        Assert.Equal("You lost the game.", Play.Text("MainCanvas/LoseWindow/Text"));
    }

    [Fact]
    public void CubeGameStartsItsRoundAfterTheCountdown()
    {
        StartGame("levelCubeDescription", "CubeGame(Clone)");
        var manager = Object.FindObjectOfType<VallaTra.Data.Levels.CubeUp.GameManager>();
        Assert.False(manager.isGameStartedFirstTime);
        Host.Run(4f);
        Assert.True(manager.isGameStartedFirstTime);
        Assert.Equal(10, manager.coins);
        Assert.Equal(1, manager.level);
    }
}
