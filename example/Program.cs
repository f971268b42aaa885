using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads the "menu" scene, then reads one command a line on standard input and
/// delivers it as the engine would (a click, typed text, a trigger enter/exit, time passing). After
/// each command a few frames run and the texts and pictures that appeared, changed or went away are
/// printed, and the sounds that began.
/// </summary>
public static class Program
{
    const string Help = "commands: click PATH | type PATH TEXT | enter TRIGGER_PATH COLLIDER_PATH | exit TRIGGER_PATH COLLIDER_PATH | wait SECONDS | show | quit  (PATH like Canvas/Menu/Play; quote paths with spaces)";

    public static void Main(string[] args)
    {
        // The save file and PlayerPrefs live here; give another folder as the first argument for a fresh start.
        var home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var dir = args.Length > 0 ? args[0] : Path.Combine(home != "" ? home : Environment.CurrentDirectory, "vallatra-example", "save");
        Console.WriteLine(Help);
        Console.WriteLine("progress is kept in " + dir);
        Host.Reset(dir);
        // Unity seeds Random anew at each start; the host's fixed seed is for the tests.
        UnityEngine.Random.InitState(Environment.TickCount);
        Scenes.RegisterAll();
        Host.LoadScene("menu");
        Host.Run(0.1f);
        var shown = Texts();
        var playing = Playing();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var a = Split(line);
            if (a.Count == 0) continue;
            if (a[0] == "quit") break;
            string error;
            try
            {
                error = Do(a);
            }
            catch (Exception e)
            {
                error = "error in the game: " + (e.InnerException ?? e).Message;
            }
            if (error != null)
            {
                Console.WriteLine(error);
                continue;
            }
            var now = Texts();
            if (a[0] == "show")
            {
                foreach (var t in now) Console.WriteLine(t.Key + ": " + t.Value);
            }
            else
            {
                int changes = 0;
                foreach (var t in now)
                    if (!shown.TryGetValue(t.Key, out var old) || old != t.Value) { Console.WriteLine("  " + t.Key + ": " + t.Value); changes++; }
                foreach (var t in shown)
                    if (!now.ContainsKey(t.Key)) { Console.WriteLine("  gone: " + t.Key); changes++; }
                var sounds = Playing();
                foreach (var p in sounds) if (!playing.Contains(p)) { Console.WriteLine("  sound plays on " + p); changes++; }
                playing = sounds;
                if (changes == 0) Console.WriteLine("  (no text changed)");
            }
            shown = now;
        }
    }

    /// <summary>Runs one command; returns a one-line error, or null when it was delivered.</summary>
    static string Do(List<string> a)
    {
        bool ok;
        switch (a[0])
        {
            case "click":
                if (a.Count != 2) return "usage: click PATH";
                ok = Host.Click(a[1]);
                break;
            case "type":
                if (a.Count < 2) return "usage: type PATH TEXT";
                ok = Host.Type(a[1], string.Join(" ", a.GetRange(2, a.Count - 2)));
                break;
            case "enter":
            case "exit":
                if (a.Count != 3) return "usage: " + a[0] + " TRIGGER_PATH COLLIDER_PATH";
                if (Host.Find(a[2]) == null) return "no active object at " + a[2];
                ok = a[0] == "enter" ? Host.Enter(a[1], a[2]) : Host.Exit(a[1], a[2]);
                if (!ok) return "no active trigger at " + a[1];
                break;
            case "wait":
                if (a.Count != 2 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0) return "usage: wait SECONDS";
                Host.Run(s);
                return null;
            case "show":
                return a.Count == 1 ? null : "usage: show";
            default:
                return "unknown command '" + a[0] + "'; " + Help;
        }
        if (!ok) return "no active object at " + a[1];
        Host.Run(0.1f);
        return null;
    }

    /// <summary>
    /// Every enabled Text on an active object, and the sprite of every enabled Image that has one as
    /// "[name]", in hierarchy order, by path. An object whose name an earlier active sibling already
    /// has gets "#2", "#3"... after its name, as paths given to commands may.
    /// </summary>
    static Dictionary<string, string> Texts()
    {
        var d = new Dictionary<string, string>();
        var roots = new List<GameObject>();
        foreach (var g in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (g.transform.parent == null) roots.Add(g);
        Walk(roots, "", d);
        return d;
    }

    static void Walk(List<GameObject> level, string prefix, Dictionary<string, string> d)
    {
        var seen = new Dictionary<string, int>();
        foreach (var g in level)
        {
            if (!g.activeSelf) continue;
            seen[g.name] = seen.TryGetValue(g.name, out var n) ? n + 1 : 1;
            var path = prefix + g.name + (seen[g.name] > 1 ? "#" + seen[g.name] : "");
            var t = g.GetComponent<Text>();
            if (t != null && t.enabled) d[path] = t.text;
            var i = g.GetComponent<Image>();
            if (i != null && i.enabled && i.overrideSprite != null) d[path] = "[" + i.overrideSprite.name + "]";
            var kids = new List<GameObject>();
            foreach (Transform k in g.transform) kids.Add(k.gameObject);
            Walk(kids, path + "/", d);
        }
    }

    /// <summary>The audio sources playing now, by path, with the clip each plays: what the speakers would give out.</summary>
    static HashSet<string> Playing()
    {
        var r = new HashSet<string>();
        foreach (var a in UnityEngine.Object.FindObjectsOfType<AudioSource>()) if (a.isPlaying) r.Add(Host.PathOf(a.gameObject) + ": " + a.playingClip.name);
        return r;
    }

    /// <summary>Splits on spaces; "double quotes" keep spaces inside one word.</summary>
    static List<string> Split(string line)
    {
        var r = new List<string>();
        var w = new System.Text.StringBuilder();
        bool quoted = false, any = false;
        foreach (var c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(c) && !quoted) { if (any) r.Add(w.ToString()); w.Clear(); any = false; }
            else { w.Append(c); any = true; }
        }
        if (any) r.Add(w.ToString());
        return r;
    }
}
