/*
 * Tests the tutorial level and the menu tutorial, the try level offered by the hot-sale popup, and
 * tower runs. The tests steer the hero through GameTest's Run commands and read labels with Shown,
 * which gives null when a label is absent. Fight and Tap are the shared drivers: Fight turns
 * toward the nearest enemy and attacks until a condition holds, and Tap advances the tutorial.
 * PlayTower sets up a level-10 save and goes from the menu into a tower stage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial level and the menu tutorial, the try level and the tower.</summary>
public class ModesTests : GameTest
{
    /// <summary>Faces the nearest enemy and holds the attack key, until done.</summary>
    void Fight(Func<bool> done)
    {
        // Each of at most 60 rounds turns toward the enemy nearest in x, holds Space for 40 ticks
        // and waits 20. The final assert fails the test if the goal was not reached by then.
        for (int i = 0; i < 60 && !done(); i++)
        {
            var e = WaveManager.Instance.ListEBase.OrderBy(b => Mathf.Abs(b.transform.position.x - Hero.transform.position.x)).FirstOrDefault();
            if (e != null) Run("key " + (e.transform.position.x < Hero.transform.position.x ? "LeftArrow" : "RightArrow"));
            Run("key Space 40");
            Run("tick 20");
        }
        Assert.True(done());
    }

    void Tap(int times = 1)
    {
        for (int i = 0; i < times; i++) Run("click TutorialControl.Next");
    }

    [Fact]
    public void FirstStartLeadsThroughTheTutorialLevelToTheMenuTutorial()
    {
        Start();
        Run("tick 1");
        // On a first start the loading screen freezes time before the tutorial level loads.
        Assert.Equal(0f, Time.timeScale);
        Run("tick 299");
        Assert.Equal("GamePlayTur", Engine.SceneName);
        Assert.False(LoadingControl.Instance.gameObject.activeSelf);
        Assert.Equal("TUTORIAL", Shown("Title"));
        Tap(7);
        Assert.Equal("Run right!", Shown("Hint"));
        Tap();
        // A tap does not skip this step. Only moving right moves the tutorial on.
        Assert.Equal("Run right!", Shown("Hint"));
        Run("key RightArrow 200");
        Assert.Equal("Enemies ahead! Tap to go on.", Shown("Hint"));

        Tap(2);
        Assert.Equal("Defeat the enemy!", Shown("Hint"));
        Assert.Equal("Stage 1/3", Shown("Stage"));
        Fight(() => Shown("Hint") == "Well done! Tap to go on.");
        Tap();
        Assert.Equal("Stage 2/3", Shown("Stage"));
        Fight(() => Shown("Hint") == "Great! Tap to go on.");
        // No countdown in the tutorial; the last wave is too strong and the hero falls.
        Assert.Equal("", Shown("Time"));
        Tap(2);
        Assert.Equal("Fight as long as you can!", Shown("Hint"));
        // This waits up to 40 rounds of 300 ticks for the hero to fall and the hint to change.
        for (int i = 0; i < 40 && Shown("Hint").StartsWith("Fight"); i++) Run("tick 300");
        Assert.Equal("Even heroes fall. Upgrade your gear and skills to grow stronger!", Shown("Hint"));
        Assert.Null(Shown("Time played"));

        Tap(2);
        Run("tick 300");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal("You got 100 gold! Tap UPGRADE to make your hero stronger.", Shown("hint"));
        Assert.Equal("100", Shown("Gold"));
        Assert.Equal("mapnormal1", PlayerPrefs.GetString("selectmap"));
        // Finishing the tutorial opens normal stage 1, sets ftur to 1 and tur to 2, and grants 100
        // gold.
        Assert.Equal((1, 1, 2), (PlayerPrefs.GetInt("unlocklevelnormal"), PlayerPrefs.GetInt("ftur"), PlayerPrefs.GetInt("tur")));
        NoException();
    }

    [Fact]
    public void ANewPlayerWhoQuitsDuringTheFirstLoadingFindsStage1AndSkill1Open()
    {
        // He quits while the first loading screen runs, before the tutorial level has loaded.
        Start();
        // After 30 ticks the game is still on the loading scene when it is restarted.
        Run("tick 30");
        Assert.Equal("Loading", Engine.SceneName);
        Start();
        Run("tick 300");
        Assert.Equal("Menu", Engine.SceneName);
        Run("click MenuControl.SkillBt false");
        Assert.Equal(("Skill 1", "Lv.0"), (Shown("NameSkill"), Shown("Level")));
        Assert.Equal("Five swords fall across the whole view on every enemy below.", Shown("InforSkill"));
        Assert.StartsWith("+0% damage /  Cooldown 12 s", Shown("CurrentText"));
        Run("click MenuControl.Campain false");
        Run("click Level1/levelControl.ClickMe");
        Assert.Equal("LEVEL 1-1", Shown("txtLevel"));
        NoException();
    }

    [Fact]
    public void MenuTutorialWalksThroughUpgradeAndInventoryThenTheMapOpens()
    {
        AfterTutorial();
        var m = MenuControl.Instance;
        Run("click TutorialMenu.Next");
        Assert.True(m.UpgradePanel.activeSelf);
        // Each Next step moves ftur on: the upgrade step saves 2 and the inventory step saves 4.
        Assert.Equal(2, PlayerPrefs.GetInt("ftur"));
        Run("click TutorialMenu.Next");
        Assert.False(m.UpgradePanel.activeSelf);
        Assert.Equal("Tap INVENTORY to see your gear.", Shown("hint"));
        Run("click TutorialMenu.Next");
        Run("tick");
        Assert.True(m.UIInventory.activeSelf);
        Assert.Equal("Tap a piece of gear, then EQUIP to wear it.", Shown("hint"));
        Assert.Equal(4, PlayerPrefs.GetInt("ftur"));
        Run("click TutorialMenu.Next");
        Run("tick");
        Assert.Null(Shown("hint"));

        Run("click MenuControl.CloseAllPanel");
        Run("click MenuControl.Campain false");
        string s = Run("show");
        Assert.Contains("Level1: 1-1", s);
        Assert.Contains("Lock2: locked", s);
        Start();
        Run("tick 300");
        // After a restart, the finished menu tutorial shows no hint.
        Assert.Null(Shown("hint"));
        NoException();
    }

    static HotPackMenuControl Offer() => UnityEngine.Object.FindObjectOfType<HotPackMenuControl>();

    [Fact]
    public void TryLevelGivesTheOfferedWeaponSendsTheWaveAgainWithNoTimerAndGoesBackToTheOffer()
    {
        // With this save the menu opens with the hot-sale offer, whose Try button leads to the try
        // level.
        Saved("tur", 2);
        Saved("ftur", 4);
        PlayerPrefs.SetFloat("attacks", 20);
        Start();
        Run("tick 300");
        string offer = Offer().img.sprite.name;
        Run("click HotPackMenuControl.Try");
        Run("tick 300");
        Assert.Equal("GamePlayTry", Engine.SceneName);
        Assert.Equal("TRY THE SET", Shown("Title"));
        // The weapon's image index follows the offered set: 11, 13, 14 and 12 for indexGeartry 0
        // to 3.
        Assert.Equal(new[] { 11, 13, 14, 12 }[MenuControl.indexGeartry], Hero.wp.indexImage);

        Fight(() => PlayerPrefs.GetFloat("enemykilled") >= 3);
        Run("tick 120");
        // The try level sends the wave again after it is cleared, and it shows no timer, stage or
        // mission.
        Assert.NotEmpty(WaveManager.Instance.ListEBase);
        Assert.Equal(("", "", ""), (Shown("Time"), Shown("Stage"), Shown("Mission")));

        Run("click InitUIPlayerControl.BackMenu 0");
        Run("tick 300");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(offer, Offer().img.sprite.name);
        Run("click HotPackMenuControl.Disable");
        // Closing the offer leaves indexGeartry at 100.
        Assert.Equal(100, MenuControl.indexGeartry);
        NoException();
    }

    /// <summary>From the menu: the tower button, stage index's popup (power-ups clicked there), Play.</summary>
    void PlayTower(int index, params string[] popupClicks)
    {
        // Level 10 is the tower's minimum. The saved map keeps the menu from opening on a
        // tutorial.
        Saved("tur", 1);
        Saved("ftur", 4);
        Saved("levelnv", 10);
        PlayerPrefs.SetString("selectmap", "mapnormal10");
        PlayerPrefs.Save();
        Start();
        Run("tick 300");
        Run("click MenuControl.EndLessMode");
        Run("click TowerBase.ClickTower " + index);
        foreach (string c in popupClicks) Run("click PopUpSlLevelControl." + c);
        Run("click SelectLevelControl.Play true");
        Run("tick 300");
    }

    [Fact]
    public void TowerRunSendsItsWavesCountsKillsAndAWinEarnsTheStageStars()
    {
        Saved("autoplay", 1);
        PlayerPrefs.SetFloat("healths", 10);
        foreach (int n in new[] { 1, 2, 3 }) PlayerPrefs.SetFloat("skill" + n + "countdown", 5 + n);
        PlayTower(1, "OnPOwerAutoplay");
        Assert.Equal("GamePlayTower", Engine.SceneName);
        Assert.Equal(("TOWER 2", "Wave 1", "Stage 1/3"), (Shown("Title"), Shown("StartTower"), Shown("Stage")));
        // The countdown starts with the prefix "2:5".
        Assert.Equal("2:5", Shown("Time").Substring(0, 3));
        // This waits up to 20 rounds of 60 ticks for the first wave to end.
        for (int i = 0; i < 20 && Shown("StartTower") == "Wave 1"; i++) Run("tick 60");
        // Three kills end wave 1 and move the run to stage 2.
        Assert.Equal(("Wave 2", "Stage 2/3", "Kill: 3"), (Shown("StartTower"), Shown("Stage"), Shown("Mission")));

        for (int i = 0; i < 40 && Shown("Time played") == null; i++) Run("tick 300");
        Assert.Equal("Kill: 12", Shown("Mission"));
        Assert.Equal(GameStatesControl.GameState.win, GameStatesControl.Instance.gameState);
        // Winning saves a star for tower 2. The display name is the zero-based index plus one.
        Assert.Equal(1, PlayerPrefs.GetInt("countStarmaptower2-1"));

        Run("click InitUIPlayerControl.BackMenu 0");
        Run("tick 300");
        Run("click MenuControl.EndLessMode");
        Run("click TowerBase.ClickTower 1");
        // Cleared, and hurt by less than 5% of his HP: all three stars.
        Assert.All(MenuControl.Instance.popup.starMission, m => Assert.True(m.activeSelf));
        NoException();
    }

    [Fact]
    public void TowerButtonBelowLevel10OnlySaysWhenItOpens()
    {
        Saved("tur", 1);
        Saved("levelnv", 9);
        Start();
        Run("tick 300");
        Run("click MenuControl.EndLessMode");
        // Below level 10 the button shows only a notice and leaves the tower panel closed.
        Assert.Contains(": Tower unlocks at level 10!", Run("show"));
        Assert.False(MenuControl.Instance.TowerPanel.activeSelf);
        NoException();
    }

    [Fact]
    public void InTheTowerOnlyTheUnlockedSkillsWork()
    {
        // Level 10: the menu unlocked skill 2 (level 6); skill 3 needs level 12 and nothing unlocks skill 1.
        PlayTower(0);
        Assert.Equal(1, PlayerPrefs.GetInt("ulskill2"));
        Run("key X");
        Run("key V");
        // X and V leave the hero idle, because those skills are locked. C plays the Skill2
        // animation.
        Assert.Equal(PlayerControl.PlayerState.idle, Hero.playerState);
        Run("key C");
        Run("tick");
        Assert.Equal("Skill2", Hero.anim.CurrentState);
        NoException();
    }
}
