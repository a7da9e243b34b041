using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scenes: GamePlay (stages 1-10), GamePlay 1 (11-20), GamePlay 2 (21-30), the tutorial
/// level, the try level and the tower (GamePlayTower). Each holds the ground, the main camera with
/// CameraControl and, under it, WaveManager with its wave list; GameManager with the hero's start; the
/// HUD with its end panels; the tutorial's and try level's map data (WaveInfo), and the map prefab of
/// every stage that GameManager loads by name ("mapnormal12", "maptower3"); and the pools
/// "player", "enemy" and "effect" with their prefabs. A scene's waves are one entry in Maps.
/// </summary>
public static class GameScene
{
    /// <summary>The top of the ground: the hero and the enemies stand at this y.</summary>
    public const float Ground = -2.5f;

    /// <summary>
    /// The waves of each scene: start x of the camera (the wave begins when it gets there), its right
    /// bound, the mission (1000 = any enemy, else the enemy id) and its count, the normal enemies in
    /// spawn order.
    /// </summary>
    public static readonly Dictionary<string, Func<Wave[]>> Maps = new Dictionary<string, Func<Wave[]>>
    {
        // E3-E5 and E7 join the E1/E2 waves: E7 and E5 open GamePlay 1, E3 and E4 GamePlay 2.
        ["GamePlay"] = () => new[] { W(4, 12, 1000, 3, "E1,E1,E1"), W(24, 34, 1000, 4, "E1,E3,E2,E4"),
            // A boss ends the last wave of each level: every enemy of that wave to kill.
            W(46, 56, 1000, 5, "E1,E2,E1,E1,Boss1") },
        ["GamePlay 1"] = () => new[] { W(4, 12, 1000, 4, "E7,E5,E1,E2"), W(24, 34, 2, 3, "E2,E1,E2,E2"), W(46, 56, 1000, 6, "E1,E7,E2,E5,E3,E4"),
            // The shooters and brawlers E8-E11, then the flyer E12 with E14.
            W(68, 78, 1000, 4, "E8,E9,E10,E11"),
            // Boss2 ends the last wave.
            W(90, 100, 1000, 4, "E12,E14,E12,Boss2") },
        ["GamePlay 2"] = () => new[] { W(4, 12, 1000, 5, "E3,E4,E2,E1,E5"), W(24, 34, 1, 4, "E1,E2,E1,E1,E1"), W(46, 56, 1000, 7, "E1,E7,E3,E2,E4,E5,E1"),
            // The summoner E16 among E15s.
            // Boss3 ends the last wave.
            W(68, 78, 1000, 5, "E15,E16,E15,E15,Boss3") },
        // The tutorial's waves start at its steps 10, 15 and 17; the last is too strong to win.
        ["GamePlayTur"] = () => new[] { W(0, 10, 1000, 1, "E1"), W(0, 10, 1000, 2, "E1,E2"), W(0, 10, 1000, 30, "E1,E1,E2,E1,E2,E1,E1,E2") },
        // Try mode sends its first wave again and again.
        ["GamePlayTry"] = () => new[] { W(0, 10, 1000, 3, "E1,E2,E1") },
        // The tower: three waves of sub-waves; the next starts when every enemy of one is killed.
        ["GamePlayTower"] = () => new[] { T(S(0, 1, "E1,E1"), S(2, 1, "E2")), T(S(0, 1, "E1,E2"), S(2, 1, "E1,E1")), T(S(0, 1, "E1,E2,E1"), S(3, 1, "E2,E1")) },
    };

    static Wave W(float minCam, float maxCam, int mission, int count, string enemies) => new Wave
    {
        MinPosCam = minCam, MaxPosCam = maxCam, typeMission = mission, countMission = count, delayTime = 0.5f, TimeRateEnemy = 1f,
        ListE = enemies, ListEH = "", ListEG = "", listEnemyInWaves = new ListEnemyInWave[0],
    };

    // A tower wave: sub-waves that start together after its delay; a sub-wave waits its own
    // delay, then spawns its list at its rate.
    static Wave T(params ListEnemyInWave[] subs)
    {
        var w = W(0, 10, 1000, 0, "");
        w.delayTime = 1.5f;
        w.listEnemyInWaves = subs;
        return w;
    }

    static ListEnemyInWave S(float delay, float rate, string enemies) => new ListEnemyInWave { startTimeDelay = delay, timeRateSpawn = rate, ListE = enemies };

    static readonly (string key, int size)[] sizes =
    {
        ("InitUIPlayerControl.GraySkill", 4), ("LoseUiControl.t", 3), ("LoseUiControl.doG", 4), ("LoseUiControl.spr", 3),
        ("Skill1RenderControl.ListSword", 5),
    };

    public static void Build(string scene)
    {
        foreach (var (key, size) in sizes) Wire.Sizes[key] = size;
        Wire.ClipsOf[typeof(InitUIPlayerControl)] = "mauidle=0.1 | mau=0.5";
        Wire.ClipsOf[typeof(HitTextControl)] = "HitAnim=2: 2 EndHit";
        Wire.ClipsOf[typeof(ClonePlayerControl)] = Clips.Hero;

        var systems = new GameObject("Systems");
        systems.AddComponent<PoolPlayer>();
        Prefabs.Gear(systems);
        Prefabs.PlayerPool();
        HeroPool();
        Enemies.Pool();
        PoolManager.Pools["effect"].Add(Prefabs.Asset(() =>
        {
            var soul = Wire.Make<soulControl>("soul");
            soul.speed = 6;
            var c = soul.gameObject.AddComponent<SphereCollider>();
            c.isTrigger = true; c.radius = 0.3f;
            return soul.gameObject;
        }));

        // The map of each stage, a prefab named as "selectmap" names it; the tutorial and try levels hold theirs.
        foreach (string mode in new[] { "easy", "normal", "hard", "god", "tower" })
            for (int stage = 1; stage <= (mode == "tower" ? 10 : 30); stage++)
                Resources.prefabs["map" + mode + stage] = Prefabs.Asset(() => Map(mode, stage,
                    mode == "tower" ? "TOWER " + stage : "LEVEL " + ((stage - 1) / 10 + 1) + "-" + ((stage - 1) % 10 + 1)).gameObject);
        if (scene == "GamePlayTur" || scene == "GamePlayTry") Map("normal", 1, scene == "GamePlayTur" ? "TUTORIAL" : "TRY THE SET");
        var ground = new GameObject("Ground") { tag = "ground", layer = LayerMask.NameToLayer("ground") };
        var gb = ground.AddComponent<BoxCollider>();
        gb.center = new Vector3(30, Ground - 1, 0); gb.size = new Vector3(200, 2, 10);

        Hud();
        systems.AddComponent<IapControl>();
        SalePopup();
        if (scene == "GamePlayTur")
        {
            // The tutorial's hints, and the mark ahead that the hero's run to the right reaches (step 8).
            Wire.Make<TutorialControl>("Tutorial").txt.name = "Hint";
            var mark = new GameObject("moveTur") { tag = "moveTur" };
            mark.transform.position = new Vector3(6, Ground, 0);
            var box = mark.AddComponent<BoxCollider>();
            box.isTrigger = true; box.center = new Vector3(0, 1, 0); box.size = new Vector3(0.5f, 2, 2);
        }

        // GameManager spawns the hero in its Start, before WaveManager's Start reads his time bonus.
        var gm = Wire.Make<GameManager>("GameManager");
        gm.go.name = "Go";
        gm.go.AddComponent<Text>().text = "GO! >>";
        gm.posStart.position = new Vector3(-3, Ground, 0);
        gm.bosHp.gameObject.SetActive(false);
        Bosses.HpBar(gm.bosHp);
        // The tower sends its waves where the hero stands: no "GO" arrow.
        if (scene == "GamePlayTower") gm.go.SetActive(false);

        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        var cc = cam.AddComponent<CameraControl>();
        var list = Maps[scene]();
        cc.MaxX = list[0].MinPosCam;
        var wm = new GameObject("WaveManager").AddComponent<WaveManager>();
        wm.transform.SetParent(cam.transform, false);
        wm.listWave = list.ToList();
    }

    static WaveInfo Map(string mode, int stage, string title)
    {
        var map = new GameObject("Map").AddComponent<WaveInfo>();
        map.modeMap = mode; map.indexMap = stage; map.mapName = title;
        return map;
    }

    /// <summary>
    /// The HUD: title, stage, mission and time; HP bar; combo counter; cooldown overlays; announcer;
    /// the win and lose panels (exp, gold, time, four gear slots, the x2-x4 ad buttons) and the
    /// level-up popup, hidden until called.
    /// </summary>
    static void Hud()
    {
        Wire.Make<hpPlayerControl>("HP bar").t.name = "HP";
        var ui = Wire.Make<InitUIPlayerControl>("HUD");
        ui.titleMap.name = "Title"; ui.stageText.name = "Stage"; ui.missionText.name = "Mission"; ui.timeText.name = "Time";
        ui.hitTextControl.textCrit.name = "Combo"; ui.hitTextControl.textBonus.name = "Crit bonus";
        ui.textAnim.txt.name = "Announcer";
        ui.lvUp.t.name = "Level up";
        ui.notisl.txt.name = "Notice";
        string[] gray = { "Skill1 cooldown", "Skill2 cooldown", "Skill3 cooldown", "Dash cooldown" };
        for (int i = 0; i < 4; i++)
        {
            ui.GraySkill[i].t.name = gray[i];
            ui.GraySkill[i].gameObject.SetActive(false);
        }
        foreach (var (panel, name) in new[] { (ui.winUi, "Win"), (ui.loseUi, "Lose") })
        {
            panel.name = name + " panel";
            panel.t[0].name = "Exp"; panel.t[1].name = "Gold"; panel.t[2].name = "Time played";
            for (int i = 0; i < panel.doG.Length; i++) panel.doG[i].t.name = "Gear" + (i + 1);
            panel.gameObject.SetActive(false);
        }
        foreach (var go in new[] { ui.AutoPlayBt, ui.StartTower.gameObject, ui.textAnim.gameObject, ui.lvUp.gameObject, ui.notisl.gameObject })
            go.SetActive(false);
    }

    /// <summary>The sale popup: a gear piece's picture, name and count, and its buy button.</summary>
    public static void SalePopup()
    {
        var sale = Wire.Make<SaleInventoryIngame>("SaleInventory");
        foreach (var c in new Component[] { sale.img, sale.nameText, sale.countText }) c.transform.SetParent(sale.popup.transform, false);
        sale.buyBt.transform.SetParent(sale.popup.transform, false);
        sale.nameText.name = "Sale"; sale.countText.name = "Sale count";
        sale.buyBt.AddComponent<Text>().text = "BUY";
        sale.popup.SetActive(false);
    }

    /// <summary>
    /// Pool "player" in play: the hero's slashes (seven kinds, five colours), skill objects and their
    /// hitboxes, afterimages, and the coin and gear he picks up.
    /// </summary>
    static void HeroPool()
    {
        var pool = PoolManager.Pools["player"];
        foreach (string kind in new[] { "Slash1", "Slash2", "Slash3", "Slash4", "SlashDash", "SlashJump2", "SlashJumpAttack1" })
            for (int k = 1; k <= 5; k++)
                pool.Add(Hitbox(kind + "-" + k, new Vector3(0.9f, 0.8f, 0), new Vector3(1.8f, 1.6f, 2f), false, "0.25"));
        // Skill 1: five swords fall across the view; skill 2: the slam around the hero.
        pool.Add(Hitbox("EffSwordSkill1", new Vector3(0, -1.5f, 0), new Vector3(2.5f, 3f, 2f), true, "0.3"));
        // The slam sits 1 ahead in z of the hero, turned with him: centred on its own z it reaches
        // the enemies whichever way he faces.
        pool.Add(Hitbox("SlashSkill2", new Vector3(0, 0.8f, 0), new Vector3(5f, 2f, 4f), true, "0.3"));
        pool.Add(Prefabs.Asset(() =>
        {
            var k = Wire.Make<Skill1RenderControl>("Skill1");
            for (int i = 0; i < 5; i++) k.ListSword[i].localPosition = new Vector3(-6 + 3 * i, 0, 0);
            k.gameObject.AddComponent<Animator>().runtimeAnimatorController = Clips.Parse(
                "Skill1=1.5: 0.2 CallGround 0, 0.45 CallGround 1, 0.7 CallGround 2, 0.95 CallGround 3, 1.2 CallGround 4, 1.5 DeActive");
            return k.gameObject;
        }));
        // Skill 3: the flying slash.
        pool.Add(Prefabs.Asset(() =>
        {
            var s = Wire.Make<Skill3RenderControl>("SlashSkill3Obj");
            s.speed = 12;
            var box = s.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true; box.center = new Vector3(0, 0.8f, 0); box.size = new Vector3(1.2f, 1.6f, 2f);
            return s.gameObject;
        }));
        foreach (int n in Enumerable.Range(0, 15))
            pool.Add(Prefabs.Asset(() =>
            {
                var root = new GameObject("Player_Clone" + n);
                Wire.Make<ClonePlayerControl>("body", root.transform);
                return root;
            }));
        pool.Add(Pickup<goldControl>("Gold", "gold"));
        pool.Add(Pickup<GearInGameControl>("Do", "do"));
    }

    /// <summary>A hero hitbox that its clip returns to the pool after life seconds.</summary>
    static GameObject Hitbox(string name, Vector3 center, Vector3 size, bool isFall, string life) => Prefabs.Asset(() =>
    {
        var go = new GameObject(name);
        go.AddComponent<SlashControl>().isFall = isFall;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true; box.center = center; box.size = size;
        go.AddComponent<Animator>().runtimeAnimatorController = Clips.Parse("Hit=" + life + ": " + life + " DeActive");
        return go;
    });

    /// <summary>Something lying on the ground that the hero's touch picks up.</summary>
    static GameObject Pickup<T>(string name, string tag) where T : Component => Prefabs.Asset(() =>
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<T>();
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true; box.center = new Vector3(0, 0.3f, 0); box.size = new Vector3(0.6f, 0.6f, 1f);
        return go;
    });
}
