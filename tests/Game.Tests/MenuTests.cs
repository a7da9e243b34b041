/*
 * Tests the home screen: the saved currencies and their short number format, the panels and Back,
 * settings, the profile and renaming, stamina regain, reward popups, dragging the hero, the home
 * strip and tower panel, the more-games popup and the unlocking of skills. Each test seeds a save
 * and starts through Home, then drives the game with GameTest's Run commands and checks the text
 * from show or the live MenuControl and PlayerPrefs state.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The home screen, from a player who finished the tutorial.</summary>
public class MenuTests : GameTest
{
    MenuControl M => MenuControl.Instance;

    /// <summary>
    /// Saves a finished tutorial, then each given pair by its boxed type: float, string, or else
    /// int. Any other value type fails the unboxing cast to int. The game then starts and ticks to
    /// the menu.
    /// </summary>
    void Home(params (string key, object value)[] saved)
    {
        Saved("tur", 1);
        Saved("ftur", 5);
        foreach (var (key, value) in saved)
            if (value is float f) PlayerPrefs.SetFloat(key, f);
            else if (value is string s) PlayerPrefs.SetString(key, s);
            else PlayerPrefs.SetInt(key, (int)value);
        PlayerPrefs.Save();
        Start();
        Run("tick 300");
    }

    [Fact]
    public void StartGoesThroughTheLoaderToTheMenuWithTheSavedCurrencies()
    {
        Home(("gold", 12345f), ("gem", 2500000f), ("unlockleveleasy", 3));

        string s = Run("show");
        Assert.StartsWith("scene: Menu  timeScale: 1", s);
        Assert.Equal(GameStatesControl.GameType.campaign, GameStatesControl.Instance.gameType);
        // Large figures are shortened to one decimal: 12345 shows as "12.3K", 2500000 as "2.5M",
        // and 3e12 below as "3.0T".
        Assert.Contains("Gold: 12.3K", s);
        Assert.Contains("Gem: 2.5M", s);
        Assert.Contains("Stamina: 150", s);
        // The saved easy unlock of 3 reads back as 30 after start.
        Assert.Equal(30, PlayerPrefs.GetInt("unlockleveleasy"));
        Assert.Equal(GameStatesControl.GameState.menu, GameStatesControl.Instance.gameState);
        Assert.Equal("Player0(Clone)", PlayerControl.Instance.name);
        Assert.Equal(M.pos.position, PlayerControl.Instance.transform.position);

        M.Gold = 3e12f;
        Assert.Contains("Gold: 3.0T", Run("show"));
        // Setting Gold on MenuControl also writes it to the save.
        Assert.Equal(3e12f, PlayerPrefs.GetFloat("gold"));
        NoException();
    }

    [Fact]
    public void EachPanelOpensByItsButtonAndBackClosesItThenAsksToQuit()
    {
        // Level 10 is needed so that EndLessMode opens the tower panel rather than a notice.
        Home(("levelnv", 10));
        var panels = new (string button, GameObject panel)[]
        {
            ("UpgreadBt false", M.UpgradePanel), ("SkillBt false", M.SkillPanel), ("storeBt", M.storePanel),
            ("infoBt", M.infoPanel), ("settingBt", M.settingpanel), ("InventoryBt false", M.UIInventory),
            ("CustomerBt false", M.UIInventory), ("OnspinBt", M.spin.gameObject), ("ActiveDailyBonus", M.Dailybonus.gameObject),
            ("OpenShop 2", M.storePanel), ("EndLessMode", M.TowerPanel),
        };
        foreach (var (button, panel) in panels)
        {
            Run("click MenuControl." + button);
            // The button is passed as the assertion message, so a failure names the panel that
            // broke.
            Assert.True(panel.activeSelf, button);
            Run("key Escape");
            Assert.False(panel.activeSelf, button);
            Assert.False(M.quitObj.activeSelf, button);
        }
        Assert.False(M.Black.activeSelf);
        Assert.Equal(new Vector3(-4, -1.77f, 1.48f), PlayerControl.Instance.transform.position);

        // With no panel open, Back asks to quit. Not now dismisses the prompt, and ok sets
        // Engine.QuitRequested.
        Run("key Escape");
        Assert.Contains("QuitText: Do you want to quit the game?", Run("show"));
        Run("click MenuControl.notNowQuit");
        Assert.DoesNotContain("QuitText", Run("show"));
        Run("key Escape");
        Run("click MenuControl.okeQuit");
        Assert.True(Engine.QuitRequested);
        NoException();
    }

    [Fact]
    public void BackClosesThePopupOverAPanelFirstAndIsIgnoredDuringTheTutorial()
    {
        Home(("gem", 10f));
        Run("click MenuControl.infoBt");
        Run("click ProfileControl.ChangeName");
        // Renaming costs 30 gems, so 10 gems bring up the notice.
        Assert.Contains("txt: Not enough Gems!", Run("show"));
        Run("key Escape");
        // Back closes only the notice and leaves the info panel under it open.
        Assert.False(M.outOff.gameObject.activeSelf);
        Assert.True(M.infoPanel.activeSelf);

        // A save with ftur set back to 0 restarts into the menu tutorial. There Back is ignored
        // and does not ask to quit.
        Saved("ftur", 0);
        Start();
        Run("tick 300");
        Assert.Contains("hint: You got 100 gold!", Run("show"));
        Run("key Escape");
        Assert.False(M.quitObj.activeSelf);
        NoException();
    }

    [Fact]
    public void SettingsKeepVolumesAndTogglesAndSignInAndOut()
    {
        Home();
        Run("click MenuControl.settingBt");
        var set = M.settingMenu;
        Assert.Equal((1f, 1f, true, true, "Login"), (set.Music.value, set.Fx.value, set.Efff.isOn, set.Vibra.isOn, set.bt.sprite.name));
        // Setting the value does not raise the handler here, so the handler is clicked by hand.
        set.Music.value = 0.3f;  // what dragging the slider and its change event do
        Run("click SettingMenu.OnChangeMusic");
        set.Fx.value = 0.6f;
        Run("click SettingMenu.OnChangeFX");
        set.Efff.isOn = false;
        Run("click SettingMenu.ChangeEnableEff");
        Run("click SettingMenu.Login");
        Assert.Equal("Logout", set.bt.sprite.name);
        // The stored toggle values are pinned as the game writes them: 1 for the effects toggle
        // just switched off, and 0 for vibration, which was left on.
        Assert.Equal((0.3f, 0.6f, 1, 0), (PlayerPrefs.GetFloat("volumnMusic"), PlayerPrefs.GetFloat("volumnFX"),
            PlayerPrefs.GetInt("enableEff"), PlayerPrefs.GetInt("enableVibra")));

        Run("tick 1");
        Start();
        Run("tick 300");
        // After a restart, the saved volumes are applied to the audio sources and shown again on
        // the sliders, and the login state is kept.
        Assert.Equal((0.3f, 0.6f), (AudioControl.Instance.music.volume, AudioControl.Instance.fx.volume));
        Run("click MenuControl.settingBt");
        set = M.settingMenu;
        Assert.Equal((0.3f, 0.6f, false, true, "Logout"), (set.Music.value, set.Fx.value, set.Efff.isOn, set.Vibra.isOn, set.bt.sprite.name));
        Run("click SettingMenu.Login");
        Assert.Equal("Login", set.bt.sprite.name);
        NoException();
    }

    [Fact]
    public void ProfileShowsThePlayersFiguresAndRenamesForThirtyGems()
    {
        Home(("levelnv", 3), ("exp", 100f), ("name", "Ann"), ("unlocklevelhard", 10), ("timeplayed", 3725f),
            ("enemykilled", 42f), ("gem", 40f));
        Run("click MenuControl.infoBt");
        string s = Run("show");
        // 3725 seconds of play is 1 hour, 2 minutes and 5 seconds, shown as "1 : 02 : 05".
        foreach (string line in new[] { "LEVEL: 3", "NAME: Ann", "EXP: 27.70%", "GAMECOM: 44.44%", "TIMEPLAY: 1 : 02 : 05",
            "ENEMYKILL: 42", "CRIT: 5%", "HP: " + PlayerControl.Instance.hp })
            Assert.Contains(line, s);

        Run("click ProfileControl.ChangeName");
        // An empty name is rejected: the name stays "Ann" and the 40 gems are untouched.
        UnityEngine.Object.FindObjectOfType<NameChange>().Ok("");
        Assert.Contains("Gem: 40", Run("show"));
        Assert.Equal("Ann", PlayerPrefs.GetString("name"));
        Run("click NameChange.Ok Bob");
        s = Run("show");
        Assert.Contains("NAME: Bob", s);
        Assert.Contains("nameText: Bob", s);
        // A valid rename costs 30, so 40 gems become 10, and a second rename is then refused.
        Assert.Contains("Gem: 10", s);
        Assert.Equal("Bob", PlayerPrefs.GetString("name"));
        Run("click ProfileControl.ChangeName");
        Assert.Contains("txt: Not enough Gems!", Run("show"));
        NoException();
    }

    [Fact]
    public void StaminaIsCreditedForTimeAwayAndRegainsAPointAMinuteUpTo150()
    {
        string ago(int s) => DateTime.UtcNow.AddSeconds(-s).ToString();
        // 620 seconds away count as 10 whole minutes, which adds 10 points and turns 100 into 110.
        // The ticks that follow add one point at a time.
        Home(("stamina", 100f), ("TimeStamina", ago(620)));
        Assert.Contains("Stamina: 110", Run("show"));
        Run("tick 2400");
        Assert.Contains("Stamina: 111", Run("show"));
        Run("tick 3600");
        Assert.Equal(112f, PlayerPrefs.GetFloat("stamina"));

        Home(("stamina", 149f), ("TimeStamina", ago(600)));
        // 149 plus the credit for 10 minutes stops at the cap of 150, and later ticks do not raise
        // it.
        Assert.Contains("Stamina: 150", Run("show"));
        Run("tick 3700");
        Assert.Equal(150f, PlayerPrefs.GetFloat("stamina"));
        NoException();
    }

    [Fact]
    public void RewardPopupListsWhatItIsGivenAndEverySlotAfterASingleItem()
    {
        Home();
        Run("click MenuControl.EndSaleGem1");
        string s = Run("show");
        Assert.Contains("Reward1: Gems", s);
        // The gem offer fills a single slot, and the second slot stays hidden.
        Assert.Contains("Reward1 count: 50", s);
        Assert.DoesNotContain("Reward2", s);
        Run("click MenuControl.Collect");
        Assert.DoesNotContain("Reward1", Run("show"));

        FakeStore.ApproveNextPurchase();
        Run("click IapControl.BuyProductID setdestroyer1");
        s = Run("show");
        Assert.Contains("Reward1: Sword 12", s);
        // After that one-item popup, the set purchase fills four slots again, and a fifth stays
        // hidden.
        Assert.Contains("Reward4: Ring 12", s);
        Assert.DoesNotContain("Reward5", s);

        // The VIP popup (its tier, then its gear) shows its gear slot again too.
        Run("click MenuControl.EndSaleGem1");
        FakeStore.ApproveNextPurchase();
        Run("click IapControl.BuyProductID vippack11");
        Assert.Contains("Reward2 count: 1", Run("show"));
        NoException();
    }

    [Fact]
    public void DraggingTurnsTheHeroAndLettingGoStops()
    {
        Home();
        var hero = PlayerControl.Instance.transform;
        Run("mouse 100 0");
        Run("click MenuControl.OnDragM");
        Run("mouse 130 0");
        Run("tick 1");
        // Moving the mouse 30 pixels right while dragging turns the hero to 330 degrees, which is
        // minus 30. After OutDragM, further moves leave the angle unchanged.
        Assert.Equal(330f, hero.eulerAngles.y, 3);
        Run("click MenuControl.OutDragM");
        Run("mouse 200 0");
        Run("tick 1");
        Assert.Equal(330f, hero.eulerAngles.y, 3);
        NoException();
    }

    [Fact]
    public void HomeStripUnfoldsWithTheFiguresAndTheTowerPanelSlidesInAndOut()
    {
        Home(("levelnv", 10), ("stamina", 2500000f), ("TimeStamina", DateTime.UtcNow.ToString()));
        // A newline is appended so that an empty "atk" value at the very end of the text still
        // matches.
        Assert.Contains("atk: \n", Run("show") + "\n");
        Run("click infoGroundControl.ClickMe");
        Run("tick 1");
        Assert.Contains("hp: " + PlayerControl.Instance.hp.ToString("F"), Run("show"));

        Run("click MenuControl.EndLessMode");
        Run("tick 1");
        Assert.Contains("TowerStamina: 2.5M", Run("show"));
        Run("click UIMenuControl.DeActive");
        Run("tick 10");
        // The panel slides out over time: it is still open after 10 ticks and gone after 20.
        Assert.True(M.TowerPanel.activeSelf);
        Run("tick 10");
        Assert.False(M.TowerPanel.activeSelf);
        NoException();
    }

    [Fact]
    public void BackOverTheMoreGamesPopupDoesNotAskToQuitAndItIsGoneOnceBothPartnerAppsHavePaid()
    {
        // Closing the start offer brings up the more-games popup.
        Home(("tur", 2));
        Run("click HotPackMenuControl.Disable");
        Run("tick 1");
        Run("key Escape");
        Assert.False(M.quitObj.activeSelf);

        Home(("rategalaxy", 1), ("reateninjago", 1));
        // With both rating keys saved, the galaxy icon, popup and reward objects compare equal to
        // null.
        Assert.True(M.iconGalaxy == null && M.moreGameGalaxy == null && M.rewaredGalaxy == null);
        NoException();
    }

    [Fact]
    public void OneSkillUnlocksPerLoadAndAVipHeroWearsTheTiersAura()
    {
        // The VIP end time lies 9 days ahead, so tier 2 is active and the hero wears the Shadow2
        // aura.
        Home(("levelnv", 12), ("currentvip", 2), ("timeendvip", DateTime.Now.AddDays(9).ToString()));
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("ulskill2"), PlayerPrefs.GetInt("ulPassiveskill1")));
        Assert.Equal("Shadow2", PlayerControl.Instance.shadow.name);
        Start();
        Run("tick 300");
        Start();
        Run("tick 300");
        // Each of the two further loads unlocks one more skill, first passive 1 and then skill 3,
        // and passive 2 stays locked.
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("ulPassiveskill1"), PlayerPrefs.GetInt("ulskill3"), PlayerPrefs.GetInt("ulPassiveskill2")));
        NoException();
    }
}
