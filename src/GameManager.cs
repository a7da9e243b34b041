using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gameplay scene manager: spawns the hero, shows the floating numbers, pays each kill (exp, a gold
/// coin, now and then a gear piece) and, at the end of the level, saves exp, gold, play time, stars
/// and unlocks. ScreenWidth and ScreenHeight are the camera's half view, negative as the callers
/// clamp with them.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public GameObject go;
    public hpBossControl bosHp;
    public Transform posStart;
    public float damageCrital;
    /// <summary>Gear picked up this level, shown on the end panel.</summary>
    public List<GearBase> gbase = new List<GearBase>();
    public int exp, gold;
    public float timePlay;
    /// <summary>Percent chance of a gear drop per kill, plus the VIP increaseLucky.</summary>
    public float dropRate = 5;
    bool isEnd;

    public float ScreenWidth { get { return -Camera.main.orthographicSize * Screen.width / Screen.height; } }
    public float ScreenHeight { get { return -Camera.main.orthographicSize; } }

    void Awake()
    {
        Instance = this;
        damageCrital = PlayerPrefs.GetFloat("MaxCritDamage");
        // A campaign or tower level plays the map of the stage picked in the menu, loaded by its name
        // ("mapnormal12", "maptower3"); the tutorial and try scenes hold their own.
        GameStatesControl.GameType type = GameStatesControl.Instance.gameType;
        if (type == GameStatesControl.GameType.campaign)
            Instantiate(Resources.Load(PlayerPrefs.GetString("selectmap")));
        else if (type == GameStatesControl.GameType.tower)
            Instantiate(Resources.Load("maptower" + (TowerBase.indexTower + 1)));
    }

    /// <summary>The stage's level on the 90-level scale of the level popup: stage, +30 hard, +60 god.</summary>
    public int Level
    {
        get
        {
            string mode = WaveInfo.Instace.modeMap;
            return WaveInfo.Instace.indexMap + (mode == "hard" ? 30 : mode == "god" ? 60 : 0);
        }
    }

    /// <summary>
    /// Spawns the hero as the menu does, but free to move; in try mode he holds the offered set's
    /// weapon (images 11, 13, 14, 12 for the offers 0-3). A campaign level offers the missing piece
    /// of a set he half wears.
    /// </summary>
    void Start()
    {
        GameStatesControl.GameType type = GameStatesControl.Instance.gameType;
        GameStatesControl.Instance.gameState = type == GameStatesControl.GameType.tutorial ? GameStatesControl.GameState.tutorial : GameStatesControl.GameState.playing;
        Transform pl = PoolPlayer.Instance.CreatePlayer("Player" + PlayerPrefs.GetInt("indexbody"));
        pl.parent = null;
        PlayerControl p = pl.GetComponent<PlayerControl>();
        int indexW = PlayerPrefs.GetInt("indexweapon");
        if (type == GameStatesControl.GameType.trymode)
        {
            indexW = new int[] { 11, 13, 14, 12 }[MenuControl.indexGeartry];
            p.wp = CreateGearControl.Instance.CreateGear(indexW, 0);
        }
        p.Init(indexW, PlayerPrefs.GetInt("indexhelmet"), PlayerPrefs.GetInt("indexwing", 100), posStart.position);
        CameraControl.Instance.cameraState = CameraControl.CameraState.move;
        WaveManager.Instance.level = Level;
        if (type == GameStatesControl.GameType.campaign)
            SaleInventoryIngame.Instance.Offer(p.CheckDo());
    }

    void Update()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing)
            timePlay += Time.deltaTime;
    }

    public void CreateTextHp(Transform at, float value, bool isCreat, bool isPlayer)
    {
        PoolPlayer.Instance.CreatePlayer("TextHp").GetComponent<hpControl>().Init(isCreat, value, at.position, isPlayer);
        // hpControl saves a crit above the record; the record follows so only higher ones are saved.
        if (!isPlayer && isCreat && value > damageCrital)
            damageCrital = value;
    }

    public void CreateTextBonusHp(float value, Vector3 pos)
    {
        PoolPlayer.Instance.CreatePlayer("TextBonusHp").GetComponent<hpControl>().InitBonusHp(value, pos);
    }

    public void CreateTextGold(float value, Vector3 pos)
    {
        PoolPlayer.Instance.CreatePlayer("TextGold").GetComponent<hpControl>().InitGold(value, pos);
    }

    /// <summary>
    /// A kill: counted in "enemykilled"; 5 + level exp and a coin of 5 + level gold, raised by the
    /// gear's Exp/Gold and the VIP boostExp/increaseGold percents; sometimes a gear piece of this map.
    /// </summary>
    public void EnemyDie(EnemyBase e)
    {
        PlayerPrefs.SetFloat("enemykilled", PlayerPrefs.GetFloat("enemykilled") + 1);
        ReturnValueGearChar rt = PlayerControl.Instance.rtValue;
        VipInfo vip = GameStatesControl.Instance.vipCur;
        int ex = Mathf.RoundToInt((5 + e.level) * (1 + (rt.Exp + vip.boostExp) / 100f));
        exp += ex;
        PoolPlayer.Instance.CreatePlayer("TextExp").GetComponent<hpControl>().InitExp(ex, e.PosHp.position);
        Transform coin = PoolPlayer.Instance.CreatePlayer("Gold");
        coin.position = e.transform.position;
        coin.GetComponent<goldControl>().value = Mathf.RoundToInt((5 + e.level) * (1 + (rt.Gold + vip.increaseGold) / 100f));
        if (Random.Range(0f, 100f) < dropRate + vip.increaseLucky)
        {
            string mode = WaveInfo.Instace.modeMap;
            int stage = WaveInfo.Instace.indexMap;
            GearBase g;
            switch (Random.Range(0, 4))
            {
                case 0: g = CreateGearControl.Instance.CreateNewWeapon(mode, stage); break;
                case 1: g = CreateGearControl.Instance.CreateNewHelmet(mode, stage); break;
                case 2: g = CreateGearControl.Instance.CreateNewBody(mode, stage); break;
                default: g = CreateGearControl.Instance.CreateNewRing(mode, stage); break;
            }
            // An unknown map mode makes no gear.
            if (g != null)
            {
                Transform drop = PoolPlayer.Instance.CreatePlayer("Do");
                drop.position = e.transform.position;
                drop.GetComponent<GearInGameControl>().gear = g;
            }
        }
    }

    /// <summary>
    /// Adds exp and levels up while it reaches round(4((lv+1)^4.4+5)/5), the amount the profile bar
    /// shows; isShow opens the level-up popup when the level rose.
    /// </summary>
    public void ChangeExp(int value, bool isShow)
    {
        int lv = PlayerPrefs.GetInt("levelnv");
        float e = PlayerPrefs.GetFloat("exp") + value;
        int old = lv;
        float need;
        while (e >= (need = Mathf.Round(4 * ((Mathf.Pow(lv + 1, 4.4f) + 5) / 5))))
        {
            e -= need;
            lv++;
        }
        PlayerPrefs.SetInt("levelnv", lv);
        PlayerPrefs.SetFloat("exp", e);
        if (isShow && lv > old)
            InitUIPlayerControl.Instance.lvUp.ActiveThis();
    }

    /// <summary>
    /// Saves the level's result once; false when already saved. A campaign win adds the reward the
    /// level popup promises (gold 100+10n, exp 100+5n², n = stage + 30 hard / 60 god), stars and
    /// unlocks; a tower win saves the tower stage's stars; a defeat keeps only the exp and the coins
    /// picked up.
    /// </summary>
    public bool EndGame(bool win)
    {
        if (isEnd)
            return false;
        isEnd = true;
        if (win && GameStatesControl.Instance.gameType == GameStatesControl.GameType.campaign)
        {
            int n = Level;
            gold += 100 + 10 * n;
            exp += 100 + 5 * n * n;
            SaveStars(WaveInfo.Instace.modeMap, WaveInfo.Instace.indexMap);
        }
        else if (win && GameStatesControl.Instance.gameType == GameStatesControl.GameType.tower)
            SaveStars("tower", WaveInfo.Instace.indexMap);
        ChangeExp(exp, false);
        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + gold);
        PlayerPrefs.SetFloat("timeplayed", PlayerPrefs.GetFloat("timeplayed") + timePlay);
        return true;
    }

    /// <summary>
    /// Stars are the three missions of the level popup: clear, clear within 120 s, damage taken
    /// under 15% of max HP (the tower's: clear, under 15%, under 5%). Earned stars stay; the next
    /// stage opens, after stage 30 the next mode; the tower keeps only its stars.
    /// </summary>
    void SaveStars(string mode, int stage)
    {
        PlayerControl p = PlayerControl.Instance;
        bool tower = mode == "tower";
        bool[] got = { true, tower ? p.DamageTaken > 0 : timePlay <= 120, (tower ? p.DamageTaken2 : p.DamageTaken) > 0 };
        int count = 0;
        for (int j = 1; j < 4; j++)
        {
            string key = "countStarmap" + mode + stage + "-" + j;
            if (got[j - 1])
                PlayerPrefs.SetInt(key, 1);
            count += PlayerPrefs.GetInt(key);
        }
        if (tower)
            return;
        PlayerPrefs.SetInt("countStar" + mode + stage, count);
        if (stage < 30)
        {
            if (PlayerPrefs.GetInt("unlocklevel" + mode) < stage + 1)
                PlayerPrefs.SetInt("unlocklevel" + mode, stage + 1);
        }
        else
        {
            string next = mode == "normal" ? "hard" : mode == "hard" ? "god" : null;
            if (next != null && PlayerPrefs.GetInt("unlocklevel" + next) < 1)
                PlayerPrefs.SetInt("unlocklevel" + next, 1);
        }
    }
}
