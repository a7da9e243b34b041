/*
 * Builds the player's combat stats from level, stored upgrade counts, passive skills, equipped
 * gear and VIP boosts, then turns them into per-attack damage values. Init runs the setup in
 * order: it reads the level, calls GetInforPlayer for base stats, applies one-shot power-ups,
 * fills current HP and attaches pooled weapon, helmet and wing models. Unity callbacks forward to
 * protected virtual Do* hooks, and the input, hit and dash members are virtual so subclasses can
 * supply movement and combat. The static Instance points at the latest player, and Des clears it
 * when the player returns to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set by the constructor, DoAwake and Init, and cleared by Des, so it refers to the most
    /// recent player set up or woken.
    /// </summary>
    public static PlayerControl Instance;
    public enum PlayerState
    {
        /// <summary>
        /// Used both while spawning and during the Victory animation in ChangePush; OutInit and
        /// OutPush move the player from it back to idle.
        /// </summary>
        spawm,
        idle,
        run,
        jump,
        jump_down,
        hit,
        dash,
        attack,
        skill,
        stun,
        die
    }

    public Rigidbody rbody;
    public Animator anim;
    public Transform Hand;
    public Transform HandR;
    public Transform Sword;
    public Transform rootPos;
    public Transform headPos;
    public Transform center;
    public Transform shadow;
    public Transform WingPos;

    public float OriDamage;
    public float CurrentDame;
    /// <summary>
    /// Maximum HP; _hp below is current HP, which Healing clamps to this value and DieCall sets to
    /// zero.
    /// </summary>
    public float hp;
    public float _hp;
    public float shield;
    public float PerScreat;
    public float critalBonus;
    public float CreateDamageSacle;

    protected float TimeSkill1 = 0;
    protected float TimeSkill2 = 0;
    protected float TimeSkill3 = 0;
    protected float TimeDash = 0;

    /// <summary>
    /// Loaded from stored skill countdown values in Init.
    /// </summary>
    protected float countDownSkill1;
    protected float countDownSkill2;
    protected float countDownSkill3;

    /// <summary>
    /// Set in Init: from stored unlock flags in endless, dong and tower modes, and always true in
    /// other modes.
    /// </summary>
    protected bool unlockSk1 = false;
    protected bool unlockSk2 = false;
    protected bool unlockSk3 = false;

    /// <summary>
    /// True for ten seconds while ChangeBoolAfterSkill runs, adding rtValue.DamageAfterSkill
    /// percent to every damage formula.
    /// </summary>
    protected bool ScaleDamageAfterSkill = false;

    public int indexKiem, indexMu;
    
    public int level, oldLevel;
    /// <summary>
    /// Combo counter used by the damage formulas, capped at 15 by ChangeCountComboDamage.
    /// </summary>
    public int currentComboDamage;
    public int countDash;
    public bool isLeft, isRight;
    /// <summary>
    /// The pooled model instances now attached; the change methods swap them and release the old
    /// ones.
    /// </summary>
    private Transform wpon, helmet, wing;

    /// <summary>
    /// GetInforPlayer indexes entries 0 to 3 for attack, shield, health and crit damage upgrades.
    /// </summary>
    public BaseGame[] baseGame;
    public BasePlayer basePlayer;
    public float DamageTaken, DamageTaken2;

    public ReturnValueGearChar rtValue;
    public GearBase wp, hm, am, rg, wi;
    public bool AutoPlay;

    protected EnemyBase ETarget;
    protected float DistanceAttack;

    public PlayerState playerState;
    /// <summary>
    /// The attack formulas share one shape, OriDamage times a per-move scale times one plus a
    /// percent sum over 100. Example: OriDamage 100, scale 1.2, passive 10, DamageCombo 2 with
    /// combo 5 and no after-skill bonus give 100 * 1.2 * (1 + 20 / 100) = 144.
    /// </summary>
    public void MathfDameA1()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDA1 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameA2()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDA2 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameA3()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDA3 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameJA1()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDJA1 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameJA2()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDJA2 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameDA1()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDDA1 * (1 + (PlayerPrefs.GetFloat("Passiveskill1value") + rtValue.DamageCombo * currentComboDamage
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameS1()
    {
        // Skills also add the flat DamageSkill percent from gear, and they read their own upgrade
        // key instead of Passiveskill1value.
        CurrentDame = (OriDamage * basePlayer.ScaleDS1 * (1 + (PlayerPrefs.GetFloat("skill1value") + rtValue.DamageCombo * currentComboDamage + rtValue.DamageSkill
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameS2()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDS2 * (1 + (PlayerPrefs.GetFloat("skill2value") + rtValue.DamageCombo * currentComboDamage + rtValue.DamageSkill
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }
    public void MathfDameS3()
    {
        CurrentDame = (OriDamage * basePlayer.ScaleDS3 * (1 + (PlayerPrefs.GetFloat("skill3value") + rtValue.DamageCombo * currentComboDamage + rtValue.DamageSkill
            + (ScaleDamageAfterSkill ? rtValue.DamageAfterSkill : 0f)) / 100));
    }

    /// <summary>
    /// Sets Instance when the object is constructed, before Awake runs.
    /// </summary>
    public PlayerControl()
    {
        Instance = this;
    }

    void Awake()
    {
        DoAwake();
    }
    void Start()
    {
        DoStart();
    }
    void Update()
    {
        DoUpdate();
    }
    void OnEnable()
    {
        DoEnable();
    }
    void OnDisable()
    {
        DoDisable();
    }

    /// <summary>
    /// baseA * (1 + vA * (l^scaleA - 1)), so level 1 returns baseA exactly. Example: baseA 50, vA
    /// 0.1, scaleA 2, l 3 gives 50 * (1 + 0.1 * 8) = 90. The Def and Hp versions use the same shape
    /// with their own constants.
    /// </summary>
    public float CalculatorBaseDamage(int l)
    {
        return (Mathf.Round(basePlayer.baseA * (1 + basePlayer.vA * Mathf.Pow(l, basePlayer.scaleA) - basePlayer.vA)));
    }
    public float CalculatorBaseDef(int l)
    {
        return (Mathf.Round(basePlayer.baseD * (1 + basePlayer.vD * Mathf.Pow(l, basePlayer.scaleD) - basePlayer.vD)));
    }
    public float CalculatorBaseHp(int l)
    {
        return (Mathf.Round(basePlayer.baseH * (1 + basePlayer.vH * Mathf.Pow(l, basePlayer.scaleH) - basePlayer.vH)));
    }

    /// <summary>
    /// Setup for a fresh spawn. Level must be read before GetInforPlayer, because that method uses
    /// level in every base stat. Power-ups must come after it, because GetInforPlayer overwrites
    /// OriDamage, shield and hp.
    /// </summary>
    public virtual void Init(int indexW, int indexH, int indexWing, Vector3 Pos, bool isLock = false)
    {
        Instance = this;
        countDash = 0;
        // Creates a gold text of zero at a far off-screen point; the call needs a GameManager, so
        // it is skipped when none exists.
        if (GameManager.Instance != null)
            GameManager.Instance.CreateTextGold(0f, new Vector3(-100f, 100f, 100f));
        anim.Play("Spawn", 0, 0f);
        playerState = PlayerState.spawm;
        transform.position = Pos;

        // A locked player has every position and rotation axis frozen, so physics cannot move it.
        if (isLock == true)
        {
            rbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
                | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        }

        level = PlayerPrefs.GetInt("levelnv");
        oldLevel = level;
        GetInforPlayer();

        // Each power-up flag is a one-shot: it is applied, cleared and its stored count
        // decremented once, so the next Init does not apply it again. Example: attack power-up
        // turns OriDamage 100 into 120.
        if(PowerUpControl.AutoPlay)
        {
            AutoPlay = true;
            if(InitUIPlayerControl.Instance != null)
                InitUIPlayerControl.Instance.AutoPlayBt.SetActive(true);

            PowerUpControl.AutoPlay = false;
            PlayerPrefs.SetInt("autoplay", PlayerPrefs.GetInt("autoplay") - 1);
        }

        if(PowerUpControl.powerUpAttack)
        {
            OriDamage *= 1.2f;
            PowerUpControl.powerUpAttack = false;
            PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") - 1);
        }
        if (PowerUpControl.powerUpDefense)
        {
            shield *= 1.3f;
            PowerUpControl.powerUpDefense = false;
            PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") - 1);
        }
        if (PowerUpControl.powerUpHealths)
        {
            hp *= 1.3f;
            PowerUpControl.powerUpHealths = false;
            PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") - 1);
        }

        // Current HP is filled only after the health power-up, so the player starts at the boosted
        // maximum.
        _hp = hp;
        if (hpPlayerControl.Instance != null)
            hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);

        // Models come from the pool by name built from the index; weapon and wing sit at their
        // mount's origin, while the helmet uses a fixed offset and rotation under headPos.
        Transform weaponObj = PoolPlayer.Instance.CreateWeapon("weapon" + indexW);
        weaponObj.parent = Sword;
        weaponObj.localPosition = Vector3.zero;
        weaponObj.localRotation = Quaternion.identity;
        wpon = weaponObj;

        Transform helmetObj = PoolPlayer.Instance.CreateHelmet("helmet" + indexH);
        helmetObj.parent = headPos;
        helmetObj.localPosition = new Vector3(0.01738725f, 0.005064867f, 0);
        helmetObj.localEulerAngles = new Vector3(-107.927f, 89.99999f, 0f);
        helmet = helmetObj;

        Transform wingObj = PoolPlayer.Instance.ChangeWing("wing" + indexWing);
        wingObj.parent = WingPos;
        wingObj.localPosition = Vector3.zero;
        wingObj.localRotation = Quaternion.identity;
        wing = wingObj;

        countDownSkill1 = PlayerPrefs.GetFloat("skill1countdown");
        countDownSkill2 = PlayerPrefs.GetFloat("skill2countdown");
        countDownSkill3 = PlayerPrefs.GetFloat("skill3countdown");

        // In endless, dong and tower modes each skill needs its stored unlock count above zero;
        // every other mode unlocks all three.
        if (GameStatesControl.Instance.gameType == GameStatesControl.GameType.endless 
            || GameStatesControl.Instance.gameType == GameStatesControl.GameType.dong
            || GameStatesControl.Instance.gameType == GameStatesControl.GameType.tower)
        {
            unlockSk1 = unlockSk2 = unlockSk3 = false;
            if (PlayerPrefs.GetInt("ulskill1") > 0)
            {
                unlockSk1 = true;
            }
            if (PlayerPrefs.GetInt("ulskill2") > 0)
            {
                unlockSk2 = true;
            }
            if (PlayerPrefs.GetInt("ulskill3") > 0)
            {
                unlockSk3 = true;
            }
        }
        else
        {
            unlockSk1 = true;
            unlockSk2 = true;
            unlockSk3 = true;
        }
    }

    /// <summary>
    /// Multiplies all three stats by 1.5 on top of any Init power-ups and refills current HP to the
    /// new maximum.
    /// </summary>
    public void BootPowerup()
    {
        OriDamage *= 1.5f;
        shield *= 1.5f;
        hp *= 1.5f;

        _hp = hp;
        if (hpPlayerControl.Instance != null)
            hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
    }

    public void GetInforPlayer()
    {
        // In try mode wp is not fetched here, so whatever weapon is already in wp goes into the
        // gear totals.
        if (GameStatesControl.Instance.gameType != GameStatesControl.GameType.trymode)
            wp = CreateGearControl.Instance.GetWeaponChar();
        hm = CreateGearControl.Instance.GetHelmetChar();
        am = CreateGearControl.Instance.GetBodyChar();
        rg = CreateGearControl.Instance.GetRingChar();
        wi = CreateGearControl.Instance.GetWingChar();
        rtValue = CreateGearControl.Instance.getValueGear(wp, hm, am, rg, wi);
        
        // The upgrade part is n * baseUp + n(n + 1) / 2 * valueUp for n stored upgrades, the sum
        // of steps baseUp + k * valueUp for k = 1..n. Example: n 3, baseUp 5, valueUp 2 gives 15 +
        // 12 = 27.
        OriDamage = (Mathf.Round(basePlayer.baseA * (1 + basePlayer.vA * Mathf.Pow(level, basePlayer.scaleA) - basePlayer.vA)
                + (PlayerPrefs.GetFloat("attacks") * baseGame[0].baseUp + PlayerPrefs.GetFloat("attacks") * (PlayerPrefs.GetFloat("attacks") + 1) * baseGame[0].valueUp / 2f)));

        // The right side reads OriDamage before assignment, so the percent applies to the value
        // without the flat gear bonus. Example: 90 base, flat 10, percent 20 plus VIP 0 gives 90 +
        // 10 + 18 = 118.
        OriDamage += rtValue.Damage + OriDamage * (rtValue.PerDamage + GameStatesControl.Instance.vipCur.boostPower) / 100f;

        shield = (Mathf.Round(basePlayer.baseD * (1 + basePlayer.vD * Mathf.Pow(level, basePlayer.scaleD) - basePlayer.vD)
                   + (PlayerPrefs.GetFloat("shields") * baseGame[1].baseUp + PlayerPrefs.GetFloat("shields") * (PlayerPrefs.GetFloat("shields") + 1) * baseGame[1].valueUp / 2f)));

        shield += rtValue.Amor + shield * (rtValue.PerAmor + GameStatesControl.Instance.vipCur.boostPower) / 100f;

        hp = (Mathf.Round(basePlayer.baseH * (1 + basePlayer.vH * Mathf.Pow(level, basePlayer.scaleH) - basePlayer.vH)
                + (PlayerPrefs.GetFloat("healths") * baseGame[2].baseUp + PlayerPrefs.GetFloat("healths") * (PlayerPrefs.GetFloat("healths") + 1) * baseGame[2].valueUp / 2f
                * (1 + PlayerPrefs.GetFloat("Passiveskill2value") / 100f))));

        hp += rtValue.Heal + hp * (rtValue.PerHealth + GameStatesControl.Instance.vipCur.boostPower) / 100f;

        // The crit damage total is stored as percent over 100, so a total of 50 becomes 0.5.
        CreateDamageSacle = (PlayerPrefs.GetFloat("critdamage") * baseGame[3].baseUp + rtValue.DamageCrit + PlayerPrefs.GetFloat("critdamage") * (PlayerPrefs.GetFloat("critdamage") + 1) 
            * baseGame[3].valueUp / 2f) / 100f;

        // Fixed fractions of maximum HP: with hp 1000 these are 150 and 50.
        DamageTaken = hp * 15 / 100;
        DamageTaken2 = hp * 5 / 100;

        PerScreat = PlayerPrefs.GetFloat("Passiveskill3value") + rtValue.PerCrit;
    }

    /// <summary>
    /// Heals only for positive amounts and only when not already full, clamping to hp. The floating
    /// text shows the requested amount, not the part actually added.
    /// </summary>
    public void Healing(float v)
    {
        if (v > 0)
        {
            if (_hp < hp)
            {
                _hp += v;
                if (_hp > hp)
                    _hp = hp;
                GameManager.Instance.CreateTextBonusHp(v, center.position);
                hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
            }
        }
    }

    /// <summary>
    /// Example: with DamageCombo 2 the cap of 15 limits the combo share of the damage percent to
    /// 30.
    /// </summary>
    public void ChangeCountComboDamage()
    {
        this.currentComboDamage++;
        if (currentComboDamage > 15) { this.currentComboDamage = 15; }
    }

    /// <summary>
    /// Must be started with StartCoroutine to take effect; calling it directly only builds the
    /// enumerator.
    /// </summary>
    protected IEnumerator ChangeBoolAfterSkill()
    {
        ScaleDamageAfterSkill = true;
        yield return new WaitForSeconds(10);
        ScaleDamageAfterSkill = false;
    }

    /// <summary>
    /// The new weapon copies the old one's parent and local transform, so it appears in the same
    /// place. The old one goes back to the pool only if still active in the hierarchy.
    /// </summary>
    public void changeKiem(int index)
    {
        Transform obj = PoolPlayer.Instance.CreateWeapon("weapon" + index);
        obj.parent = wpon.parent;
        obj.localPosition = wpon.localPosition;
        obj.localScale = wpon.localScale;
        obj.localRotation = wpon.localRotation;
        if (wpon.gameObject.activeInHierarchy)
        {
            PoolPlayer.Instance.DesObj(wpon);
        }
        wpon = obj;
    }
    public void changeMu(int index)
    {
        Transform obj = PoolPlayer.Instance.CreateHelmet("helmet" + index);
        obj.parent = helmet.parent;
        obj.localPosition = helmet.localPosition;
        obj.localScale = helmet.localScale;
        obj.localRotation = helmet.localRotation;
        if (helmet.gameObject.activeInHierarchy)
        {
            PoolPlayer.Instance.DesObj(helmet);
        }
        helmet = obj;
    }
    /// <summary>
    /// Unlike the weapon and helmet swaps, the wing is reset to WingPos's origin with unit scale
    /// instead of copying the old wing's transform.
    /// </summary>
    public void ChangeWing(int index)
    {
        Transform obj = PoolPlayer.Instance.ChangeWing("wing" + index);
        obj.parent = WingPos;
        obj.localPosition = Vector3.zero;
        obj.localScale = Vector3.one;
        obj.localRotation = Quaternion.identity;
        if (wing.gameObject.activeInHierarchy)
        {
            PoolPlayer.Instance.DesObj(wing);
        }
        wing = obj;
    }

    /// <summary>
    /// Plays Victory only from idle in the win or menu state; moving to spawm stops it from
    /// restarting on the next call.
    /// </summary>
    public void ChangePush()
    {
        if (playerState == PlayerState.idle)
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win
                || GameStatesControl.Instance.gameState == GameStatesControl.GameState.menu)
            {
                playerState = PlayerState.spawm;
                anim.Play("Victory", 0, 0f);
            }
    }

    /// <summary>
    /// Leaves dash and the boss-3 hit state first through their hooks, then stops motion, zeroes
    /// HP, plays Die, moves the object to the edie layer and marks the game over.
    /// </summary>
    public void DieCall(int index = 1)
    {
        OutDash();
        OutHitBoss3();
        InitUIPlayerControl.Instance.textAnim.init(index);
        rbody.useGravity = true;
        rbody.velocity = Vector3.zero;
        playerState = PlayerState.die;
        _hp = 0f;
        anim.Play("Die", 0, 0f);

        gameObject.layer = LayerMask.NameToLayer("edie");

        GameStatesControl.Instance.gameState = GameStatesControl.GameState.gameover;
    }
    /// <summary>
    /// Ends the death sequence: outside the tutorial it shows the lose screen, in the tutorial it
    /// advances the tutorial instead.
    /// </summary>
    public void OutDie()
    {
        if (GameStatesControl.Instance.gameType != GameStatesControl.GameType.tutorial)
            InitUIPlayerControl.Instance.LoseCall();
        else
            TutorialControl.Instance.Skip19();
    }
    /// <summary>
    /// Returns to idle after the victory pose; the win screen opens only when the game is in the
    /// win state.
    /// </summary>
    public void OutPush()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
        {
            InitUIPlayerControl.Instance.WinCall();
        }
        anim.Play("Idle", 0, 0f);
        playerState = PlayerState.idle;
    }

    /// <summary>
    /// Restores normal game speed and, outside the menu, resets the text animation to index 0.
    /// </summary>
    public void TimeScale1()
    {
        Time.timeScale = 1;
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.menu)
            InitUIPlayerControl.Instance.textAnim.init(0);
    }

    /// <summary>
    /// Clears Instance before releasing, and only an active player is released, so calls on an
    /// inactive one do nothing.
    /// </summary>
    public virtual void Des()
    {

        if (gameObject.activeInHierarchy)
        {
            Instance = null;
            PoolPlayer.Instance.DesObj(transform);
        }
    }

    public virtual void OutInit()
    {
        anim.Play("Idle", 0, 0f);
        playerState = PlayerState.idle;
    }

    protected virtual void DoAwake()
    {
        Instance = this;
    }
    protected virtual void DoStart()
    {
        critalBonus = 0;
    }
    /// <summary>
    /// Drops the shadow straight below the player onto the first hit within 20 units on layer 17;
    /// without a hit it stays at the player's position.
    /// </summary>
    protected virtual void DoUpdate()
    {
        if (shadow != null)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 20f, 1 << 17))
            {
                shadow.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
            else
                shadow.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }
    }
    /// <summary>
    /// In the menu state the shadow is hidden when the player is enabled.
    /// </summary>
    protected virtual void DoEnable()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.menu)
            if (shadow != null)
            {
                shadow.gameObject.SetActive(false);
            }
    }
    protected virtual void DoDisable()
    {

    }

    /// <summary>
    /// The base hit overloads only flash the screen overlay: "mau" when enableEff is 0, "mauidle"
    /// otherwise. Subclasses override them to apply damage.
    /// </summary>
    public virtual void hit(float _hpD, bool isFall, Vector3 posAttack) 
    {
        if (PlayerPrefs.GetInt("enableEff") == 0)
            InitUIPlayerControl.Instance.mauAnimator.Play("mau", 0, 0f);
        else
            InitUIPlayerControl.Instance.mauAnimator.Play("mauidle", 0, 0f);
    }

    public virtual void hit(float _hpD)
    {
        if (PlayerPrefs.GetInt("enableEff") == 0)
            InitUIPlayerControl.Instance.mauAnimator.Play("mau", 0, 0f);
        else
            InitUIPlayerControl.Instance.mauAnimator.Play("mauidle", 0, 0f);
    }

    public virtual void hit(float _hpD, bool isStun)
    {
        if (PlayerPrefs.GetInt("enableEff") == 0)
            InitUIPlayerControl.Instance.mauAnimator.Play("mau", 0, 0f);
        else
            InitUIPlayerControl.Instance.mauAnimator.Play("mauidle", 0, 0f);
    }

    /// <summary>
    /// Input and combat hooks default to doing nothing; subclasses override the ones they handle.
    /// </summary>
    public virtual void OnLeftBt(bool isTrue = false) { }
    public virtual void OutLeftBt(bool isTrue = false) { }

    public virtual void OnRightBt(bool isTrue = false) { }
    public virtual void OutRightBt(bool isTrue = false) { }

    public virtual void OnJumpBt(bool isTrue = false) { }

    public virtual void OnSkill1(bool isTrue = false) { }
    public virtual void OutSkill1(bool isTrue = false) { }

    public virtual void OnSkill2(bool isTrue = false) { }
    public virtual void OutSkill2(bool isTrue = false) { }

    public virtual void OnSkill3(bool isTrue = false) { }
    public virtual void OutSkill3(bool isTrue = false) { }

    public virtual void OnAttackBt(bool isTrue = false) { }
    public virtual void OutAttackBt(bool isTrue = false) { }

    public virtual void DashBt(bool isTrue = false) { }
    public virtual void OutDash() { }
    public virtual void OnHitBoss3(Transform pos) { }
    public virtual void OutHitBoss3() { }

    /// <summary>
    /// Makes a VIP shadow only when none exists or the current one is inactive, and only for a
    /// nonzero VIP id, which also picks the pooled prefab.
    /// </summary>
    public void createshadow()
    {
        if (shadow == null || !shadow.gameObject.activeInHierarchy)
        {
            if (GameStatesControl.Instance.vipCur.idVip != 0)
            {
                shadow = PoolPlayer.Instance.CreatePlayer("Shadow" + GameStatesControl.Instance.vipCur.idVip);
                shadow.name = "Shadow" + GameStatesControl.Instance.vipCur.idVip;
                shadow.position = transform.position;
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        DoCollisionEnter(col);
    }
    void OnCollisionStay(Collision col)
    {
        DoCollisionStay(col);
    }

    void OnTriggerEnter(Collider col)
    {
        DoTriggerEnter(col);
    }

    protected virtual void DoCollisionEnter(Collision col) { }
    protected virtual void DoCollisionStay(Collision col) { }
    /// <summary>
    /// Gold and gear pickups are released by their own Des on touch. The tutorial move trigger is
    /// hidden, both direction inputs are released and the tutorial advances.
    /// </summary>
    protected virtual void DoTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "gold")
        {
            col.gameObject.GetComponent<goldControl>().Des();
        }
        else if (col.gameObject.tag == "do")
        {
            col.gameObject.GetComponent<GearInGameControl>().Des();
        }
        else if (col.gameObject.tag == "moveTur")
        {
            col.gameObject.SetActive(false);
            OutLeftBt();
            OutRightBt();
            TutorialControl.Instance.Skip8();
        }
    }

    /// <summary>
    /// Detects two gear pieces of one set with the third from another set. It returns that set and
    /// the slot number of the missing piece (0 weapon, 1 helmet, 2 armor), or null when the
    /// CreateGearControl check for that set and slot returns true.
    /// </summary>
    public int[] CheckDo()
    {
        // 100 marks an empty slot; the set number of an image index is the index divided by 4, so
        // images 8 to 11 form set 2.
        int weaponImage = 100, helmetImage = 100, armorImage = 100;
        if (wp != null)
            weaponImage = wp.indexImage;
        if (hm != null)
            helmetImage = hm.indexImage;
        if (am != null)
            armorImage = am.indexImage;
        if (weaponImage != 100 && weaponImage / 4 == helmetImage / 4 && weaponImage / 4 != armorImage / 4)
        {
            if (CreateGearControl.Instance.CheckArmor(weaponImage / 4))
            {
                return null;
            }
            return new int[] { weaponImage / 4, 2 };
        }
        else if (weaponImage != 100 && weaponImage / 4 == armorImage / 4 && weaponImage / 4 != helmetImage / 4)
        {
            if (CreateGearControl.Instance.CheckHelmet(weaponImage / 4))
            {
                return null;
            }
            return new int[] { weaponImage / 4, 1 };
        }
        else if (helmetImage != 100 && helmetImage / 4 == armorImage / 4 && helmetImage / 4 != weaponImage / 4)
        {
            if (CreateGearControl.Instance.CheckWeapon(helmetImage / 4))
            {
                return null;
            }
            // The set index comes from armorImage here, but helmetImage / 4 equals armorImage / 4 in
            // this branch, so it is the same set.
            return new int[] { armorImage / 4, 0 };
        }
        return null;
    }
}
