using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start program does, in a fresh save folder, and reads what it shows.</summary>
public static class Play
{
    public static string Start(string scene = "menu", string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "vallatra-tests", Guid.NewGuid().ToString("N"));
        Host.Reset(dir);
        Scenes.RegisterAll();
        Host.LoadScene(scene);
        Host.Run(0.1f);
        return dir;
    }

    public static string Text(string path)
    {
        var t = Host.ActiveTexts().FirstOrDefault(p => p.Key == path);
        return t.Key == null ? null : t.Value;
    }

    public static void Click(string path)
    {
        Assert.True(Host.Click(path), "not found: " + path);
        Host.Run(0.1f);
    }
}
