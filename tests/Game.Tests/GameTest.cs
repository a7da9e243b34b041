using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A test starts the game as the example does, with PlayerPrefs of its own.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Engine.Logged += log.Add;
        PlayerPrefs.FilePath = prefs;
    }

    /// <summary>Saved data as an earlier run would have left it.</summary>
    protected void Saved(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }

    /// <summary>
    /// A player past the tutorial, with that many health upgrades and (with cooldowns) bought skills, whose
    /// level popup left "selectmap" at that stage: started and in the Menu.
    /// </summary>
    protected void Veteran(string map, float healths, bool cooldowns = true)
    {
        Saved("tur", 1);
        PlayerPrefs.SetFloat("healths", healths);
        if (cooldowns) foreach (int n in new[] { 1, 2, 3 }) PlayerPrefs.SetFloat("skill" + n + "countdown", 5 + n);
        PlayerPrefs.SetString("selectmap", map);
        PlayerPrefs.Save();
        Start();
        Run("tick 300");
    }

    /// <summary>A player as the tutorial level left him (level 1-1 open, selected): started and in the Menu.</summary>
    protected void AfterTutorial()
    {
        Saved("tur", 1);
        Saved("unlocklevelnormal", 1);
        PlayerPrefs.SetString("selectmap", "mapnormal1");
        PlayerPrefs.Save();
        Start();
        Run("tick 300");
    }

    /// <summary>Starts the game; the random draws are the same at every run of a test.</summary>
    protected void Start()
    {
        UnityEngine.Random.InitState(7);
        Host.Start(prefs);
    }
    protected string Run(string command) => Host.Run(command);

    protected static PlayerControl Hero => PlayerControl.Instance;

    /// <summary>The text of the first label of that name in "show", or null when none is shown.</summary>
    protected string Shown(string label) => Run("show").Split('\n').FirstOrDefault(l => l.StartsWith(label + ": "))?.Substring(label.Length + 2);

    /// <summary>Plays frame by frame until the value is there (neither null nor false), at most that many frames; asserts it came.</summary>
    protected T Until<T>(Func<T> value, int frames = 900)
    {
        T v = value();
        for (int i = 0; i < frames && (v == null || v.Equals(false)); i++) { Run("tick"); v = value(); }
        Assert.False(v == null || v.Equals(false));
        return v;
    }

    protected void NoException() => Assert.DoesNotContain(log, l => l.StartsWith("exception:"));

    public void Dispose()
    {
        Engine.Logged -= log.Add;
        File.Delete(prefs);
    }
}
