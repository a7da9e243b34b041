using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void FirstStartPausesThenLoadsTheTutorialAndHidesTheLoader()
    {
        Start();
        Run("tick 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("GamePlayTur", PlayerPrefs.GetString("nextscenes"));
        Assert.Equal(1, PlayerPrefs.GetInt("tur"));
        Assert.Equal(GameStatesControl.GameType.tutorial, GameStatesControl.Instance.gameType);

        Run("tick 300");
        Assert.Contains("log: LoadLevel GamePlayTur", log);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(LoadingControl.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void LaterStartGoesToTheMenuInCampaign()
    {
        Saved("tur", 1);
        Start();
        Run("tick 300");
        Assert.Equal("Menu", PlayerPrefs.GetString("nextscenes"));
        Assert.Equal(GameStatesControl.GameType.campaign, GameStatesControl.Instance.gameType);
        Assert.Contains("log: LoadLevel Menu", log);
    }

    [Fact]
    public void CallNextShowsATipPausesAndLoadsTheNamedScene()
    {
        Saved("tur", 1);
        Start();
        Run("tick 300");
        log.Clear();
        PlayerPrefs.SetString("nextscenes", "GamePlay 1");
        LoadingControl.Instance.CallNext();

        Assert.Equal(0f, Time.timeScale);
        string tip = Run("show").Split('\n').Single(l => l.StartsWith("Tip: "));
        Assert.Contains(tip.Substring("Tip: TIP: ".Length), LoadingControl.Instance.ListTip);
        Run("tick 300");
        Assert.Contains("log: LoadLevel GamePlay 1", log);
        Assert.Equal(1f, Time.timeScale);
    }
}
