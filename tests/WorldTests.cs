/*
 * Runs the game world for simulated seconds and checks combat, eating, quests, bot spawning,
 * sound, fading messages and the memory game state. WaitFor polls for objects that appear later,
 * and Host.Enter triggers contact between two objects. Quests start through Quest.Accept with a
 * description key, and their progress is read from the Mission text.
 */
using System.Linq;
using UnityEngine;
using VallaTra.Game;
using VallaTra.Sound;
using Xunit;

public class WorldTests
{
    static GameObject WaitFor(string path)
    {
        // Polls in half-second steps, at most 40 times (20 seconds of run time), and fails if the
        // object never appears.
        for (int i = 0; i < 40 && Host.Find(path) == null; i++) Host.Run(0.5f);
        Assert.NotNull(Host.Find(path));
        return Host.Find(path);
    }

    [Fact]
    public void PlayerKillsABotForTheKillLevelAndEatsItsCorpse()
    {
        var dir = Hud.Start();
        Quest.Accept("levelKillDescription");
        var deer = WaitFor("Deer");
        Host.Enter("Player/Attack1", "Deer");
        // After one hit the health bar is at 2/3, so three hits kill. The kill counts on the third
        // hit, and a fourth hit on the dead deer adds nothing.
        Assert.Equal(2f / 3, deer.transform.Find("HealthBar/Pivot").localScale.x, 3);
        Host.Enter("Player/Attack1", "Deer");
        Assert.Equal("Animals. Killed: 0/2", Play.Text("MainCanvas/Mission"));
        Host.Enter("Player/Attack1", "Deer");
        Assert.Equal("Animals. Killed: 1/2", Play.Text("MainCanvas/Mission"));
        Host.Enter("Player/Attack1", "Deer");
        Assert.Equal("Animals. Killed: 1/2", Play.Text("MainCanvas/Mission"));

        // Eat does nothing until the player touches the corpse; eating it then adds one food and
        // deactivates the deer.
        Play.Click("MainCanvas/Eat");
        Assert.Equal(0, Hud.Data.moneyData.Food);
        Host.Enter("Deer/Corpse", "Player");
        Play.Click("MainCanvas/Eat");
        Assert.Equal(1, Hud.Data.moneyData.Food);
        Assert.False(deer.activeSelf);

        var berry = WaitFor("Berry");
        Host.Enter("Berry", "Player");
        Play.Click("MainCanvas/Eat");
        Assert.Equal(2, Hud.Data.moneyData.Food);
        // The berry is deactivated a moment after eating, not in the same frame.
        Host.Run(0.2f);
        Assert.False(berry.activeSelf);
        // Food gained by eating survives a restart without a Save call.
        Hud.Start(dir);
        Assert.Equal(2, Hud.Data.moneyData.Food);
    }

    [Fact]
    public void WolfLeftNextToThePlayerKillsItAndTheQuestIsLost()
    {
        Hud.Start();
        Quest.Accept("levelKillSpecialDescription");
        // Standing still lets the wolves wound the player. Twenty seconds later the quest is
        // dropped and the wolves removed, the giver's billboard returns and health is back above
        // 10, with no lose window.
        Host.Run(10f);
        Assert.InRange(Quest.Player.Health, 1, 19);
        Assert.Equal("Wolves. Killed: 0/2", Play.Text("MainCanvas/Mission"));
        Host.Run(20f);
        Assert.Null(Play.Text("MainCanvas/Mission"));
        Assert.Null(Host.Find("Wolves(Clone)"));
        Assert.NotNull(Host.Find("Giver/Billboard"));
        Assert.True(Quest.Player.Health > 10);
        Assert.Null(Host.Find("MainCanvas/LoseWindow"));
    }

    [Fact]
    public void BotsSpawnAroundThePlayerAndGoBackWhenItIsFar()
    {
        Hud.Start();
        var village = new System.Collections.Generic.List<Bot>();
        // Every bot reported by Spawned must appear 10 to 40 units from the world origin, measured
        // on the ground plane.
        GameState.instance.villageController.Spawned += b =>
        {
            village.Add(b);
            Assert.InRange(new Vector2(b.transform.position.x, b.transform.position.z).magnitude, 10f, 40f);
        };
        Host.Run(20f);
        Assert.Equal(8, village.Count);
        var player = Quest.Player.transform;
        // Once the player is 1000 units away, each bot must be deactivated or within 50 units of
        // the player.
        player.position = new Vector3(1000, 0, 0);
        Host.Run(20f);
        Assert.All(village.Take(8), b => Assert.True(!b.gameObject.activeSelf || Vector3.Distance(b.transform.position, player.position) < 50));
    }

    [Fact]
    public void SoundPlaysAClipByNameOnTheFirstIdleSource()
    {
        Hud.Start();
        var sources = Enumerable.Range(0, 3).Select(i => Host.Find("Sound/Source" + i).GetComponent<AudioSource>()).ToArray();
        // Each Play takes the first idle source: coin goes to Source0, hit1 to Source1 with pitch
        // 2, and an unknown name plays nothing.
        SoundController.Instance.Play("coin");
        SoundController.Instance.Play("hit1", 1f, 2f);
        Assert.True(sources[0].isPlaying && sources[1].isPlaying);
        Assert.Equal(2f, sources[1].pitch);
        SoundController.Instance.Play("no such clip");
        Assert.False(sources[2].isPlaying);
        // The pitched hit1 ends within 0.3 s while coin is still playing, so the next coin reuses
        // Source1 rather than Source2.
        Host.Run(0.3f);
        Assert.True(sources[0].isPlaying);
        Assert.False(sources[1].isPlaying);
        SoundController.Instance.Play("coin");
        Assert.True(sources[1].isPlaying);
        Assert.False(sources[2].isPlaying);
    }

    [Fact]
    public void MessagesFadeOutAndTheSunFlareTurns()
    {
        Hud.Start();
        var message = Host.Find("MainCanvas").transform.Find("Message").GetComponent<GUITextFadeOut>();
        var flare = Host.Find("Sun/Flare").transform;
        var turned = flare.rotation;
        // Write fades with game time: after 2 s the text is partly faded and the sun flare has
        // turned, and after 6 s the message object is gone.
        message.Write("hello");
        Host.Run(2f);
        Assert.Equal("hello", Play.Text("MainCanvas/Message/Text"));
        Assert.InRange(message.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().color.a, 0.3f, 0.7f);
        Assert.False(flare.rotation == turned);
        Host.Run(4f);
        Assert.Null(Host.Find("MainCanvas/Message"));

        // With timeScale 0, a WriteRealtime message is still shown after Host.Run(50f) and is gone
        // after 5 more.
        Time.timeScale = 0f;
        message.WriteRealtime("paused");
        Host.Run(50f);
        Assert.Equal("paused", Play.Text("MainCanvas/Message/Text"));
        Host.Run(5f);
        Assert.Null(Host.Find("MainCanvas/Message"));
    }

    [Fact]
    public void MemoryGameStateIsOneSharedInstanceStartingAtMemory()
    {
        // Reading the property twice must return the same instance, and its state starts at
        // MEMORY.
        var game = VallaTra.Data.Levels.MemoryGame.GameController.GameControllerProperties;
        Assert.Same(game, VallaTra.Data.Levels.MemoryGame.GameController.GameControllerProperties);
        Assert.Equal(VallaTra.Data.Levels.MemoryGame.GameState.MEMORY, game.CurrentGameState);
    }
}
