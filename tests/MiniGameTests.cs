/*
 * Plays the three mini-games that start from the main game: the tap game, the catch game and the
 * cube game. StartGame accepts the level, checks that the main canvas and camera are gone and that
 * the village controller's object limit is 0, then taps Start. MainGameBack checks the reverse,
 * with the limit back at 8. Tap picks an icon by its sprite texture, renames it so it has a fixed
 * path, and clicks it. The play loops are bounded, so a game that never ends fails an assertion
 * instead of hanging.
 */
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
        // The Start button is only clicked after 0.3 s of play.
        Host.Run(0.3f);
        Play.Click(game + "/Canvas/Start");
        Assert.Null(Host.Find(game + "/Canvas/Start"));
    }

    /// <summary>Taps the first icon on screen showing a target (apple) or not (stone); false when there is none.</summary>
    static bool Tap(bool target)
    {
        // An icon whose texture is named apple is a target; any other texture counts as a
        // non-target, so Tap(false) takes the first icon that is not an apple.
        var icon = Object.FindObjectsOfType<IconObject>().FirstOrDefault(i => (i.GetComponent<Image>().overrideSprite.texture.name == "apple") == target);
        if (icon == null) return false;
        // Renaming gives Host.Click a path to this one icon, since all spawned icons share a clone
        // name.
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
        // At Go! no icon has spawned yet, and one second later the countdown label is gone.
        Assert.Null(Host.Find("TapGame(Clone)/Canvas/Icon(Clone)"));
        Host.Run(1f);
        Assert.Null(Host.Find("TapGame(Clone)/Canvas/Countdown"));
        // Taps targets until the game object disappears, waiting half a second whenever none is on
        // screen; 30 rounds bound the loop.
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
            // Each wrong tap records the lives label, or "gone" once the label has disappeared
            // with the game, so three wrong taps from 3/3 give 2/3, 1/3 and then the end.
            if (Tap(false)) lives.Add(Play.Text("TapGame(Clone)/Canvas/Lives") ?? "gone");
            else Host.Run(0.5f);
        }
        Assert.Equal(new[] { "2/3", "1/3", "gone" }, lives);
        MainGameBack();
        Assert.Equal("You lost the game.", Play.Text("MainCanvas/LoseWindow/Text"));
        Play.Click("MainCanvas/LoseWindow/Restart");
        // Restart reopens the tap game with full lives and its start button, while the main canvas
        // stays hidden.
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
            // Host.Enter fails while no fruit exists, so a catch only counts in rounds where a
            // fruit is falling. When the first catch makes the score 1/3, the caught fruit must be
            // gone.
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
        // After the 4 s countdown the timer reads 00:30, after 29 s more it reads 00:01, and 1.1 s
        // later the game ends as a loss.
        Assert.Equal("00:30", Play.Text(game + "/Canvas/Timer"));
        Host.Run(29f);
        Assert.Equal("00:01", Play.Text(game + "/Canvas/Timer"));
        Host.Run(1.1f);
        MainGameBack();
        Assert.Null(Host.Find(game));
        Assert.Equal("You lost the game.", Play.Text("MainCanvas/LoseWindow/Text"));
    }

    /// <summary>
    /// Tiles are reached by numbered paths Tile#1, Tile#2 and so on under this prefix.
    /// </summary>
    const string Tiles = "CubeGame(Clone)/Canvas/Tiles/";

    [Fact]
    public void CubeClimbsTheLitTilesTakesTheCoinsAndWins()
    {
        StartGame("levelCubeDescription", "CubeGame(Clone)");
        Host.Run(4f);
        Assert.Equal("0/5", Play.Text("CubeGame(Clone)/Canvas/Score"));
        // The first four tiles are clicked in order, each one lit before its click, and the cube
        // moves onto each. After each odd tile the next tile carries a coin, so tiles 2 and 4 hold
        // coins.
        for (int i = 1; i <= 4; i++)
        {
            Assert.NotNull(Host.Find(Tiles + "Tile#" + i + "/Lit"));
            Play.Click(Tiles + "Tile#" + i);
            Assert.Equal(Host.Find(Tiles + "Tile#" + i).transform.position, Host.Find("CubeGame(Clone)/Cube").transform.position);
            Assert.Equal(i % 2 == 1, Host.Find(Tiles + "Tile#" + (i + 1) + "/Coin(Clone)") != null);
        }
        // The last tile climbed is no longer lit, the score is 4/5, and clicking the fifth tile
        // wins the game.
        Assert.Null(Host.Find(Tiles + "Tile#4/Lit"));
        Assert.Equal("4/5", Play.Text("CubeGame(Clone)/Canvas/Score"));
        Assert.Equal("12", Play.Text("CubeGame(Clone)/Canvas/Coins"));
        Play.Click(Tiles + "Tile#5");
        MainGameBack();
        Assert.Equal("+40", Play.Text("MainCanvas/WinWindow/Coins"));
    }

    [Fact]
    public void WrongTileShakesTheCameraLosesAndRestartPlaysAFreshRound()
    {
        StartGame("levelCubeDescription", "CubeGame(Clone)");
        Host.Run(4f);
        Play.Click(Tiles + "Tile#1");
        // Tile 3 right after tile 1 is out of order, so the score stays at 1/5 and the camera is
        // moved off its rest position by the shake. Half a second later the game is lost.
        Play.Click(Tiles + "Tile#3");
        Play.Click(Tiles + "Tile#2");
        Assert.Equal("1/5", Play.Text("CubeGame(Clone)/Canvas/Score"));
        Assert.NotEqual(Vector3.zero, Host.Find("CubeGame(Clone)/CameraHolder/Camera").transform.localPosition);
        Host.Run(0.5f);
        MainGameBack();
        Assert.Equal("You lost the game.", Play.Text("MainCanvas/LoseWindow/Text"));
        Play.Click("MainCanvas/LoseWindow/Restart");
        Host.Run(0.3f);
        Play.Click("CubeGame(Clone)/Canvas/Start");
        Host.Run(4f);
        // After Restart the round starts fresh at 0/5, with tile 1 lit again.
        Assert.Equal("0/5", Play.Text("CubeGame(Clone)/Canvas/Score"));
        Assert.NotNull(Host.Find(Tiles + "Tile#1/Lit"));
    }
}
