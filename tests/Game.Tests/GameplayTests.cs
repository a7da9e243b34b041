using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Gameplay: a level picked in the menu, the hero, the waves, the HUD, win and defeat.</summary>
public class GameplayTests : GameTest
{
    /// <summary>From the start: the menu's campaign map, level 1-1's popup (power-ups clicked there), Play.</summary>
    void PlayLevel1(params string[] popupClicks)
    {
        AfterTutorial();
        Run("click MenuControl.Campain false");
        Run("click Level1/levelControl.ClickMe");
        foreach (string c in popupClicks) Run("click PopUpSlLevelControl." + c);
        Run("click SelectLevelControl.Play true");
        Run("tick 300");
    }

    /// <summary>Walks right until the camera reaches the first wave's start.</summary>
    void StartFirstWave() => Run("key RightArrow 130");

    /// <summary>Presses the key until the hero plays that clip (a hit may hold him for a moment).</summary>
    void Press(string key, string clip)
    {
        for (int i = 0; i < 40 && Hero.anim.CurrentState != clip; i++)
            if (Run("key " + key) == "" && Hero.anim.CurrentState != clip) Run("tick 5");
        Assert.Equal(clip, Hero.anim.CurrentState);
    }

    /// <summary>Walks toward x for a few frames.</summary>
    void Toward(float x, int frames) => Run("key " + (x < Hero.transform.position.x ? "LeftArrow" : "RightArrow") + " " + frames);

    /// <summary>Plays on until the end panel shows.</summary>
    void UntilEndPanel()
    {
        for (int i = 0; i < 40 && Shown("Time played") == null; i++) Run("tick 300");
    }

    [Fact]
    public void PickALevelPlayWithAPowerUpAndTheFirstWaveComes()
    {
        Saved("powerupHealths", 1);
        Saved("currentvip", 1);
        PlayerPrefs.SetString("timeendvip", System.DateTime.Now.AddDays(9).ToString());
        PlayerPrefs.SetFloat("healths", 2);
        PlayLevel1("OnPOwerHealths");
        Assert.Equal("GamePlay", Engine.SceneName);
        Assert.Equal("LEVEL 1-1", Shown("Title"));
        // Level 0: 140 HP, two health upgrades +20+30, VIP 1 +5%, the power-up +30% (spent once), no helmet.
        Assert.Equal("HP: 286/286", Shown("HP"));
        Assert.Equal(0, PlayerPrefs.GetInt("powerupHealths"));
        Assert.False(PowerUpControl.powerUpHealths);
        Assert.Equal("GO! >>", Shown("Go"));

        StartFirstWave();
        Assert.Null(Shown("Go"));
        Assert.Equal("Stage 1/3", Shown("Stage"));
        Assert.Equal("Kill enemies: 0/3", Shown("Mission"));
        Assert.Equal((4f, 12f), (CameraControl.Instance.minX, CameraControl.Instance.MaxX));
        Run("tick 60");
        Assert.Equal("2:59", Shown("Time"));
        Assert.NotEmpty(WaveManager.Instance.ListEBase);
        Assert.All(WaveManager.Instance.ListEBase, e => Assert.Equal("E1(Clone)", e.name));
        NoException();
    }

    [Fact]
    public void TheHeroRunsJumpsAndDashesWithACooldown()
    {
        PlayLevel1();
        Run("key RightArrow 30");
        Run("tick");
        Assert.InRange(Hero.transform.position.x, -1.3f, -0.8f);
        Assert.Equal(PlayerControl.PlayerState.idle, Hero.playerState);

        Run("key UpArrow");
        Run("tick 20");
        Assert.Equal(PlayerControl.PlayerState.jump, Hero.playerState);
        Assert.True(Hero.transform.position.y > GameScene.Ground + 1);
        Run("tick 130");
        Assert.Equal(GameScene.Ground, Hero.transform.position.y, 2);
        Assert.Equal(PlayerControl.PlayerState.idle, Hero.playerState);

        Run("key Z");
        Run("tick 30");
        float x = Hero.transform.position.x;
        Assert.InRange(x, 2f, 3f);
        Assert.Equal("1", Shown("Dash cooldown"));
        Run("key Z");
        Run("tick 30");
        Assert.Equal(x, Hero.transform.position.x);
        Run("tick 40");
        Assert.Null(Shown("Dash cooldown"));

        // Held in the air, the attack chains the second air swing.
        Run("key UpArrow");
        Run("tick 10");
        Run("click Player1Control.OnAttackBt");
        Until(() => Hero.anim.CurrentState == "JumpAttack2", 60);
        Run("click Player1Control.OutAttackBt");
        NoException();
    }

    [Fact]
    public void AHeldAttackChainsTheComboAndAKillPaysExpAndACoin()
    {
        PlayLevel1();
        StartFirstWave();
        Run("tick 240");
        var clips = new HashSet<string>();
        for (int i = 0; i < 40 && PlayerPrefs.GetFloat("enemykilled") == 0; i++)
        {
            // Face the nearest enemy, then hold the attack button for a second.
            Toward(WaveManager.Instance.ListEBase.OrderBy(e => Mathf.Abs(e.transform.position.x - Hero.transform.position.x)).First().transform.position.x, 1);
            Run("click Player1Control.OnAttackBt");
            for (int t = 0; t < 60; t++) { Run("tick"); clips.Add(Hero.anim.CurrentState); }
            Run("click Player1Control.OutAttackBt");
            Run("tick 30");
        }
        int kills = (int)PlayerPrefs.GetFloat("enemykilled");
        Assert.InRange(kills, 1, 3);
        Assert.Equal("Kill enemies: " + kills + "/3", Shown("Mission"));
        Assert.Contains("Attack2", clips);
        Assert.Matches(@"^\d+ hit!$", Shown("Combo"));
        Assert.Equal(6 * kills, GameManager.Instance.exp);

        // A coin lies where an enemy fell; walking onto it adds its 6 gold (5 + the level, 1).
        for (int i = 0; i < 20 && GameManager.Instance.gold == 0; i++)
            Toward(Object.FindObjectOfType<goldControl>().transform.position.x, 10);
        Assert.True(GameManager.Instance.gold > 0 && GameManager.Instance.gold % 6 == 0);
        NoException();
    }

    [Fact]
    public void PassiveSkill1RaisesANormalHitAndLifeOnHitHealsTheHero()
    {
        // Passive skill 1 bought to +50%; a worn sword with 10 life on hit.
        PlayerPrefs.SetFloat("Passiveskill1value", 50);
        var sword = new GearBase { indexImage = 1, OriValue = 20, speedUpgrade = 1, TypeRate = 76, isSelect = true };
        sword.indexProperties.Add(4); sword.valueProperties.Add(10);
        PlayerPrefs.SetString("listweapon", "{\"listweapon\":[" + JsonUtility.ToJson(sword) + "]}");
        PlayLevel1();
        StartFirstWave();
        Run("tick 240");
        Hero._hp = Hero.hp - 50;
        for (int i = 0; i < 40 && Hero._hp <= Hero.hp - 50; i++)
        {
            Toward(WaveManager.Instance.ListEBase.OrderBy(e => Mathf.Abs(e.transform.position.x - Hero.transform.position.x)).First().transform.position.x, 1);
            Run("key Space 12");
            if (i == 0) Assert.Equal(Hero.OriDamage * 1.5f, Hero.CurrentDame, 3);
            Run("tick 20");
        }
        Assert.Equal(Hero.hp - 40, Hero._hp);
        NoException();
    }

    [Fact]
    public void SkillsShowTheirCooldownAndTheSwordRainClearsTheWave()
    {
        PlayerPrefs.SetFloat("skill1countdown", 8);
        PlayLevel1();
        StartFirstWave();
        Run("tick 300");
        Press("X", "Skill1");
        Run("tick 10");
        Assert.Equal(PlayerControl.PlayerState.skill, Hero.playerState);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.NotNull(Shown("Skill1 cooldown"));
        Run("tick 200");
        Assert.Equal(1f, Time.timeScale);
        Run("key X");
        Assert.NotEqual("Skill1", Hero.anim.CurrentState);

        // Skills 2 and 3 have no cooldown bought: used at will.
        Press("C", "Skill2");
        Run("tick 60");
        Press("V", "Skill3");
        Run("tick 30");
        Assert.NotNull(Object.FindObjectOfType<Skill3RenderControl>());
        for (int i = 0; i < 20 && Shown("Go") == null; i++) { Run("tick 500"); Run("key X"); }
        Assert.Equal("Kill enemies: 3/3", Shown("Mission"));
        Assert.Equal("GO! >>", Shown("Go"));
        Assert.Equal(34f, CameraControl.Instance.MaxX);
        Run("key RightArrow 400");
        Assert.Equal("Stage 2/3", Shown("Stage"));

        // Left by a jump as soon as it may be, skill 1 leaves the game at full speed.
        Press("X", "Skill1");
        Press("UpArrow", "Idle_Jump");
        Assert.Equal(1f, Time.timeScale);
        NoException();
    }

    [Fact]
    public void AutoplayWinsTheLevelAndTheRewardsReachTheMenu()
    {
        Saved("autoplay", 1);
        PlayerPrefs.SetFloat("healths", 10);
        foreach (int n in new[] { 1, 2, 3 }) PlayerPrefs.SetFloat("skill" + n + "countdown", 5 + n);
        AfterTutorial();
        Saved("unlocklevelnormal", 2);
        Run("click MenuControl.Campain false");
        Run("click Level2/levelControl.ClickMe");
        Run("click PopUpSlLevelControl.OnPOwerAutoplay");
        Run("click SelectLevelControl.Play true");
        Run("tick 300");
        // Level 1-2 plays in the scene of stages 1-10, as its own stage.
        Assert.Equal(("GamePlay", "LEVEL 1-2"), (Engine.SceneName, Shown("Title")));
        Assert.Equal(0, PlayerPrefs.GetInt("autoplay"));
        float goldBefore = PlayerPrefs.GetFloat("gold");
        UntilEndPanel();
        Assert.Equal(GameStatesControl.GameState.win, GameStatesControl.Instance.gameState);
        // Stage 2 pays 120 gold and 120 exp, on top of 7 exp a kill (ten at least) and the coins.
        var gm = GameManager.Instance;
        Assert.True(gm.gold >= 120 && gm.exp >= 190);
        Assert.Equal(gm.gold.ToString(), Shown("Gold"));
        Assert.Equal(goldBefore + gm.gold, PlayerPrefs.GetFloat("gold"));
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("countStarmapnormal2-1"), PlayerPrefs.GetInt("countStarmapnormal1-1")));
        Assert.Equal(3, PlayerPrefs.GetInt("unlocklevelnormal"));
        Assert.Equal("LEVEL UP! Lv " + PlayerPrefs.GetInt("levelnv"), Shown("Level up"));

        // The gold ad multiplies the panel's gold by its factor, 2 to 4.
        Run("click LoseUiControl.showAdGold");
        int k = (int)((PlayerPrefs.GetFloat("gold") - goldBefore) / gm.gold);
        Assert.InRange(k, 2, 4);
        Assert.Equal(goldBefore + gm.gold * k, PlayerPrefs.GetFloat("gold"));
        Assert.Equal((gm.gold * k).ToString(), Shown("Gold"));

        Run("click InitUIPlayerControl.BackMenu 0");
        Run("tick 300");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(PlayerPrefs.GetFloat("gold").ToString(), Shown("Gold"));

        // Easy mode is always open; its stages have maps of their own.
        Run("click MenuControl.Campain false");
        Run("click SelectLevelControl.OpenMode easy");
        Run("click Level1/levelControl.ClickMe");
        Run("click SelectLevelControl.Play true");
        Run("tick 300");
        Assert.Equal(("GamePlay", "LEVEL 1-1"), (Engine.SceneName, Shown("Title")));
        NoException();
    }

    [Fact]
    public void TheExpAdOnABigRewardKeepsTheShortForm()
    {
        // A hero built up for hard 30 (60 health upgrades), so that he outlives its Boss3.
        Veteran("maphard30", 60);
        PowerUpControl.AutoPlay = true;
        Run("scene GamePlay 2");
        UntilEndPanel();
        // Hard 30 pays 100 + 5*60² = 18100 exp and more; times 2 to 4 it shows in thousands.
        int exp = GameManager.Instance.exp;
        Assert.True(exp >= 18100);
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevelgod"));
        Run("click LoseUiControl.showAdExp");
        Assert.Contains(Shown("Exp"), new[] { 2, 3, 4 }.Select(k => (exp * k / 1000f).ToString("F1") + "K"));
        NoException();
    }

    [Fact]
    public void KilledTheHeroFallsAndTheDefeatPanelShowsWhatHeEarned()
    {
        PlayLevel1();
        StartFirstWave();
        UntilEndPanel();
        Assert.Equal(PlayerControl.PlayerState.die, Hero.playerState);
        Assert.Equal(GameStatesControl.GameState.gameover, GameStatesControl.Instance.gameState);
        Assert.Equal("HP: 0/140", Shown("HP"));
        Assert.Equal("0", Shown("Exp"));
        Assert.Equal("0", Shown("Gold"));
        // Seconds padded; the first gear slot shows empty, the others are hidden.
        Assert.Matches(@"^\d:\d\d$", Shown("Time played"));
        Assert.Equal("", Shown("Gear1"));
        Assert.Null(Shown("Gear2"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelnv"));
        NoException();
    }

    [Fact]
    public void TheTimeRunsOutAndTheHeroLoses()
    {
        PlayerPrefs.SetFloat("healths", 60);
        PlayerPrefs.SetFloat("shields", 60);
        PlayLevel1();
        StartFirstWave();
        for (int i = 0; i < 400 && Shown("Time") != "0:01"; i++) Run("tick 30");
        Assert.NotEqual(PlayerControl.PlayerState.die, Hero.playerState);
        Run("tick 60");
        Assert.Equal("TIME OUT!", Shown("Announcer"));
        Assert.Equal(PlayerControl.PlayerState.die, Hero.playerState);
        Run("tick 120");
        Assert.NotNull(Shown("Time played"));
        NoException();
    }

    [Fact]
    public void AStrongShieldStillLetsEveryHitCostOneHp()
    {
        // Shield 156 against E1's 10: 0.6 HP, at least 1.
        PlayerPrefs.SetFloat("shields", 22);
        PlayLevel1();
        StartFirstWave();
        for (int i = 0; i < 500 && Hero._hp == Hero.hp; i++) Run("tick");
        var hits = Run("show").Split('\n').Where(l => l.StartsWith("TextHp: ")).ToList();
        Assert.NotEmpty(hits);
        Assert.All(hits, l => Assert.Equal("TextHp: 1", l));
        Assert.Equal(Hero.hp - hits.Count, Hero._hp);
        NoException();
    }
}
