/*
 * Tests that LoadingControl.CallNext freezes time, shows one of its tips and then loads the scene
 * saved in "nextscenes" before restoring time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void CallNextShowsATipPausesAndLoadsTheNamedScene()
    {
        Saved("tur", 1);
        Start();
        Run("tick 300");
        // Start has already logged a scene load. Clearing the log makes sure the LoadLevel
        // assertion below matches only the load from CallNext.
        log.Clear();
        PlayerPrefs.SetString("nextscenes", "GamePlay 1");
        LoadingControl.Instance.CallNext();

        Assert.Equal(0f, Time.timeScale);
        string tip = Run("show").Split('\n').Single(l => l.StartsWith("Tip: "));
        // The prefix is stripped so that the tip's own text can be found in ListTip.
        Assert.Contains(tip.Substring("Tip: TIP: ".Length), LoadingControl.Instance.ListTip);
        Run("tick 300");
        Assert.Contains("log: LoadLevel GamePlay 1", log);
        Assert.Equal(1f, Time.timeScale);
    }
}
