/*
 * Plays every level kind through to its goal, the timed levels through to a loss, and checks what
 * the quest components change on the player and in the scene. Each test opens the game with
 * Hud.Start and takes the level from the giver through Quest.Accept. Steps then go through Do,
 * which turns a short notation into trigger entries, clicks or attack hits and lets 0.1 s of play
 * pass after each. Checks read the mission and timer labels, the win and lose windows, the coin
 * balance and Hud.Errors, which must stay empty on the winning paths.
 */
using System.Linq;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.AI;
using VallaTra.Data.Levels;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Full scene path of the smasher object; Do puts it in place of the letter S on either side of
    /// '&lt;'.
    /// </summary>
    const string Smasher = "Player/Horsi_CG/Horsi_ Pelvis/Horsi_ Spine/Horsi_ Spine1/Horsi_ Spine2/Horsi_ Neck/Horsi_ Neck1/Horsi_ Head/Smasher(Clone)";

    /// <summary>
    /// One step of play: "A" the player enters trigger A, "A&lt;B" object B enters trigger A
    /// ("S" is the smasher the quest puts on the player's head), "!A" a click on A, "*A" the player's attack hits A.
    /// </summary>
    static void Do(string step)
    {
        bool ok;
        if (step[0] == '!') ok = Host.Click(step.Substring(1));
        else if (step[0] == '*') ok = Host.Enter("Player/Attack1", step.Substring(1));
        else if (step.Contains("<"))
        {
            // Both replacements are needed because S can be the trigger or the entering object.
            // For example "Vases(Clone)/Vase1<S" becomes the vase path, '<', then the Smasher
            // path, so p[0] is the vase and p[1] the smasher. Only an S directly next to '<' is
            // replaced.
            var p = step.Replace("S<", Smasher + "<").Replace("<S", "<" + Smasher).Split('<');
            ok = Host.Enter(p[0], p[1]);
        }
        else ok = Host.Enter(step, "Player");
        // A false result fails the test with the step's own text, so a wrong path cannot pass
        // silently as a step that did nothing.
        Assert.True(ok, "not found: " + step);
        // Each step runs the host for 0.1 s, so effects that show on a later frame are in place
        // before the next step or assertion.
        Host.Run(0.1f);
    }

    /// <summary>
    /// Each row gives the level, its steps separated by commas, the mission text expected just
    /// before the last step, and the reward in coins. Repeated steps, such as three hits on the
    /// same boar, are kept as separate entries. The tutorial row has a single step, so nothing is
    /// played before the check and the mission text must be empty.
    /// </summary>
    [Theory]
    [InlineData("levelCoinsDescription", "Coins(Clone)/Coin1,Coins(Clone)/Coin2,Coins(Clone)/Coin3", "Coins: 2/3", 30)]
    [InlineData("levelItemsDescription", "Mushrooms(Clone)/Mushroom1,Mushrooms(Clone)/Mushroom2", "Mushrooms: 1/2", 25)]
    [InlineData("levelItemsTimeDescription", "Bushes(Clone)/Bush,!Bushes(Clone)/Canvas/Pick,!Bushes(Clone)/Canvas/Pick,!Bushes(Clone)/Canvas/Pick", "Berries: 2/3", 35)]
    [InlineData("levelVasesDescription", "Vases(Clone)/Vase1<S,Vases(Clone)/Vase2<S", "Vases: 1/2", 25)]
    [InlineData("levelKillDescription", "*Hunt(Clone)/Boar,*Hunt(Clone)/Boar,*Hunt(Clone)/Boar,*Hunt(Clone)/Hare,*Hunt(Clone)/Hare,*Hunt(Clone)/Hare", "Animals. Killed: 1/2", 40)]
    [InlineData("levelKillSpecialDescription", "*Wolves(Clone)/Hare,*Wolves(Clone)/Hare,*Wolves(Clone)/Hare,*Wolves(Clone)/Wolf,*Wolves(Clone)/Wolf,*Wolves(Clone)/Wolf,*Wolves(Clone)/Wolf,*Wolves(Clone)/Wolf,*Wolves(Clone)/Wolf", "Wolves. Killed: 1/2", 40)]
    [InlineData("levelScoresDescription", "S<Fences(Clone)/Bush1,S<Fences(Clone)/Fence1,S<Fences(Clone)/Fence2", "Scores: 8/10", 30)]
    [InlineData("levelScoresTimeDescription", "S<Fences(Clone)/Fence1,S<Fences(Clone)/Fence1,S<Fences(Clone)/Fence2", "Scores: 5/10", 35)]
    [InlineData("levelReachPointDescription", "Trail(Clone)/Steps1,Trail(Clone)/Oak", "Reach the old oak.", 20)]
    [InlineData("levelRaceDescription", "Race(Clone)/P1,Race(Clone)/P2,Race(Clone)/P3", "Win the race.", 50)]
    [InlineData("levelSwimRaceDescription", "SwimRace(Clone)/P1,SwimRace(Clone)/P2,SwimRace(Clone)/P3", "Win the swimming race.", 50)]
    [InlineData("levelTutorialDescription", "Meadow(Clone)/Finish", "", 10)]
    public void EachLevelKindIsWonByPlayingItsGoal(string level, string steps, string beforeLast, int reward)
    {
        Hud.Start();
        Quest.Accept(level);
        // Every step except the last is played first; the mission text must then match beforeLast
        // and no win window may exist, so only the last step can win the level.
        var s = steps.Split(',');
        for (int i = 0; i < s.Length - 1; i++) Do(s[i]);
        Assert.Equal(beforeLast, Play.Text("MainCanvas/Mission"));
        Assert.Null(Host.Find("MainCanvas/WinWindow"));
        Do(s[s.Length - 1]);
        // The win window shows the reward with a plus sign, and because the game starts fresh the
        // balance equals the reward.
        Assert.Equal("+" + reward, Play.Text("MainCanvas/WinWindow/Coins"));
        Assert.Equal(reward, Hud.Data.moneyData.Money);
        // After a win the mission and timer labels are hidden, so Play.Text returns null for both.
        Assert.Null(Play.Text("MainCanvas/Mission"));
        Assert.Null(Play.Text("MainCanvas/Timer"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// The timer starts at the level's full time in minutes and seconds, e.g. 90 s shows as 01:30.
    /// After seconds minus one it reads 00:01, and 1.5 s more ends the level. The row for the
    /// scores level expects an empty lose message.
    /// </summary>
    [Theory]
    [InlineData("levelItemsTimeDescription", 90, "01:30", "Time is up! You didn't find everything.")]
    [InlineData("levelScoresTimeDescription", 60, "01:00", "")]
    public void TimedLevelsAreLostAtZeroAndCanBeRestarted(string level, int seconds, string full, string message)
    {
        Hud.Start();
        Quest.Player.transform.position = new Vector3(-200, 0, 0); // away from the wolves' forest
        Quest.Accept(level);
        Assert.Equal(full, Play.Text("MainCanvas/Timer"));
        Host.Run(seconds - 1f);
        Assert.Equal("00:01", Play.Text("MainCanvas/Timer"));
        Assert.Null(Host.Find("MainCanvas/LoseWindow"));
        Host.Run(1.5f);
        Assert.Equal(message, Play.Text("MainCanvas/LoseWindow/Text"));
        Assert.Null(Play.Text("MainCanvas/Timer"));
        Assert.Null(Play.Text("MainCanvas/Mission"));
        // A lost level pauses the game with a time scale of 0. Restart sets the time scale back to
        // 1, restores the full timer and the mission, and pays nothing.
        Assert.Equal(0f, Time.timeScale);

        Play.Click("MainCanvas/LoseWindow/Restart");
        Assert.Null(Host.Find("MainCanvas/LoseWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(full, Play.Text("MainCanvas/Timer"));
        Assert.NotNull(Play.Text("MainCanvas/Mission"));
        Assert.Equal(0, Hud.Data.moneyData.Money);
    }

    /// <summary>
    /// The reach-point level moves the player to its start and sets the walk animator speed to 2.2,
    /// and winning it puts the speed back to 1. The items level removes the Rock, darkens the
    /// ambient sky and places the cart at the player until both mushrooms are found. The coins
    /// level sets the player's rigidbody mass, and its energy pickup refills energy and disappears.
    /// </summary>
    [Fact]
    public void QuestComponentsPlaceThePlayerGuideItAndUndoTheirChangesAtTheEnd()
    {
        Hud.Start();
        var animal = Quest.Player.GetComponent<Animal>();
        Quest.Accept("levelReachPointDescription");
        Assert.Equal(new Vector3(0, 0, 30), Quest.Player.transform.position);
        Assert.Equal(2.2f, animal.walkSpeed.animator);
        Host.Enter("Trail(Clone)/Steps1", "Player");
        // 1.3 s after the first trail step is entered, its print turns green and the arrow turns
        // to the next step.
        Host.Run(1.3f);
        Assert.Equal(Color.green, Host.Find("Trail(Clone)/Steps1/Print").GetComponent<SpriteRenderer>().color);
        Assert.True(Quest.ArrowAt("Trail(Clone)/Steps2"));
        Host.Enter("Trail(Clone)/Oak", "Player");
        Host.Run(0.1f);
        Assert.Equal(1f, animal.walkSpeed.animator);

        Quest.Accept("levelItemsDescription");
        Assert.Null(Host.Find("Rock"));
        Assert.Equal(Color.black, RenderSettings.ambientSkyColor);
        Assert.Equal(Quest.Player.transform.position, Host.Find("Cart(Clone)").transform.position);
        Host.Enter("Mushrooms(Clone)/Mushroom1", "Player");
        // The mission counter changes as soon as the trigger is entered, while the popup only
        // appears after a frame has run.
        Assert.Equal("Mushrooms: 1/2", Play.Text("MainCanvas/Mission"));
        Host.Run(0.1f);
        Assert.Equal("Mushroom found!", Play.Text("MainCanvas/Popup/Text"));
        Host.Enter("Mushrooms(Clone)/Mushroom2", "Player");
        Host.Run(0.1f);
        Assert.NotNull(Host.Find("Rock"));
        Assert.Equal(Color.white, RenderSettings.ambientSkyColor);

        Quest.Accept("levelCoinsDescription");
        Assert.Equal(0.05f, Quest.Player.GetComponent<Rigidbody>().mass);
        // Energy is first dropped to 1 so that the refill up to MaxEnergy can be seen.
        Quest.Player.Energy = 1;
        Host.Enter("Coins(Clone)/Energy", "Player");
        Host.Run(0.1f);
        Assert.Equal(Quest.Player.MaxEnergy, Quest.Player.Energy);
        Assert.Equal("Energy restored!", Play.Text("MainCanvas/Popup/Text"));
        Assert.Null(Host.Find("Coins(Clone)/Energy"));
        Assert.Equal("", Hud.Errors);
    }

    /// <summary>
    /// After one hit, the companion's health still equals maxHealth minus the player's
    /// attackStrength twelve seconds later. Further hits kill it, and once it is dead a fight with
    /// a boar leaves its NavMeshAgent stopped.
    /// </summary>
    [Fact]
    public void TheCompanionDiesOfItsWoundsAndThenStaysOutOfFights()
    {
        Hud.Start();
        Quest.Accept("levelKillDescription");
        var companion = Host.Find("Companion(Clone)").GetComponent<QuestBotFollower>();
        Do("*Companion(Clone)");
        Host.Run(12f);
        Assert.Equal(companion.maxHealth - Quest.Player.GetComponent<Animal>().attackStrength, companion.health);
        // The loop stops after at most 20 hits, so a companion that never dies fails the assertion
        // below instead of the test looping forever.
        for (int i = 0; i < 20 && !companion.IsDead; i++) Do("*Companion(Clone)");
        Assert.True(companion.IsDead);
        Do("*Hunt(Clone)/Boar");
        Host.Run(2f);
        Assert.True(companion.GetComponent<NavMeshAgent>().isStopped);
    }

    /// <summary>
    /// Accepting the race puts the player at the start with input disabled and only checkpoint P1
    /// present. The countdown shows 3, 2, 1 and Go! one second apart, and input comes back at Go!.
    /// Each checkpoint removes itself when entered and reveals the next one.
    /// </summary>
    [Fact]
    public void RaceCountsDownHoldsInputAndTakesCheckpointsInOrder()
    {
        Hud.Start();
        Quest.Accept("levelRaceDescription");
        Assert.Equal(new Vector3(0, 0, 100), Quest.Player.transform.position);
        Assert.False(Quest.Player.GetComponent<MalbersInput>().enabled);
        Assert.Equal("3", Play.Text("Race(Clone)/Canvas/Countdown"));
        Assert.NotNull(Host.Find("Race(Clone)/P1"));
        Assert.Null(Host.Find("Race(Clone)/P2"));
        Host.Run(1f);
        Assert.Equal("2", Play.Text("Race(Clone)/Canvas/Countdown"));
        Host.Run(1f);
        Assert.Equal("1", Play.Text("Race(Clone)/Canvas/Countdown"));
        Assert.False(Quest.Player.GetComponent<MalbersInput>().enabled);
        Host.Run(1f);
        Assert.Equal("Go!", Play.Text("Race(Clone)/Canvas/Countdown"));
        Assert.True(Quest.Player.GetComponent<MalbersInput>().enabled);
        Host.Enter("Race(Clone)/P1", "Player");
        Assert.Null(Host.Find("Race(Clone)/P1"));
        Assert.NotNull(Host.Find("Race(Clone)/P2"));
        Assert.Null(Host.Find("Race(Clone)/P3"));
        Host.Enter("Race(Clone)/P2", "Player");
        Host.Enter("Race(Clone)/P3", "Player");
        Assert.Equal("+50", Play.Text("MainCanvas/WinWindow/Coins"));
    }

    [Fact]
    public void RaceIsLostWhenARivalArrivesFirst()
    {
        Hud.Start();
        // a second rival on the same line arrives in the same frame: the quest is lost once
        var race = Hud.Data.levelData.levels.Single(l => l.description == "levelRaceDescription").levelPrefabs[0].GetComponent<RaceQuest>();
        var twin = Object.Instantiate(race.contestants[0].gameObject, race.transform);
        race.contestants = new[] { race.contestants[0], twin.GetComponent<RaceContestant>() };
        race.contestantPos = new[] { race.contestantPos[0], race.contestantPos[0] };
        Quest.Accept("levelRaceDescription");
        Host.Run(4f);
        Host.Enter("Race(Clone)/P1", "Player");
        // There is no lose window 15 s after the first checkpoint, but there is one 8 s later. The
        // race object is then removed, and Continue closes the window, sets the time scale back to
        // 1 and pays nothing.
        Host.Run(15f);
        Assert.Null(Host.Find("MainCanvas/LoseWindow"));
        Host.Run(8f);
        Assert.Equal("Someone else finished first.", Play.Text("MainCanvas/LoseWindow/Text"));
        Assert.Null(Host.Find("Race(Clone)"));
        Assert.NotNull(Host.Find("MainCanvas/LoseWindow/Restart"));
        Play.Click("MainCanvas/LoseWindow/Continue");
        Assert.Null(Host.Find("MainCanvas/LoseWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Hud.Data.moneyData.Money);
    }
}
