/*
 * Tests the campaign map, the level popup and the route into a level, driving the game only
 * through GameTest's text commands (tick, click, key, show) and saved PlayerPrefs. Each test seeds
 * its save first with Finished and the tutorial keys, then calls Menu, which starts the game and
 * opens the map. Assertions then read the text that show returns, or the live MenuControl,
 * PowerUpControl and PlayerPrefs state. The saved "selectmap" value picks the mode and the page
 * the map opens on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level select and the way into a level, from a player who finished the tutorial.</summary>
public class LevelSelectTests : GameTest
{
    /// <summary>
    /// Marks the tutorial as done and sets the map the level select opens on. It must run before
    /// Menu, because the values are read at start.
    /// </summary>
    void Finished(string selectmap)
    {
        Saved("tur", 2);
        Saved("ftur", 4);
        PlayerPrefs.SetString("selectmap", selectmap);
        PlayerPrefs.Save();
    }

    void Menu()
    {
        // The 300 ticks let the loader reach the menu before the campaign button is clicked.
        Start();
        Run("tick 300");
        Run("click MenuControl.Campain false");
    }

    [Fact]
    public void MapOpensAtTheSavedStageWithLocksStarsAndWorldPages()
    {
        // Stage 15 of normal opens page 2, which holds stages 11 to 20. With 13 unlocked, that
        // page shows stage 13 as its Level3 entry, "2-3", and locks its fourth slot.
        Finished("mapnormal15");
        Saved("unlocklevelnormal", 13);
        Saved("countStarnormal12", 3);
        Saved("countStarmapnormal12-1", 1);
        Saved("countStarmapnormal12-3", 1);
        Menu();

        string s = Run("show");
        Assert.Contains("Level3: 2-3", s);
        Assert.Contains("Lock4: locked", s);
        Assert.DoesNotContain("Level4:", s);
        // Only stage 12 has saved stars on this page, so the total is 3 out of 30, which is 10
        // levels at 3 stars each.
        Assert.Contains("Stars: 3/30", s);
        Assert.Contains("Chest1: 3/10", s);
        var lv = MenuControl.Instance.Slmap.lvControl[1];
        // The second level control on page 2 is stage 12. Its three star images must use exactly
        // this sprite order.
        Assert.Equal(new[] { lv.StarSpr[0], lv.StarSpr[0], lv.StarSpr[1] }, lv.StarImg.Select(i => i.sprite));

        Run("click SelectLevelControl.Previous");
        s = Run("show");
        Assert.Contains("Level10: 1-10", s);
        Assert.Contains("Stars: 0/30", s);
        // Page 1 is the first page, so the previous button hides.
        Assert.False(MenuControl.Instance.Slmap.previous.activeSelf);
        Run("click SelectLevelControl.Next");
        Run("click SelectLevelControl.Next");
        Assert.Contains("Lock1: locked", Run("show"));
        // Two pages past page 1 is the last page. Nothing there is unlocked, and the next button
        // hides.
        Assert.False(MenuControl.Instance.Slmap.next.activeSelf);
        NoException();
    }

    [Fact]
    public void HardLevelWithPowerUpsSpendsStaminaAndLoadsGamePlay()
    {
        // The saved map is easy, but OpenMode switches to hard, where 5 stages are unlocked.
        Finished("mapeasy3");
        Saved("unlocklevelhard", 5);
        Saved("powerupAttack", 2);
        Saved("autoplay", 1);
        Menu();
        Run("click SelectLevelControl.OpenMode hard");
        Run("click Level5/levelControl.ClickMe");
        string s = Run("show");
        Assert.Contains("txtLevel: LEVEL 1-5", s);
        Assert.Contains("goldreward: + 450 GOLD", s);
        Assert.Contains("expreward: + 6225 EXP", s);
        Assert.Contains("textCountItem0: 2", s);

        Run("click PopUpSlLevelControl.OnPOwerAttack");
        Run("click PopUpSlLevelControl.OnPOwerAutoplay");
        s = Run("show");
        Assert.Contains("textItemPowerUp0: * Increase 20% damage.", s);
        Assert.Contains("textItemPowerUp1: * Auto Attack.", s);
        // Only the two power-ups that were clicked are set. Defense stays off.
        Assert.True(PowerUpControl.powerUpAttack && PowerUpControl.AutoPlay && !PowerUpControl.powerUpDefense);

        Run("click SelectLevelControl.Play true");
        // With no stamina saved, the menu shows 150. Playing spends 10, which leaves 140 on screen
        // and in the save.
        Assert.Contains("Stamina: 140", Run("show"));
        Assert.Equal(140f, PlayerPrefs.GetFloat("stamina"));
        Assert.Equal("maphard5", PlayerPrefs.GetString("selectmap"));
        Assert.Equal("maphard5", PlayerPrefs.GetString("lose3times"));
        Assert.Equal("GamePlay", PlayerPrefs.GetString("nextscenes"));
        // Time stays frozen while the loading screen waits. The scene loads only after the
        // following ticks.
        Assert.Equal(0f, Time.timeScale);
        NoException();
        Run("tick 100");
        Assert.Contains("log: LoadLevel GamePlay", log);
        // These flags are static and outlive the test, so they are reset here to keep them out of
        // later tests.
        PowerUpControl.powerUpAttack = PowerUpControl.AutoPlay = false;
    }

    [Fact]
    public void LaterWorldsLoadTheirOwnScenes()
    {
        Finished("mapeasy1");
        Menu();
        Run("click SelectLevelControl.Next");
        Run("click Level1/levelControl.ClickMe");
        Assert.Contains("txtLevel: LEVEL 2-1", Run("show"));
        // Stages of world 2 load "GamePlay 1", and world 3 loads "GamePlay 2" below. World 1 loads
        // plain "GamePlay", as the hard-mode test shows.
        Assert.Equal("GamePlay 1", PlayerPrefs.GetString("nextscenes"));
        Run("click SelectLevelControl.ClosePopUp");
        Run("click SelectLevelControl.Next");
        Run("click Level10/levelControl.ClickMe");
        // Page 3, Level10 is overall stage 30.
        Assert.Equal("mapeasy30", PlayerPrefs.GetString("selectmap"));
        Run("click SelectLevelControl.Play true");
        NoException();
        Run("tick 100");
        Assert.Contains("log: LoadLevel GamePlay 2", log);
    }

    [Fact]
    public void BackClosesThePopupClearingPowerUpsThenLeavesWithAnInterstitial()
    {
        Finished("mapeasy1");
        Saved("powerupDefense", 1);
        Menu();
        Run("click Level2/levelControl.ClickMe");
        Run("click PopUpSlLevelControl.OnPOwerDefense");
        Assert.True(PowerUpControl.powerUpDefense);

        Run("key Escape");
        Assert.False(MenuControl.Instance.popup.gameObject.activeSelf);
        // Closing the popup also switches off the power-up chosen in it.
        Assert.False(PowerUpControl.powerUpDefense);
        Assert.DoesNotContain("textItemPowerUp0:", Run("show"));
        Run("key Escape");
        // The second Escape has no popup left to close, so it leaves level select and runs an
        // interstitial, which logs that nothing was shown.
        Assert.False(MenuControl.Instance.sllv.activeSelf);
        Assert.Contains("log: Ads: interstitial (no ad network, nothing shown)", log);
        Assert.Equal(GameStatesControl.GameState.menu, GameStatesControl.Instance.gameState);
        NoException();
    }

    [Fact]
    public void LockedLevelsAndModesDoNothingButSayWhy()
    {
        Finished("mapnormal1");
        Saved("unlocklevelnormal", 2);
        Menu();
        Run("click Level3/levelControl.ClickMe");
        Assert.False(MenuControl.Instance.popup.gameObject.activeSelf);
        // A click on a locked level neither opens the popup nor changes the saved map.
        Assert.Equal("mapnormal1", PlayerPrefs.GetString("selectmap"));

        Run("click SelectLevelControl.OpenMode hard");
        Assert.Contains(": Finish Normal mode to unlock Hard mode!", Run("show"));
        Run("click SelectLevelControl.OpenMode god");
        Assert.Contains(": Finish Hard mode to unlock God mode!", Run("show"));
        Run("click SelectLevelControl.OpenMode hell");
        Assert.Contains(": Hell mode is coming soon!", Run("show"));
        // Failing to switch modes leaves the map on normal, where stage 3 is still locked.
        Assert.Contains("Lock3: locked", Run("show"));
        NoException();
    }

    [Fact]
    public void NoStaminaOrNoPowerUpChargeOpensTheirNotices()
    {
        Finished("mapeasy1");
        // A timestamp of now gives no stamina for time away, so 9 stays below the cost of one
        // play.
        PlayerPrefs.SetFloat("stamina", 9);
        PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.ToString());
        PlayerPrefs.Save();
        Menu();
        Run("click Level1/levelControl.ClickMe");
        Run("click PopUpSlLevelControl.OnPOwerHealths");
        Assert.Contains(": You have no Power Healths!", Run("show"));
        Assert.False(PowerUpControl.powerUpHealths);

        Run("click SelectLevelControl.Play true");
        Run("tick 100");
        Assert.Contains(": Not enough Stamina!", Run("show"));
        // The failed play spends nothing and loads no scene.
        Assert.Equal(9f, PlayerPrefs.GetFloat("stamina"));
        Assert.DoesNotContain(log, l => l.StartsWith("log: LoadLevel GamePlay"));
        NoException();
    }

    [Fact]
    public void TowerStageOpensThePopupWithItsStarsAndNoRewards()
    {
        Finished("mapeasy1");
        // The tower needs player level 10.
        Saved("levelnv", 10);
        Saved("countStarmaptower2-1", 1);
        Saved("countStarmapeasy1-3", 1);
        Start();
        Run("tick 300");
        // Opened after the popup of a campaign level with its third star, whose rewards and star it must hide.
        Run("click MenuControl.Campain false");
        Run("click Level1/levelControl.ClickMe");
        Run("click MenuControl.EndLessMode");
        Run("click TowerBase.ClickTower 1");
        string s = Run("show");
        Assert.Contains("txtLevel: TOWER 2", s);
        // Tower stages give no gold, so the reward lines are hidden. Only the first star mission
        // shows, matching the single saved tower star.
        Assert.DoesNotContain("GOLD", s);
        var popup = MenuControl.Instance.popup;
        Assert.Equal(new[] { true, false, false }, popup.starMission.Select(m => m.activeSelf));

        // A campaign level's popup after it shows its rewards again.
        Run("click MenuControl.Campain false");
        Run("click Level1/levelControl.ClickMe");
        Assert.Contains("goldreward: + 110 GOLD", Run("show"));
        NoException();
    }
}
