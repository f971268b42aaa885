/*
 * Tests the main menu, and holds the HUD helper that the other test classes use to open the game
 * scene. Hud.Start resets the host, sends the error stream into a fresh writer that Hud.Errors
 * reads back, starts the scene and gets through the welcome screen when it shows. Row, ClickIn,
 * TypeIn and TextIn reach into the n-th active child of a list, building a numbered path because
 * rows share one name. The menu tests cover loading, settings that are kept across starts in the
 * same directory, panel navigation and the button animator flags.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Data;
using VallaTra.Utils;
using Xunit;

/// <summary>The game scene's HUD as a player drives it: started as a returning player, rows picked by number.</summary>
static class Hud
{
    /// <summary>
    /// A new writer is created on every Start, so Errors only holds what was written since the
    /// latest start.
    /// </summary>
    static StringWriter errors;

    public static GameData Data => Singleton<GameData>.Instance;

    /// <summary>What the engine logged as errors and exceptions since Start.</summary>
    public static string Errors => errors.ToString();

    /// <summary>Starts the game scene; on a first start answers the questions (Bambi, female) and closes the tutorial.</summary>
    public static string Start(string dir = null)
    {
        Host.Reset(Path.GetTempPath()); // the last run quits first: what it logs is not this run's
        Console.SetError(errors = new StringWriter());
        // The directory is returned so that a caller can start again on the same saved data, as
        // the menu tests do with Play.Start("menu", dir).
        dir = Play.Start("game", dir);
        if (Host.Find("MainCanvas/Welcome") != null)
        {
            Host.Type("MainCanvas/Welcome/Name", "Bambi");
            Play.Click("MainCanvas/Welcome/Female");
            Play.Click("MainCanvas/Welcome/Start");
            Play.Click("MainCanvas/Tutorial/Close");
        }
        return dir;
    }

    /// <summary>The n-th (from 1) active child of the object at the path.</summary>
    public static GameObject Row(string list, int n)
    {
        // Inactive children are skipped, so n counts only rows that are shown; ElementAt throws
        // when fewer than n children are active.
        return Host.Find(list).transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ElementAt(n - 1);
    }

    /// <summary>Clicks the path inside the n-th row of a list (rows share one name).</summary>
    public static void ClickIn(string list, int n, string path) => In(list, n, p => Host.Click(p + path));

    public static void TypeIn(string list, int n, string path, string text) => In(list, n, p => Host.Type(p + path, text));

    static void In(string list, int n, Func<string, bool> deliver)
    {
        var row = Row(list, n);
        // Counts how many of the first n active children share the row's name, giving a path of
        // the form name#k for the k-th sibling with that name. For example, if rows 1 to 3 are all
        // called Item, row 3 is reached as list/Item#3/. Inactive siblings are not counted.
        int nth = Host.Find(list).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Take(n).Count(t => t.name == row.name);
        Assert.True(deliver(list + "/" + row.name + "#" + nth + "/"), "not found in row " + n);
        Host.Run(0.1f);
    }

    /// <summary>The text shown at the path inside the n-th row, or null when hidden.</summary>
    public static string TextIn(string list, int n, string path)
    {
        var t = Row(list, n).transform.Find(path);
        // Returns null when the child is missing, is inactive in the hierarchy, or has its Text
        // component disabled, so a hidden label reads as null rather than as its last text.
        return t != null && t.gameObject.activeInHierarchy && t.GetComponent<Text>().enabled ? t.GetComponent<Text>().text : null;
    }

    /// <summary>Sets the coins and lets a frame pass, so lists rebuilt on the change are in place.</summary>
    public static void SetMoney(int coins)
    {
        Data.moneyData.Money = coins;
        Host.Run(0.1f);
    }

    /// <summary>
    /// When nothing exists at the path, Host.Find gives null and this throws instead of returning
    /// false.
    /// </summary>
    public static bool Interactable(string path) => Host.Find(path).GetComponent<Button>().interactable;
}

public class MenuTests
{
    [Fact]
    public void PlayLoadsTheGameSceneWithAProgressBar()
    {
        Play.Start();
        Play.Click("Canvas/Menu/Play");
        Assert.Equal("Loading...", Play.Text("Canvas/Loading/Text"));
        var fill = Host.Find("Canvas/Loading/Bar").GetComponent<Image>().fillAmount;
        // Right after the click the bar is partly filled; one second later the game scene, with
        // its money label at 0, has replaced the menu.
        Assert.InRange(fill, 0.01f, 0.9f);
        Host.Run(1f);
        Assert.Equal("0", Play.Text("MainCanvas/Money"));
        Assert.Null(Host.Find("Canvas/Menu"));
    }

    [Fact]
    public void SettingsPanelOpensAndCloses()
    {
        Play.Start();
        Assert.Null(Host.Find("Canvas/Settings"));
        Play.Click("Canvas/Menu/Settings");
        Assert.Equal("Medium", Play.Text("Canvas/Settings/Quality/Value"));
        Assert.Equal("On", Play.Text("Canvas/Settings/Sound/Value"));
        Play.Click("Canvas/Settings/Close");
        Assert.Null(Host.Find("Canvas/Settings"));
    }

    /// <summary>
    /// Quality wraps around in both directions and starts at Medium, which is level 2 of the six
    /// levels 0 to 5. Going right, one click gives High (3), four clicks wrap to Very low (0) and
    /// five to Low (1). Three clicks left give Ultra (5).
    /// </summary>
    [Theory]
    [InlineData("Right", 1, "High", 3)]
    [InlineData("Right", 4, "Very low", 0)]
    [InlineData("Right", 5, "Low", 1)]
    [InlineData("Left", 3, "Ultra", 5)]
    public void QualityArrowsWrapAroundAndTheChoiceIsKept(string arrow, int clicks, string shown, int level)
    {
        var dir = Play.Start();
        Play.Click("Canvas/Menu/Settings");
        for (int i = 0; i < clicks; i++) Play.Click("Canvas/Settings/Quality/" + arrow);
        Assert.Equal(shown, Play.Text("Canvas/Settings/Quality/Value"));
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        // Starting the menu again on the same directory must apply the saved level before Settings
        // is even opened.
        Play.Start("menu", dir);
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Play.Click("Canvas/Menu/Settings");
        Assert.Equal(shown, Play.Text("Canvas/Settings/Quality/Value"));
    }

    [Fact]
    public void SoundTogglesAndIsKeptAcrossStarts()
    {
        var dir = Play.Start();
        Play.Click("Canvas/Menu/Settings");
        // Sound has only two values, so either arrow toggles it. Off sets AudioListener.volume to
        // 0 and On sets it to 1, and the choice is kept across a new start.
        Play.Click("Canvas/Settings/Sound/Right");
        Assert.Equal("Off", Play.Text("Canvas/Settings/Sound/Value"));
        Assert.Equal(0f, AudioListener.volume);

        Play.Start("menu", dir);
        Assert.Equal(0f, AudioListener.volume);
        Play.Click("Canvas/Menu/Settings");
        Assert.Equal("Off", Play.Text("Canvas/Settings/Sound/Value"));
        Play.Click("Canvas/Settings/Sound/Left");
        Assert.Equal("On", Play.Text("Canvas/Settings/Sound/Value"));
        Assert.Equal(1f, AudioListener.volume);
        Play.Click("Canvas/Settings/Sound/Left");
        Assert.Equal("Off", Play.Text("Canvas/Settings/Sound/Value"));
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void NavigationOpensLinkedPanelsAndGoesBack()
    {
        Play.Start();
        Assert.NotNull(Host.Find("Canvas/Menu"));
        Assert.Null(Host.Find("Canvas/About"));
        Assert.Null(Host.Find("Canvas/Credits"));

        // Opening About hides the menu and shows both the About and Credits texts; Back reverses
        // this, and the second round checks that it still works.
        Play.Click("Canvas/Menu/About");
        Assert.Null(Host.Find("Canvas/Menu"));
        Assert.Equal("A young deer grows a family in the forest.", Play.Text("Canvas/About/Text"));
        Assert.Equal("Made by a small team.", Play.Text("Canvas/Credits/Text"));

        Play.Click("Canvas/About/Back");
        Assert.NotNull(Host.Find("Canvas/Menu"));
        Assert.Null(Host.Find("Canvas/About"));
        Assert.Null(Host.Find("Canvas/Credits"));

        Play.Click("Canvas/Menu/About");
        Play.Click("Canvas/About/Back");
        Assert.NotNull(Host.Find("Canvas/Menu/Play"));
        Assert.Null(Host.Find("Canvas/About"));
    }

    [Fact]
    public void ButtonAnimatesHoverAndPress()
    {
        Play.Start();
        var animator = Host.Find("Canvas/Menu/Settings").GetComponent<Animator>();
        Assert.False(animator.GetBool("Pressed"));
        Play.Click("Canvas/Menu/Settings");
        // After the click the animator has Highlighted, Pressed and Normal all set, while Pressed
        // was false before it.
        Assert.True(animator.GetBool("Highlighted"));
        Assert.True(animator.GetBool("Pressed"));
        Assert.True(animator.GetBool("Normal"));
    }
}
