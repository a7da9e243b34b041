/*
 * Drives one player character: each frame it takes movement and action input from the keyboard or,
 * in auto-play, from a routine that picks the nearest enemy, then hands move.x to MoveMent for
 * running, dashing, fall detection and screen clamping. Actions form a state machine on the
 * inherited playerState. Methods named On... enter a state and usually start an animation, while
 * methods such as OutAttack, OutSkill, OutDash, OutHit and the CheckOutAttack ones leave it and
 * choose idle, run or fall from isGroud and move.x. The flags acceptAttack, canAttackJump,
 * CanOutSkill and AttackJump2 and the combo counter countAttack are shared by these paths and
 * decide which input is accepted next. Enemy triggers reach three hit overloads that reduce damage
 * by shield, update the HP bar and switch to hit, stun or death, and slashes, afterimage clones
 * and the shadow companion come from object pools.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class Player1Control : PlayerControl
{

    /// <summary>
    /// speed multiplies move.x into the horizontal velocity in MoveMent, and highJump is the upward
    /// velocity set by OnJump. While in the dash state the horizontal velocity is speedDash times
    /// scaleSpeedD; OnDash sets scaleSpeedD to 1 and ChangeSpeedDash sets it to 0, so the dash
    /// moves at full speed from OnDash until ChangeSpeedDash.
    /// </summary>
    public float speed, highJump, speedDash, scaleSpeedD;
    /// <summary>
    /// TimeShadowRate is the gap in seconds between afterimage clones; TimeShadow holds the
    /// Time.time after which the next clone may spawn.
    /// </summary>
    public float TimeShadowRate;
    private float TimeShadow;

	/// <summary>
	/// isGroud is set by any collision while airborne and cleared by OnJump, by falling off a ledge
	/// and by OutHitBoss3. acceptAttack is cleared when an attack or skill starts and set again
	/// when it ends or is interrupted; every attack and skill button checks it.
	/// </summary>
	private bool isGroud, acceptAttack;
    /// <summary>
    /// Combo step: ground attacks wrap after 4, air attacks after 2 and dash attacks after 1.
    /// ResetCountAttack stores 5, which is above every wrap limit, so the next press after a reset
    /// always plays step 1.
    /// </summary>
    private int countAttack;
    /// <summary>
    /// Only x is used, holding -1, 0 or 1; MoveMent reads it and so does every method that picks
    /// idle versus run or the facing direction.
    /// </summary>
    Vector3 move;
    /// <summary>
    /// Last value passed to ChangeTimeScaleSkill1; DoStart sets it to 1.
    /// </summary>
    private float CurrentTimeScale;
    private Ray ray;
    private List<GameObject> ListE;
    /// <summary>
    /// True while the attack button is held, from OnAttackBt until OutAttackBt; the CheckOutAttack
    /// methods use it to start the next combo step at once.
    /// </summary>
    private bool isAttack;
    /// <summary>
    /// canAttackJump allows air attacks; OutAttackJump clears it when an air attack ends in the
    /// air, and landing, OnHit and the two shorter hit overloads set it again. AttackJump2 stops
    /// MoveMent from overwriting horizontal velocity during the second jump attack. CanOutSkill
    /// lets Jump and OnDashBt cancel a running skill; ChangeCanOutSkill sets it.
    /// </summary>
    private bool canAttackJump, AttackJump2, CanOutSkill;
    /// <summary>
    /// Last slash effect from CreateSlashAttck; Jump and OnDash return it to PoolPlayer if it is
    /// still active.
    /// </summary>
    private Transform slahObj;

    /// <summary>
    /// Clip name handed to afterimage clones. OnJump, OnJumpDown, OnJumpFall and OnDash update it,
    /// while attack and skill entry leave it as it is, so a clone spawned during a skill gets the
    /// last jump, fall or dash name.
    /// </summary>
    private string currentAnimation = "Dash";

    /// <summary>
    /// Same effect as ChangeCurrentAnimation.
    /// </summary>
    void ChangeCurr(string name)
    {
        currentAnimation = name;
    }

    protected override void DoAwake()
    {
        base.DoAwake();
    }

    public override void Des()
    {
        base.Des();

        // The shadow is returned to the pool along with the player; the next Init makes a new
        // one.
        if (shadow != null)
        {
            PoolPlayer.Instance.DesObj(shadow);
            shadow = null;
        }
    }

    /// <summary>
    /// countAttack starts at 0, so the first ground attack plays Attack1; TimeShadow is set to now
    /// so a clone may spawn on the first eligible frame.
    /// </summary>
    protected override void DoStart()
    {
        base.DoStart();
        acceptAttack = true;
        TimeShadow = Time.time;
        countAttack = 0;
        CurrentTimeScale = 1;
        ListE = new List<GameObject>();
        CanOutSkill = false;
    }

    public override void Init(int indexW, int indexH, int indexWing, Vector3 Pos, bool isLock = false)
    {
        base.Init(indexW, indexH, indexWing, Pos, isLock);
        // The shadow companion is created when none is held, only for a non-zero VIP level. The
        // pooled name includes that level.
        if (shadow == null && GameStatesControl.Instance.vipCur.idVip != 0)
        {
            shadow = PoolPlayer.Instance.CreatePlayer("Shadow" + GameStatesControl.Instance.vipCur.idVip);
            shadow.name = "Shadow" + GameStatesControl.Instance.vipCur.idVip;
            // The shadow is placed at the player's position only when it is created.
            shadow.position = transform.position;
        }
    }

    /// <summary>
    /// Order per frame: choose move.x (auto-play or keyboard), spawn afterimage clones during fast
    /// states, then MoveMent. MoveMent runs last so it acts on the move.x chosen this frame.
    /// </summary>
    protected override void DoUpdate()
    {
        base.DoUpdate();

        #region Auto Play

        // Auto-play needs a WaveManager; with AutoPlay set but no WaveManager, the keyboard branch
        // below runs instead.
        if (AutoPlay && WaveManager.Instance != null)
        {
            // With no enemies alive and countMission at 0: once WaveManager.isCreate is set the
            // player is brought to idle, otherwise it runs right and dashes.
            if (WaveManager.Instance.ListEBase.Count <= 0)
            {
                if (WaveManager.Instance.countMission == 0)
                {
                    if (WaveManager.Instance.isCreate)
                    {
                        // Idle is forced only from other states, so a dash in progress is allowed
                        // to finish and a death plays out.
                        if (playerState != PlayerState.idle && playerState != PlayerState.dash && playerState != PlayerState.die)
                        {
                            anim.Play("Idle", 0, 0);
                            OnIdle();
                            isLeft = false;
                            isRight = false;
                        }
                    }
                    else
                    {
                        // Running right starts only while GameManager.go is active; once the state
                        // is run, DashBt(true) is tried every frame and succeeds whenever the dash
                        // cooldown has passed.
                        if (playerState != PlayerState.run && !isRight && GameManager.Instance.go.activeInHierarchy)
                        {
                            isLeft = false;
                            isRight = true;
                        }
                        if (playerState == PlayerState.run && GameManager.Instance.go.activeInHierarchy)
                        {
                            DashBt(true);
                        }
                    }
                }
            }
            else
            {
                // A missing or dead target is replaced here; the new target is acted on from the
                // next frame.
                if (ETarget == null || ETarget.enemyState == EnemyBase.EnemyState.die)
                {
                    ETarget = GetETarget();
                }
                else
                {
                    // Code 1 walks right, 2 walks left, 3 walks toward the target and 100 attacks.
                    // Codes 0 (hit, stun or no target) and 4 (attack not yet accepted) match no
                    // case, so the left and right flags keep their previous values.
                    switch (CheckAttackEnemy(ETarget.transform))
                    {
                        case 1:
                            OnRightBt(true);
                            OutLeftBt(true);
                            break;
                        case 2:
                            OutRightBt(true);
                            OnLeftBt(true);
                            break;
                        case 3:
                            // Example: player at x = 2, target at x = 10, range 3: the gap of 8
                            // gives code 3 and the player walks right.
                            if (transform.position.x < ETarget.transform.position.x)
                            {
                                OnRightBt(true);
                                OutLeftBt(true);
                            }
                            else
                            {
                                OutRightBt(true);
                                OnLeftBt(true);
                            }
                            break;
                        case 100:
                            AttackAuto();
                            break;
                    }
                }
            }

            // Turns the flags set through the button methods into move.x; left wins if both flags
            // are set.
            if (isLeft)
            {
                move.x = -1;
            }
            else if (isRight)
            {
                move.x = 1;
            }
            else
            {
                move.x = 0;
            }
        }
        else

        #endregion

        {
            // Keyboard is read only in playing or tutorial state; arrow keys take priority over
            // the isLeft and isRight flags set by the button methods.
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    move.x = -1;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    move.x = 1;
                }
                else
                    if (isLeft)
                {
                    move.x = -1;
                }
                else if (isRight)
                {
                    move.x = 1;
                }
                else
                {
                    move.x = 0;
                }

                // Up calls Jump directly, so OnJumpBt and its base call are not involved for the
                // keyboard.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    Jump();
                }

                if (Input.GetKeyDown(KeyCode.Z))
                {
                    OnDashBt();
                }
                if (Input.GetKeyDown(KeyCode.X))
                {
                    OnSkillBt1();
                }
                if (Input.GetKeyDown(KeyCode.C))
                {
                    OnSkillBt2();
                }
                if (Input.GetKeyDown(KeyCode.V))
                {
                    OnSkillBt3();
                }

                // Space down and up drive isAttack through OnAttackBt and OutAttackBt, so holding
                // Space lets the CheckOutAttack methods chain combo steps.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    OnAttackBt();
                }

                if (Input.GetKeyUp(KeyCode.Space))
                {
                    OutAttackBt();
                }
            }
        }

        // Afterimages appear only during dash, jump, fall and skill, and only in playing state,
        // not in tutorial.
        if (playerState == PlayerState.dash ||
            playerState == PlayerState.jump ||
            playerState == PlayerState.jump_down ||
            playerState == PlayerState.skill
            )
        {
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing)
                if (TimeShadow < Time.time)
                {
                    // Example: TimeShadowRate 0.05 allows at most one clone every 0.05 s of game
                    // time, and never more than one per frame.
                    TimeShadow = Time.time + TimeShadowRate;
                    // The clone prefab name carries the saved indexbody value; the clone sits 0.5
                    // along z from the player and its Init receives currentAnimation and the
                    // normalized time of animator layer 0.
                    Transform tr = PoolPlayer.Instance.CreatePlayer("Player_Clone" + PlayerPrefs.GetInt("indexbody"));
                    tr.position = transform.position + new Vector3(0, 0, 0.5f);
                    tr.rotation = transform.rotation;
                    tr.GetComponentInChildren<ClonePlayerControl>().Init(currentAnimation, anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
                }
        }

        MoveMent(move);

    }

    /// <summary>
    /// Linear scan for the smallest horizontal distance; y is ignored, ties keep the earlier list
    /// entry and an empty list gives null. Example: player at x = 0, enemies at x = 5, -3 and 4:
    /// distances 5, 3 and 4, so the enemy at -3 is picked.
    /// </summary>
    public EnemyBase GetETarget()
    {
        if (WaveManager.Instance.ListEBase.Count > 0)
        {
            EnemyBase nearest = null;
            for (int i = 0; i < WaveManager.Instance.ListEBase.Count; i++)
            {
                if (nearest == null)
                {
                    nearest = WaveManager.Instance.ListEBase[i];
                }
                else
                {
                    if (Mathf.Abs(WaveManager.Instance.ListEBase[i].transform.position.x - transform.position.x) < Mathf.Abs(nearest.transform.position.x - transform.position.x))
                    {
                        nearest = WaveManager.Instance.ListEBase[i];
                    }
                }
            }

            return nearest;
        }
        return null;
    }

    /// <summary>
    /// Range is 30 when skill 1 or skill 3 is unlocked and off cooldown, 3.5 when only skill 2 is,
    /// otherwise 3. The order matches AttackAuto's ground priority, so the range fits the move it
    /// will pick.
    /// </summary>
    public float GetDistanceAttack(Transform trsE)
    {
        if (((unlockSk1 && TimeSkill1 < Time.time) || (unlockSk3 && TimeSkill3 < Time.time)))
        {
            return 30;
        }
        if (unlockSk2 && TimeSkill2 < Time.time)
        {
            return 3.5f;
        }
        return 3f;
    }

    /// <summary>
    /// Checks run in order: disabled states, then facing, then range, then acceptAttack. Facing
    /// comes before range, so an enemy behind the player first makes it turn even when far away.
    /// When player and enemy share the same x, both facing checks are skipped.
    /// </summary>
    public int CheckAttackEnemy(Transform trsE)
    {
        if (playerState == PlayerState.hit || playerState == PlayerState.stun || trsE == null)
        {
            return 0;
        }

        if (transform.position.x < trsE.position.x)
        {
            // Enemy to the right while the player is not at y rotation 0, which MoveMent uses for
            // facing right.
            if (transform.eulerAngles.y != 0)
            {
                return 1;
            }
        }

        // Enemy to the left while the player faces right.
        if (transform.position.x > trsE.position.x)
        {
            if (Mathf.Approximately(transform.eulerAngles.y, 0))
            {
                return 2;
            }
        }

        // Also stores the range in the inherited DistanceAttack field as a side effect.
        DistanceAttack = GetDistanceAttack(trsE);

        if (Mathf.Abs(transform.position.x - trsE.position.x) > DistanceAttack)
        {
            return 3;
        }

        if (!acceptAttack)
        {
            return 4;
        }

        return 100;
    }

    /// <summary>
    /// Both directions are released first so MoveMent stops horizontal input. On the ground the
    /// order is skill 1, skill 3, skill 2, then a normal attack or a jump; in the air only skill 2
    /// or an air attack.
    /// </summary>
    void AttackAuto()
    {
        OutLeftBt(true);
        OutRightBt(true);
        if (isGroud)
        {
            if (unlockSk1 && TimeSkill1 < Time.time)
            {
                OnSkill1(true);
            }
            else if (unlockSk3 && TimeSkill3 < Time.time)
            {
                OnSkill3(true);
            }
            else if (unlockSk2 && TimeSkill2 < Time.time)
            {
                OnSkill2(true);
            }
            else
            {
                // A target below y = 0 is hit with a ground attack; otherwise the player jumps and
                // the airborne branch attacks on later frames.
                if (ETarget.transform.position.y < 0)
                {
                    OnAttackBt(true);
                }
                else
                {
                    OnJumpBt(true);
                }

            }
        }
        else
        {
            if (unlockSk2 && TimeSkill2 < Time.time)
            {
                OnSkill2(true);
            }
            else
            {
                // Air attacks wait for vertical velocity between -10 and 8; e.g. after a jump at
                // 15 the attack fires once gravity has slowed the rise to 8, and not after the
                // fall passes -10.
                if (ETarget.transform.position.y >= 0 && rbody.velocity.y <= 8f)
                {
                    if (rbody.velocity.y >= -10f)
                        OnAttackBt(true);
                }
            }
        }
    }

    public void CallShake()
    {
        // Shake receives 0.3 only when a CameraControl instance exists.
        if (CameraControl.Instance != null)
            CameraControl.Instance.Shake(0.3f);
    }

    /// <summary>
    /// Maps a base slash name to a pooled variant by the equipped weapon's indexImage and spawns it
    /// on the player. Nothing spawns outside playing state, so tutorial state spawns no slash. A
    /// name not in the switch is spawned unchanged.
    /// </summary>
    public void CreateSlashAttck(string name)
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing)
        {
            if (wp != null)
            {
                switch (name)
                {
                    case "Slash1":
                        // Same mapping in every case below: indexImage under 4 or exactly 12 gives
                        // -1, 4 to 7 gives -2, 8 to 11 gives -3, 13 gives -4, and 14 or above
                        // gives -5. Example: indexImage 6 with "Slash2" spawns "Slash2-2".
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "Slash1-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "Slash1-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "Slash1-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "Slash1-4";
                        }
                        else
                        {
                            name = "Slash1-5";
                        }
                        break;
                    case "Slash2":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "Slash2-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "Slash2-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "Slash2-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "Slash2-4";
                        }
                        else
                        {
                            name = "Slash2-5";
                        }
                        break;
                    case "Slash3":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "Slash3-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "Slash3-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "Slash3-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "Slash3-4";
                        }
                        else
                        {
                            name = "Slash3-5";
                        }
                        break;
                    case "Slash4":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "Slash4-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "Slash4-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "Slash4-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "Slash4-4";
                        }
                        else
                        {
                            name = "Slash4-5";
                        }
                        break;
                    case "SlashDash":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "SlashDash-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "SlashDash-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "SlashDash-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "SlashDash-4";
                        }
                        else
                        {
                            name = "SlashDash-5";
                        }
                        break;
                    case "SlashJump2":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "SlashJump2-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "SlashJump2-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "SlashJump2-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "SlashJump2-4";
                        }
                        else
                        {
                            name = "SlashJump2-5";
                        }
                        break;
                    case "SlashJumpAttack1":
                        if (wp.indexImage < 4 || wp.indexImage == 12)
                        {
                            name = "SlashJumpAttack1-1";
                        }
                        else if (wp.indexImage < 8)
                        {
                            name = "SlashJumpAttack1-2";
                        }
                        else if (wp.indexImage < 12)
                        {
                            name = "SlashJumpAttack1-3";
                        }
                        else if (wp.indexImage == 13)
                        {
                            name = "SlashJumpAttack1-4";
                        }
                        else
                        {
                            name = "SlashJumpAttack1-5";
                        }
                        break;
                }
            }
            else
            if (GameStatesControl.Instance.gameType == GameStatesControl.GameType.tutorial)
            {
                switch (name)
                {
                    case "Slash1":
                        name = "Slash1-2";
                        break;
                    case "Slash2":
                        name = "Slash2-2";
                        break;
                    case "Slash3":
                        name = "Slash3-2";
                        break;
                    case "Slash4":
                        name = "Slash4-2";
                        break;
                    case "SlashDash":
                        name = "SlashDash-2";
                        break;
                    case "SlashJump2":
                        name = "SlashJump2-2";
                        break;
                    case "SlashJumpAttack1":
                        name = "SlashJumpAttack1-2";
                        break;
                }
            }
            else
            {
                switch (name)
                {
                    case "Slash1":
                        name = "Slash1-1";
                        break;
                    case "Slash2":
                        name = "Slash2-1";
                        break;
                    case "Slash3":
                        name = "Slash3-1";
                        break;
                    case "Slash4":
                        name = "Slash4-1";
                        break;
                    case "SlashDash":
                        name = "SlashDash-1";
                        break;
                    case "SlashJump2":
                        name = "SlashJump2-1";
                        break;
                    case "SlashJumpAttack1":
                        name = "SlashJumpAttack1-1";
                        break;
                }
            }

            // The slash is parented to the player so it follows it, is offset -1 along z, and is
            // kept in slahObj so a later jump or dash can return it.
            Transform tr = PoolPlayer.Instance.CreatePlayer(name);
            tr.position = transform.position + new Vector3(0, 0, -1f);
            tr.rotation = transform.rotation;
            tr.parent = transform;
            slahObj = tr;
        }
    }

    /// <summary>
    /// Effect attached to the right hand, copying its position and rotation.
    /// </summary>
    public void CreateSlashSkill1(string name)
    {
        Transform tr = PoolPlayer.Instance.CreatePlayer(name);
        tr.position = HandR.position;
        tr.rotation = HandR.rotation;
        tr.parent = HandR;
    }

    public void CreateSlashSkillSword1(string name)
    {
        // Effect attached to the player, offset 1 along z.
        Transform tr = PoolPlayer.Instance.CreatePlayer(name);
        tr.position = transform.position + new Vector3(0, 0, 1f);
        tr.rotation = transform.rotation;
        tr.parent = transform;
    }

    public void CreateEffHandSkill3(string name)
    {
        // Effect attached to the right hand, like CreateSlashSkill1.
        Transform tr = PoolPlayer.Instance.CreatePlayer(name);
        tr.position = HandR.position;
        tr.rotation = HandR.rotation;
        tr.parent = HandR;
    }

    public void CreateSlashSkill3(string name)
    {
        // Unlike the other spawners this uses the PathologicalGames "effect" pool and attaches to
        // the sword.
        Transform tr = PathologicalGames.PoolManager.Pools["effect"].Spawn(name);
        tr.position = Sword.position;
        tr.rotation = Sword.rotation;
        tr.parent = Sword;
    }

    /// <summary>
    /// Only starts the jump animation and the jump state; the upward velocity comes from OnJump,
    /// and isGroud is cleared there too. Requires being grounded and in idle, run, dash or attack,
    /// or in skill once CanOutSkill is set.
    /// </summary>
    void Jump()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
        {
            if (isGroud)
            {
                if (
                    playerState == PlayerState.idle ||
                    playerState == PlayerState.run ||
                    playerState == PlayerState.dash ||
                    playerState == PlayerState.dash ||

                    (playerState == PlayerState.attack) ||
                    ((playerState == PlayerState.skill) && CanOutSkill)
                    )
                {
                    // Gravity may be off here after a dash, since OnDash turns it off.
                    if (!rbody.useGravity)
                    {
                        rbody.useGravity = true;
                    }
                    CanOutSkill = false;
                    acceptAttack = true;
                    // An active slash from a cancelled attack goes back to the pool.
                    if (slahObj != null && slahObj.gameObject.activeInHierarchy)
                    {
                        PoolPlayer.Instance.DesObj(slahObj);
                    }
                    AudioControl.Instance.OnJump();
                    ResetCountAttack();
                    anim.Play("Idle_Jump", 0, 0);
                    playerState = PlayerState.jump;
                }
            }
        }
    }

    /// <summary>
    /// Applies input and physics for the frame. In playing or tutorial it switches idle and run,
    /// sets facing and velocity, and may trigger auto-dash. In any game state it drives dash
    /// velocity, detects falling and clamps the position to the view.
    /// </summary>
    void MoveMent(Vector3 _move)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            // Idle and run switch on input alone; other states are not changed here.
            if (_move.x == 0 && playerState == PlayerState.run)
            {
                anim.Play("Idle", 0, 0);
                OnIdle();
            }
            else if (_move.x != 0 && playerState == PlayerState.idle)
            {
                anim.Play("Run", 0, 0);
                OnRun();
            }

            // && binds tighter than ||, so the last term is (!isGroud && attack): ground attacks
            // keep their own velocity while air attacks still get steering.
            if (playerState == PlayerState.run ||
                playerState == PlayerState.idle || playerState == PlayerState.jump || playerState == PlayerState.jump_down || !isGroud
                && playerState == PlayerState.attack)
            {
                if (_move.x < 0)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                }
                else if (_move.x > 0)
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }

                if (!AttackJump2)
                {
                    // Horizontal velocity is replaced each frame, so momentum does not carry over;
                    // vertical velocity is kept.
                    rbody.velocity = new Vector3(_move.x * speed, rbody.velocity.y, 0f);

                    if (AutoPlay && ETarget != null && ETarget.enemyState != EnemyBase.EnemyState.die)
                    {
                        // Example: target 12 away with a range of 3 and the dash cooldown over:
                        // DashBt(true) fires. The check runs every frame until the cooldown blocks
                        // it.
                        if (Mathf.Abs(transform.position.x - ETarget.transform.position.x) > GetDistanceAttack(ETarget.transform) && TimeDash < Time.time)
                        {
                            DashBt(true);
                        }
                    }
                }
            }

        }

        if (playerState == PlayerState.dash)
        {

            // Vertical velocity is forced to 0 so a dash holds height. Example: facing left gives
            // transform.right.x = -1; with speedDash 20 and scaleSpeedD 1 the velocity is (-20, 0,
            // 0).
            rbody.velocity = new Vector3(transform.right.x * speedDash * scaleSpeedD, 0f, 0f);

        }
        else
        if (rbody.velocity.y <= -0.1f)
        {
            if (playerState == PlayerState.run ||
                playerState == PlayerState.idle || playerState == PlayerState.jump)
            {
                anim.Play("Jump_Fall", 0, 0);
                isGroud = false;
                OnJumpDown();
            }
        }


        #region OutViewport

        // Clamps x and y to bounds set around the camera position by GameManager's ScreenWidth and
        // ScreenHeight with margins of 0.3, or 0.2 at one y bound; z is kept.
        if (GameManager.Instance != null)
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x + GameManager.Instance.ScreenWidth + 0.3f, Camera.main.transform.position.x - GameManager.Instance.ScreenWidth - 0.3f),
                                        Mathf.Clamp(transform.position.y, Camera.main.transform.position.y + GameManager.Instance.ScreenHeight + 0.3f, Camera.main.transform.position.y - GameManager.Instance.ScreenHeight - 0.2f), transform.position.z);

        #endregion
    }

    /// <summary>
    /// Melee hit with optional knockback. Ignored outside playing state, including tutorial. Base
    /// hit runs first, then damage is reduced by shield and HP is lowered.
    /// </summary>
    public override void hit(float _hpD, bool isFall, Vector3 posAttack)
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        base.hit(_hpD, isFall, posAttack);

        // Damage becomes d² / (d + shield). Example: 100 damage with shield 25 gives 10000 / 125 =
        // 80; 1 damage with shield 10 gives 0.09, which the int cast turns into 0.
        _hpD = (_hpD * _hpD) / (_hpD + shield);

        AudioControl.Instance.OnPlayerHit();
        // A result under 1 (after the int cast below) is raised to 1, so a hit that reaches this
        // point always costs at least one point of HP.
        if ((int)_hpD <= 0)
        {
            _hpD = 1;
        }
        // Both DamageTaken counters are lowered by the same amount.
        _hp -= (int)_hpD;
        DamageTaken -= (int)_hpD;
        DamageTaken2 -= (int)_hpD;
        // The HP bar gets the ratio of current to maximum HP plus both values as ints.
        hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
        if (_hp > 0)
        {
            // Knockback happens only for falling hits outside a skill; otherwise HP still drops
            // but there is no effect, damage text or state change.
            if (isFall && playerState != PlayerState.skill)
            {
                PoolManager.Pools["effect"].Spawn("HitPlayer").position = rootPos.position + new Vector3(0f, 0f, -3f);
                GameManager.Instance.CreateTextHp(rootPos, (int)_hpD, false, true);
                // CancelInvoke stops every pending Invoke on this component before the hit state
                // starts.
                CancelInvoke();
                anim.Play("BeHit", 0, 0);
                rbody.useGravity = true;
                // Pushed away from the attacker at speed 12, keeping a downward y velocity but
                // removing an upward one. Mathf.Sign(0) is 1, so an attacker at the same x pushes
                // the player right.
                rbody.velocity = new Vector3(Mathf.Sign(transform.position.x - posAttack.x) * 12, rbody.velocity.y <= 0 ? rbody.velocity.y : 0f, 0f);
                OnHit();
            }
        }
        else
        {
            // At 0 HP or below the player dies, whether or not the hit would have caused
            // knockback.
            DieCall(1);
        }
    }

    /// <summary>
    /// Plain hit: HP, effect and damage text always apply, and playerState is not changed unless HP
    /// reaches 0. Air attacks are re-enabled.
    /// </summary>
    public override void hit(float _hpD)
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        base.hit(_hpD);

        _hpD = (_hpD * _hpD) / (_hpD + shield);

        if ((int)_hpD <= 0)
        {
            _hpD = 1;
        }
        AudioControl.Instance.OnPlayerHit();
        canAttackJump = true;
        _hp -= (int)_hpD;
        DamageTaken -= (int)_hpD;
        DamageTaken2 -= (int)_hpD;
        hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
        PoolManager.Pools["effect"].Spawn("HitPlayer").position = rootPos.position + new Vector3(0f, 0f, -3f);
        GameManager.Instance.CreateTextHp(rootPos, (int)_hpD, false, true);
        if (_hp <= 0)
        {
            DieCall(1);
        }
    }

    /// <summary>
    /// Stunning hit: the player stops horizontally and enters stun, except while dashing or using a
    /// skill.
    /// </summary>
    public override void hit(float _hpD, bool isStun)
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        base.hit(_hpD, isStun);

        _hpD = (_hpD * _hpD) / (_hpD + shield);

        if ((int)_hpD <= 0)
        {
            _hpD = 1;
        }
        AudioControl.Instance.OnPlayerHit();
        _hp -= (int)_hpD;
        DamageTaken2 -= (int)_hpD;
        DamageTaken -= (int)_hpD;
        canAttackJump = true;
        hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
        if (_hp > 0)
        {
            // Dash and skill ignore the stun, and then no effect or damage text is shown either.
            if (playerState != PlayerState.dash && playerState != PlayerState.skill)
            {
                PoolManager.Pools["effect"].Spawn("HitPlayer").position = rootPos.position + new Vector3(0f, 0f, -3f);
                GameManager.Instance.CreateTextHp(rootPos, (int)_hpD, false, true);

                CancelInvoke();
                rbody.useGravity = true;
                playerState = PlayerState.stun;
                anim.Play("Stun", 0, 0);
                rbody.velocity = new Vector3(0f, rbody.velocity.y <= 0 ? rbody.velocity.y : 0f, 0f);
                OnHit();
            }
        }
        else
        {
            DieCall(1);
        }
    }

    #region Button Control

    /// <summary>
    /// Every button method uses this guard: only in playing or tutorial, and during auto-play only
    /// calls with isTrue set, which come from the auto-play code, get through.
    /// </summary>
    public override void OnLeftBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnLeftBt(isTrue);
            isLeft = true;
        }
    }

    public override void OutLeftBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OutLeftBt(isTrue);
            isLeft = false;
        }
    }

    public override void OnRightBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnRightBt(isTrue);
            isRight = true;
        }
    }

    public override void OutRightBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OutRightBt(isTrue);
            isRight = false;
        }
    }

    /// <summary>
    /// Runs the base handler and then Jump, so all Jump conditions still apply.
    /// </summary>
    public override void OnJumpBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnJumpBt(isTrue);

            Jump();
        }
    }

    /// <summary>
    /// Starts a dash if the cooldown in TimeDash has passed and the state allows it; the inner
    /// state check repeats the outer one. Cooldown, layer and gravity are set later by OnDash.
    /// </summary>
    public void OnDashBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
            {
                if (TimeDash < Time.time)
                {
                    if (
                        playerState == PlayerState.idle ||
                        playerState == PlayerState.run ||
                        playerState == PlayerState.jump ||
                        playerState == PlayerState.jump_down ||

                        (playerState == PlayerState.attack) ||
                        ((playerState == PlayerState.skill) && CanOutSkill)
                        )
                    {
                        // The player faces the input direction first, because dash velocity
                        // follows transform.right.x; with no input the dash keeps the current
                        // facing.
                        if (move.x < 0)
                        {
                            transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                        else if (move.x > 0)
                        {
                            transform.eulerAngles = new Vector3(0, 0, 0);
                        }

                        playerState = PlayerState.dash;
                        // The combo is reset so an attack after the dash starts a fresh count.
                        ResetCountAttack();
                        CanOutSkill = false;
                        anim.Play("Dash", 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base handler first, then the same path as the dash button.
    /// </summary>
    public override void DashBt(bool isTrue = false)
    {
        base.DashBt(isTrue);
        OnDashBt(isTrue);
    }

    /// <summary>
    /// The unlock check here and again in OnSkillBt1 means a locked skill does nothing beyond the
    /// base call; OnSkill2 and OnSkill3 work the same way.
    /// </summary>
    public override void OnSkill1(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnSkill1(isTrue);
            if (unlockSk1)
                OnSkillBt1();
        }
    }

    public override void OnSkill2(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnSkill2(isTrue);
            if (unlockSk2)
                OnSkillBt2();
        }
    }

    public override void OnSkill3(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnSkill3(isTrue);
            if (unlockSk3)
                OnSkillBt3();
        }
    }

    /// <summary>
    /// Allows jump or dash to cancel the current skill and restarts the "ChangeBoolAfterSkill"
    /// coroutine by name, stopping any running copy first.
    /// </summary>
    public void ChangeCanOutSkill()
    {
        CanOutSkill = true;
        StopCoroutine("ChangeBoolAfterSkill");
        StartCoroutine("ChangeBoolAfterSkill");
    }

    /// <summary>
    /// Picks the next attack from state and isGroud. Nothing happens while acceptAttack is false,
    /// but isAttack is still set so the CheckOutAttack methods can chain the press once the current
    /// attack ends.
    /// </summary>
    public override void OnAttackBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing ||
            GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OnAttackBt(isTrue);
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
            {
                base.OnAttackBt(false);
                isAttack = true;
                if (acceptAttack)
                {
                    if (isGroud)
                    {
                        if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.attack)
                        {
                            // Example: after ResetCountAttack the count is 5, the press makes it
                            // 6, which wraps to 1 and plays Attack1; later presses play Attack2,
                            // Attack3, Attack4, then Attack1 again.
                            countAttack++;
                            if (countAttack > 4)
                            {
                                countAttack = 1;
                            }
                            anim.Play("Attack" + countAttack, 0, 0);
                            OnAttack();
                        }
                        else if (playerState == PlayerState.dash)
                        {
                            // Dash attacks have one step, so the count is always 1 here.
                            countAttack++;
                            if (countAttack > 1)
                            {
                                countAttack = 1;
                            }
                            anim.Play("DashAttack", 0, 0);
                            OnAttackDash();
                        }
                    }
                    else
                    {
                        if (playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.attack)
                        {
                            // After an air attack has ended in the air, further air attacks wait
                            // until landing or a hit sets canAttackJump.
                            if (!canAttackJump)
                            {
                                return;
                            }
                            countAttack++;
                            if (countAttack > 2)
                            {
                                countAttack = 1;
                            }
                            // Air attacks alternate JumpAttack1 and JumpAttack2.
                            anim.Play("JumpAttack" + countAttack, 0, 0);
                            OnAttackJump();
                        }
                    }
                }
            }
        }
    }

    public override void OutAttackBt(bool isTrue = false)
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && (!AutoPlay || isTrue))
        {
            base.OutAttackBt(isTrue);
            isAttack = false;
        }
    }

    /// <summary>
    /// Skill 1 needs playing or tutorial state, an expired cooldown, the unlock, ground contact and
    /// acceptAttack, and only starts from idle, run or dash.
    /// </summary>
    public void OnSkillBt1()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && Time.time > TimeSkill1 && unlockSk1 && isGroud && acceptAttack)
        {
            if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash
                )
            {
                if (playerState == PlayerState.dash)
                {
                    // OnSkill does not accept the dash state, so OutDash first moves the player to
                    // idle, run or fall.
                    OutDash();
                }
                anim.Play("Skill1", 0, 0);
                OnSkill();

                if (InitUIPlayerControl.Instance != null)
                {
                    // Cooldown is shortened by the CoolDown percentage: base 10 s with CoolDown 20
                    // gives 10 × 80 / 100 = 8 s. TimeSkill1 is only set when the UI instance
                    // exists.
                    TimeSkill1 = Time.time + countDownSkill1 * (100f - rtValue.CoolDown) / 100f;
                    InitUIPlayerControl.Instance.GraySkill[0].CallActive(countDownSkill1 * (100f - rtValue.CoolDown) / 100f);
                }
            }
        }
    }

    /// <summary>
    /// Unlike skills 1 and 3, skill 2 also starts in the air.
    /// </summary>
    public void OnSkillBt2()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && Time.time > TimeSkill2 && unlockSk2 && acceptAttack)
        {
            if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash
                || playerState == PlayerState.jump || playerState == PlayerState.jump_down
                )
            {
                if (playerState == PlayerState.dash)
                {
                    OutDash();
                }
                else
                if (playerState == PlayerState.jump || playerState == PlayerState.jump_down)
                {
                    // In the air all motion is stopped and the state set to idle before OnSkill
                    // takes over.
                    rbody.velocity = Vector3.zero;
                    playerState = PlayerState.idle;
                }
                anim.Play("Skill2", 0, 0);
                OnSkill();

                if (InitUIPlayerControl.Instance != null)
                {
                    TimeSkill2 = Time.time + countDownSkill2 * (100f - rtValue.CoolDown) / 100f;
                    InitUIPlayerControl.Instance.GraySkill[1].CallActive(countDownSkill2 * (100f - rtValue.CoolDown) / 100f);
                }
            }
        }
    }

    /// <summary>
    /// Same rules as skill 1, with its own cooldown and UI slot 2.
    /// </summary>
    public void OnSkillBt3()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) && Time.time > TimeSkill3 && unlockSk3 && isGroud && acceptAttack)
        {
            if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash
                )
            {
                if (playerState == PlayerState.dash)
                {
                    OutDash();
                }
                anim.Play("Skill3", 0, 0);
                OnSkill();
                if (InitUIPlayerControl.Instance != null)
                {
                    TimeSkill3 = Time.time + countDownSkill3 * (100f - rtValue.CoolDown) / 100f;
                    InitUIPlayerControl.Instance.GraySkill[2].CallActive(countDownSkill3 * (100f - rtValue.CoolDown) / 100f);
                }
            }
        }
    }

    public void AddForceSkill3()
    {
        // Launches forward at 15 along the facing with y and z at 0.
        rbody.velocity = new Vector3(transform.right.x * 15f, 0f);
    }

    /// <summary>
    /// Enters the skill state only from idle, run, jump or fall; other states leave it unchanged,
    /// even though the caller has already started the skill animation. The player moves to the
    /// "skill" layer, stops, and cannot attack until OutSkill or a hit.
    /// </summary>
    public void OnSkill()
    {
        if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.jump || playerState == PlayerState.jump_down)
        {
            ResetCountAttack();
            playerState = PlayerState.skill;
            acceptAttack = false;
            gameObject.layer = LayerMask.NameToLayer("skill");
            AttackJump2 = false;
            rbody.useGravity = true;
            rbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Spawns the "Skill1" object at the camera's x and y, with z 0.
    /// </summary>
    public void CallSkill1()
    {
        Transform tr = PoolPlayer.Instance.CreatePlayer("Skill1");
        tr.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
    }

    public void CheckMaxSkill2()
    {
        // Drives the player straight down at 80.
        rbody.velocity = new Vector3(0f, -80f, 0f);
    }

    public void CallSkill3()
    {
        Transform tr = PoolPlayer.Instance.CreatePlayer("SlashSkill3Obj");
        // The spawned object's Skill3RenderControl is given this player's transform.
        tr.gameObject.GetComponent<Skill3RenderControl>().Init(transform);
    }

    /// <summary>
    /// Shackles the player to pos: it becomes a child at local (0, 0, -1), gravity is off, velocity
    /// zero, and the state is stun so CheckAttackEnemy returns 0 and the hit paths see stun.
    /// </summary>
    public override void OnHitBoss3(Transform pos)
    {
        base.OnHitBoss3(pos);
        ResetCountAttack();
        transform.parent = pos;
        rbody.useGravity = false;
        rbody.velocity = new Vector3(0f, 0f, 0f);
        transform.localPosition = new Vector3(0f, 0, -1f);
        playerState = PlayerState.stun;
        anim.Play("Shackle", 0, 0);
    }

    /// <summary>
    /// Released unless dead; isGroud is cleared so the next collision counts as landing, then
    /// OutHit chooses fall or idle.
    /// </summary>
    public override void OutHitBoss3()
    {
        base.OutHitBoss3();
        if (playerState != PlayerState.die)
        {
            transform.parent = null;
            rbody.useGravity = true;
            isGroud = false;
            acceptAttack = true;
            canAttackJump = true;
            AttackJump2 = false;
            OutHit();
        }
    }

    /// <summary>
    /// Sets the global Time.timeScale. Cooldowns and afterimage timing here use scaled Time.time,
    /// so a value of 0.5 makes them last twice as long in real time.
    /// </summary>
    public void ChangeTimeScaleSkill1(float value)
    {
        CurrentTimeScale = value;
        Time.timeScale = value;
    }

    /// <summary>
    /// Ends a skill into idle or run by move.x and lets attacks resume; in win state the player
    /// plays Victory instead.
    /// </summary>
    public void OutSkill()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.skill)
            {
                acceptAttack = true;
                if (move.x == 0)
                {
                    playerState = PlayerState.idle;
                    anim.Play("Idle", 0, 0);
                    OnIdle();
                }
                else
                {
                    playerState = PlayerState.run;
                    anim.Play("Run", 0, 0);
                    OnRun();
                }
                CanOutSkill = false;
            }
        }
        else if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
        {
            playerState = PlayerState.spawm;
            anim.Play("Victory", 0, 0);
        }

    }

    /// <summary>
    /// Common hit state entry: clears pending Invokes, restores attack permissions and the "player"
    /// layer, turns gravity on and stops skill cancelling.
    /// </summary>
    public void OnHit()
    {
        CancelInvoke();
        acceptAttack = true;
        countAttack = 0;
        canAttackJump = true;
        playerState = PlayerState.hit;
        ResetCountAttack();
        AttackJump2 = false;
        gameObject.layer = LayerMask.NameToLayer("player");
        if (!rbody.useGravity)
        {
            rbody.useGravity = true;
        }
        CanOutSkill = false;
    }

    /// <summary>
    /// Leaves hit or stun: grounded players go to idle or run by input, airborne ones to the fall
    /// loop. Outside playing or tutorial, a grounded player in win state plays Victory and an
    /// airborne one falls.
    /// </summary>
    public void OutHit()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.hit || playerState == PlayerState.stun)
            {
                if (isGroud)
                {
                    if (move.x == 0)
                    {
                        playerState = PlayerState.idle;
                        anim.Play("Idle", 0, 0);
                        OnIdle();
                    }
                    else
                    {
                        playerState = PlayerState.run;
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
                else
                {
                    playerState = PlayerState.jump_down;
                    anim.Play("Fall_Loop", 0, 0);
                    OnJumpDown();
                }
            }
        }
        else
        {
            if (isGroud)
            {
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                {
                    playerState = PlayerState.spawm;
                    anim.Play("Victory", 0, 0);
                }
            }
            else
            {
                anim.Play("Jump_Fall", 0, 0);
                playerState = PlayerState.jump_down;
                OnJumpDown();
            }
        }

    }

    /// <summary>
    /// Keeps vertical and z velocity but zeroes x, returns to the "player" layer and re-enables
    /// attacks and gravity.
    /// </summary>
    public void OnIdle()
    {
        playerState = PlayerState.idle;
        rbody.velocity = new Vector3(0f, rbody.velocity.y, rbody.velocity.z);
        gameObject.layer = LayerMask.NameToLayer("player");
        acceptAttack = true;
        AttackJump2 = false;
        if (!rbody.useGravity)
        {
            rbody.useGravity = true;
        }
        CanOutSkill = false;
    }

    /// <summary>
    /// Like OnIdle but velocity is left to MoveMent.
    /// </summary>
    public void OnRun()
    {
        playerState = PlayerState.run;
        gameObject.layer = LayerMask.NameToLayer("player");
        AttackJump2 = false;
        acceptAttack = true;
        if (!rbody.useGravity)
        {
            rbody.useGravity = true;
        }
        CanOutSkill = false;
    }

    public void ChangeAcceptAttack()
    {
        acceptAttack = true;
    }

    /// <summary>
    /// Ends a ground attack in playing state only. With no input on the ground only the state
    /// changes, and the current animation keeps playing. If attack is still held the next combo
    /// step starts at once.
    /// </summary>
    public void CheckOutAttack()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        acceptAttack = true;
        if (isGroud)
        {
            if (move.x != 0)
            {
                anim.Play("Run", 0, 0);
                OnRun();
            }
            else
            {
                playerState = PlayerState.idle;
            }
        }
        else
        {
            anim.Play("Jump_Fall", 0, 0);
            playerState = PlayerState.jump_down;
            OnJumpDown();
        }
        if (isAttack)
        {
            OnAttackBt();
        }
    }

    /// <summary>
    /// Same as CheckOutAttack but also clears AttackJump2, so MoveMent controls horizontal velocity
    /// again.
    /// </summary>
    public void CheckOutAttackJump()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        acceptAttack = true;
        AttackJump2 = false;
        if (isGroud)
        {
            if (move.x != 0)
            {
                anim.Play("Run", 0, 0);
                OnRun();
            }
            else
            {
                playerState = PlayerState.idle;
            }
        }
        else
        {
            anim.Play("Jump_Fall", 0, 0);
            playerState = PlayerState.jump_down;
            OnJumpDown();
        }
        if (isAttack)
        {
            OnAttackBt();
        }
    }

    /// <summary>
    /// When attack is not held and the player is airborne, state and animation are left as they
    /// are.
    /// </summary>
    public void CheckOutAttackJump1()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        acceptAttack = true;

        if (isAttack)
        {
            OnAttackBt();
        }
        else
        {
            if (isGroud)
            {
                if (move.x != 0)
                {
                    anim.Play("Run", 0, 0);
                    OnRun();
                }
                else
                {
                    playerState = PlayerState.idle;
                }
            }
        }
    }

    /// <summary>
    /// Resets the combo count to 5 and turns gravity back on before choosing the next state.
    /// </summary>
    public void CheckOutAttackDash()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        countAttack = 5;
        acceptAttack = true;
        rbody.useGravity = true;
        if (isGroud)
        {
            if (move.x != 0)
            {
                anim.Play("Run", 0, 0);
                OnRun();
            }
            else
            {
                playerState = PlayerState.idle;
            }
        }
        else
        {
            anim.Play("Jump_Fall", 0, 0);
            playerState = PlayerState.jump_down;
            OnJumpDown();
        }
        if (isAttack)
        {
            OnAttackBt();
        }
    }

    /// <summary>
    /// Ground attack entry: blocks further presses until an attack end method, turns toward the
    /// input, and makes sure gravity is on.
    /// </summary>
    public void OnAttack()
    {
        playerState = PlayerState.attack;
        gameObject.layer = LayerMask.NameToLayer("player");
        acceptAttack = false;
        AttackJump2 = false;
        if (move.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (move.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (!rbody.useGravity)
        {
            rbody.useGravity = true;
        }
    }

    public void AddForceAttack(float value)
    {
        // Sets horizontal velocity along the facing to value, keeping y and z.
        rbody.velocity = new Vector3(transform.right.x * value, rbody.velocity.y, rbody.velocity.z);
    }

    /// <summary>
    /// Dash attack entry; gravity returns because the dash turned it off.
    /// </summary>
    public void OnAttackDash()
    {
        playerState = PlayerState.attack;
        rbody.useGravity = true;
        gameObject.layer = LayerMask.NameToLayer("player");
        acceptAttack = false;
        AttackJump2 = false;
    }

    /// <summary>
    /// Ends an attack into idle, run or fall; in other game states a grounded player in win state
    /// plays Victory. The combo count is reset on both paths.
    /// </summary>
    public void OutAttack()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.attack || playerState == PlayerState.idle || playerState == PlayerState.run)
            {
                acceptAttack = true;
                ResetCountAttack();
                if (isGroud)
                {
                    if (move.x == 0)
                    {
                        anim.Play("Idle", 0, 0);
                        OnIdle();
                    }
                    else
                    {
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
                else
                {
                    anim.Play("Jump_Fall", 0, 0);
                    playerState = PlayerState.jump_down;
                    OnJumpDown();
                }
            }
        }
        else
        {
            ResetCountAttack();
            if (isGroud)
            {
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                {
                    playerState = PlayerState.spawm;
                    anim.Play("Victory", 0, 0);
                }
            }
            else
            {
                anim.Play("Jump_Fall", 0, 0);
                playerState = PlayerState.jump_down;
                OnJumpDown();
            }
        }
    }

    /// <summary>
    /// Air attack entry: keeps x velocity and sets y to 12 for a small rise.
    /// </summary>
    public void OnAttackJump()
    {
        playerState = PlayerState.attack;
        gameObject.layer = LayerMask.NameToLayer("player");
        rbody.velocity = new Vector3(rbody.velocity.x, 12f, rbody.velocity.z);
        acceptAttack = false;
        AttackJump2 = false;
        if (move.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (move.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Second jump attack: x velocity 0 and y 12, and AttackJump2 keeps MoveMent from adding
    /// horizontal speed until it is cleared.
    /// </summary>
    public void OnAttackJump2()
    {
        playerState = PlayerState.attack;
        gameObject.layer = LayerMask.NameToLayer("player");
        rbody.velocity = new Vector3(0, 12f, rbody.velocity.z);
        acceptAttack = false;
        AttackJump2 = true;
        if (move.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (move.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Ending an air attack while still airborne clears canAttackJump, allowing one air attack
    /// sequence per jump until landing or a hit.
    /// </summary>
    public void OutAttackJump()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.attack || playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.idle || playerState == PlayerState.run)
            {
                acceptAttack = true;
                ResetCountAttack();
                if (isGroud)
                {
                    if (move.x == 0)
                    {
                        anim.Play("Idle", 0, 0);
                        OnIdle();
                    }
                    else
                    {
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
                else
                {
                    anim.Play("Jump_Fall", 0, 0);
                    playerState = PlayerState.jump_down;
                    canAttackJump = false;
                    OnJumpDown();
                }
            }
        }
        else
        {
            ResetCountAttack();
            if (isGroud)
            {
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                {
                    playerState = PlayerState.spawm;
                    anim.Play("Victory", 0, 0);
                }
            }
            else
            {
                anim.Play("Jump_Fall", 0, 0);
                playerState = PlayerState.jump_down;
                canAttackJump = false;
                OnJumpDown();
            }
        }
    }

    /// <summary>
    /// Also accepts the dash state so a dash attack can end straight into idle, run or fall.
    /// </summary>
    public void OutAttackDash()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.attack || playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash)
            {
                acceptAttack = true;
                countAttack = 5;
                rbody.useGravity = true;
                ResetCountAttack();
                if (isGroud)
                {
                    if (move.x == 0)
                    {
                        anim.Play("Idle", 0, 0);
                        OnIdle();
                    }
                    else
                    {
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
                else
                {
                    anim.Play("Jump_Fall", 0, 0);
                    playerState = PlayerState.jump_down;
                    OnJumpDown();
                }
            }
        }
        else
        {
            ResetCountAttack();
            if (isGroud)
            {
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                {
                    playerState = PlayerState.spawm;
                    anim.Play("Victory", 0, 0);
                }
            }
            else
            {
                anim.Play("Jump_Fall", 0, 0);
                playerState = PlayerState.jump_down;
                OnJumpDown();
            }
        }
    }

    /// <summary>
    /// Playing state only: slams the player down at 80 with gravity on.
    /// </summary>
    public void CheckAttackJump2()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
        rbody.useGravity = true;
        rbody.velocity = new Vector3(0f, -80f, 0f);
    }

    /// <summary>
    /// 5 is above every wrap limit in OnAttackBt, so the next attack restarts at step 1.
    /// </summary>
    public void ResetCountAttack()
    {
        countAttack = 5;
    }

    /// <summary>
    /// Applies the jump: y velocity highJump with x kept and z zeroed, and marks the player
    /// airborne.
    /// </summary>
    public void OnJump()
    {
        rbody.velocity = new Vector3(rbody.velocity.x, highJump, 0f);
        playerState = PlayerState.jump;
        isGroud = false;
        AttackJump2 = false;
        countAttack = 5;
        ChangeCurrentAnimation("Idle_Jump");
        ResetCountAttack();
    }

    /// <summary>
    /// Enters the fall state from idle, run, jump or dash; isGroud is cleared only if actually
    /// falling faster than 0.1.
    /// </summary>
    public void OnJumpDown()
    {
        if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.jump || playerState == PlayerState.dash)
        {
            ResetCountAttack();
            playerState = PlayerState.jump_down;
            ChangeCurrentAnimation("Fall_Loop");
            if (rbody.velocity.y < -0.1f)
            {
                isGroud = false;
            }
            countAttack = 5;
            AttackJump2 = false;
        }
    }

    /// <summary>
    /// Same as OnJumpDown but records "Jump_Fall" as the clone animation.
    /// </summary>
    public void OnJumpFall()
    {
        if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.jump || playerState == PlayerState.dash)
        {
            ResetCountAttack();
            playerState = PlayerState.jump_down;
            ChangeCurrentAnimation("Jump_Fall");
            if (rbody.velocity.y < -0.1f)
            {
                isGroud = false;
            }
            countAttack = 5;
            AttackJump2 = false;
        }
    }

    /// <summary>
    /// Grounded: Fall_Idle without input or Run with input. Airborne in jump or fall: switch to the
    /// fall loop.
    /// </summary>
    public void OutJumpFall()
    {
        if (isGroud)
        {
            if (move.x == 0)
            {
                anim.Play("Fall_Idle", 0, 0);
                OnFallIdle();
            }
            else
            {
                anim.Play("Run", 0, 0);
                OnRun();
            }
        }
        else
        {
            if (playerState == PlayerState.jump || playerState == PlayerState.jump_down)
            {
                anim.Play("Fall_Loop", 0, 0);
                OnJumpDown();
            }
        }
    }

    /// <summary>
    /// Only jump, fall or dash become idle; other states stay unchanged.
    /// </summary>
    public void OnFallIdle()
    {
        if (playerState == PlayerState.jump_down || playerState == PlayerState.jump || playerState == PlayerState.dash)
        {
            OnIdle();
        }
    }

    /// <summary>
    /// Returns to plain Idle only when still idle with no input; in win state plays Victory.
    /// </summary>
    public void OutFallIdle()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (move.x == 0 && playerState == PlayerState.idle)
            {
                anim.Play("Idle", 0, 0);
                OnIdle();
            }
        }
        else
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
        {
            playerState = PlayerState.spawm;
            anim.Play("Victory", 0, 0);
        }
    }

    /// <summary>
    /// Starts the dash: sets the cooldown, uses the "dash" layer and no gravity so the dash holds
    /// height, and counts it in countDash. The dash state is accepted because OnDashBt has already
    /// set it.
    /// </summary>
    public void OnDash()
    {
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (playerState == PlayerState.idle ||
                playerState == PlayerState.run || playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.dash)
            {
                playerState = PlayerState.dash;
                AudioControl.Instance.OnDash();
                acceptAttack = true;
                if (slahObj != null && slahObj.gameObject.activeInHierarchy)
                {
                    PoolPlayer.Instance.DesObj(slahObj);
                }
                if (InitUIPlayerControl.Instance != null)
                {
                    // The dash cooldown and UI slot 3 are only set when the UI instance exists.
                    TimeDash = Time.time + basePlayer.countDownDash;
                    InitUIPlayerControl.Instance.GraySkill[3].CallActive(basePlayer.countDownDash);
                }

                gameObject.layer = LayerMask.NameToLayer("dash");
                scaleSpeedD = 1f;
                rbody.useGravity = false;
                ChangeCurrentAnimation("Dash");
                AttackJump2 = false;
                countDash++;
            }
        }
        else
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
        {
            playerState = PlayerState.spawm;
            anim.Play("Victory", 0, 0);
        }
    }

    /// <summary>
    /// Stops dash speed and restores gravity, then falls, lands idle or runs depending on isGroud
    /// and input.
    /// </summary>
    public void ChangeSpeedDash()
    {
        scaleSpeedD = 0f;
        rbody.useGravity = true;
        if (playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.dash || playerState == PlayerState.dash)
        {
            if (!isGroud)
            {
                anim.Play("Jump_Fall", 0, 0);
                OnJumpDown();
            }
            else
            {
                if (move.x == 0)
                {
                    anim.Play("Fall_Idle", 0, 0);
                    OnFallIdle();
                }
                else
                {
                    anim.Play("Run", 0, 0);
                    OnRun();
                }
            }
        }
    }

    /// <summary>
    /// Leaves dash into idle, run or fall; in other game states it plays Victory on the ground in
    /// win state or falls in the air.
    /// </summary>
    public override void OutDash()
    {
        base.OutDash();
        if ((GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial))
        {
            if (((playerState == PlayerState.dash || playerState == PlayerState.dash)))
            {
                if (isGroud)
                {
                    if ((move.x == 0))
                    {
                        anim.Play("Idle", 0, 0);
                        OnIdle();
                    }
                    else
                    {
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
                else
                {
                    anim.Play("Jump_Fall", 0, 0);
                    OnJumpDown();
                }
            }
        }
        else
        if (isGroud)
        {
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
            {
                playerState = PlayerState.spawm;
                anim.Play("Victory");
            }
        }
        else
        {
            anim.Play("Jump_Fall", 0, 0);
            OnJumpDown();
        }
    }

    public void ChangeCurrentAnimation(string value)
    {
        currentAnimation = value;
    }

    #endregion

    /// <summary>
    /// Any collision while airborne counts as landing, with no check of the contact direction. A
    /// jump or fall then ends in Fall_Idle or Run; outside playing or tutorial, a win state plays
    /// Victory.
    /// </summary>
    protected override void DoCollisionEnter(Collision col)
    {
        base.DoCollisionEnter(col);

        if (!isGroud)
        {
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
            {
                isGroud = true;
                canAttackJump = true;
                if (playerState == PlayerState.jump || playerState == PlayerState.jump_down)
                {
                    if (move.x == 0)
                    {
                        anim.Play("Fall_Idle", 0, 0);
                        OnFallIdle();
                    }
                    else
                    {
                        anim.Play("Run", 0, 0);
                        OnRun();
                    }
                }
            }
            else
            {
                isGroud = true;
                canAttackJump = true;
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                {
                    playerState = PlayerState.spawm;
                    anim.Play("Victory", 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Same landing logic as DoCollisionEnter, but only once vertical velocity is below 0.1, so a
    /// contact that began while rising becomes a landing when the rise stops.
    /// </summary>
    protected override void DoCollisionStay(Collision col)
    {
        base.DoCollisionStay(col);

        if (!isGroud)
        {
            if (rbody.velocity.y < 0.1f)
            {
                if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial)
                {
                    isGroud = true;
                    canAttackJump = true;
                    if (playerState == PlayerState.jump || playerState == PlayerState.jump_down)
                    {
                        if (move.x == 0)
                        {
                            anim.Play("Fall_Idle", 0, 0);
                            OnFallIdle();
                        }
                        else
                        {
                            anim.Play("Run", 0, 0);
                            OnRun();
                        }
                    }
                }
                else
                {
                    isGroud = true;
                    canAttackJump = true;
                    if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
                    {
                        playerState = PlayerState.spawm;
                        anim.Play("Victory", 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enemy weapons carry a DamageEnemyControl whose EBase.damage is the hit amount: "swordE" uses
    /// the knockback hit with the weapon position, and "skillE" uses the plain hit.
    /// </summary>
    protected override void DoTriggerEnter(Collider col)
    {
        base.DoTriggerEnter(col);

        if (col.gameObject.tag == "swordE")
        {
            hit(col.GetComponent<DamageEnemyControl>().EBase.damage, true, col.transform.position);
        }
        if (col.gameObject.tag == "skillE")
        {
            hit((col.GetComponent<DamageEnemyControl>().EBase.damage));
        }
    }
}
