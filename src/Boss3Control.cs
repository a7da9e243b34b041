/*
 * Runs the third boss's fight: the boss either walks to an arena edge or stays put, then plays the
 * animator state chosen by indexSkill. DoUpdate moves it according to enemyState and the moveSkill
 * flags. It can lunge to the player's position, dive in a straight line until OnTriggerEnter meets
 * the ground, rise for two seconds while holding the player, or return vertically to the resting
 * height 1.3. RandomIndexSkill picks the next skill from the hp fraction, and the first pick at or
 * below half hp is always skill 6, which hides the boss while a coroutine fires fifteen bullets
 * and then brings it back in the spawn state. Hits are scaled by the DamageBoss term before the
 * base class applies them, and the hp bar is refreshed after each hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Boss3Control : EnemyBase
{
    /// <summary>
    /// X position the run state walks to; Init sets it to the camera's x and CallAttack sets it to
    /// an arena edge.
    /// </summary>
    private float target;
    /// <summary>
    /// Skill to play next, used as the suffix in "Skill" + indexSkill; RandomIndexSkill keeps it at
    /// 1, 2, 3 or 6.
    /// </summary>
    private int indexSkill;
    public float speed;
    public float speedSkill1;
    public float speedSkill2;
    /// <summary>
    /// Overwritten in AttackPlayerSkill3 with the height left to climb; DoUpdate halves it so the
    /// rise lasts two seconds.
    /// </summary>
    public float speedSkill5;
    private bool moveSkill1;
    private bool moveSkill3;
    private bool moveskill5;
    /// <summary>
    /// Set once the forced skill 6 at or below half hp has been picked.
    /// </summary>
    private bool firtSkill;
    public float[] LimitTimeAttack;
    public float[] LimitPosition;
    private Vector3 TargetSkill1;
    private Vector3 directionSkill3;
    /// <summary>
    /// Set when CallAttack sends the boss to an edge for skill 2 or 3, so the call made on arrival
    /// attacks instead of measuring the distance again; cleared when the attack starts.
    /// </summary>
    private bool nocheck=false;
    public Transform posAttack;
    public BoxCollider col;
    /// <summary>
    /// Every bullet spawned by CallBullet is appended here; Init replaces the list with a new one.
    /// </summary>
    public List<BulletBoss3Control> ListBl;
    public override void Init(float Pos,int l)
    {
        base.Init(Pos, l);
        indexSkill = 2;
        target = Camera.main.transform.position.x;
        // Edges sit one screen width plus 3 units inside the camera limits.
        LimitPosition[0] = CameraControl.Instance.minX + GameManager.Instance.ScreenWidth +3f;
        LimitPosition[1] = CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 3f;
        // y 1.3 is the resting height that moveback, the skill 5 rise and OutRun wait for.
        transform.position = new Vector3(LimitPosition[1], 1.3f, 0);
        ListBl = new List<BulletBoss3Control>();
        firtSkill = false;
        // Stopping scaled time game-wide also freezes the Time.smoothDeltaTime movement in
        // DoUpdate.
        Time.timeScale = 0;
        GameManager.Instance.bosHp.gameObject.SetActive(true);
        col.isTrigger = true;
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // While running, the boss faces its walking target rather than the player.
            if (transform.position.x< target)
            {
                transform.eulerAngles = new Vector2(0,180);
            }
            else if(transform.position.x> target)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, target, speed * Time.smoothDeltaTime), transform.position.y, transform.position.z);
        }
        else if (enemyState == EnemyState.attack)
        {
            if (moveSkill1)
            {
                // speedSkill1 is the distance plus 0.8 per second, so the lunge lasts a little
                // under one second: 5 units at 5.8 per second takes about 0.86 s. MoveTowards
                // lands on the target and Vector3 == is approximate, so arrival triggers moveback.
                transform.position = Vector3.MoveTowards(transform.position, TargetSkill1, speedSkill1 * Time.smoothDeltaTime);
                if (transform.position == TargetSkill1)
                {
                    moveback();
                }
            }
            else if(moveSkill3)
            {
                // Keeps flying along the direction fixed in CallMoveSkill3 with no stop of its
                // own; OnTriggerEnter with the ground or AttackPlayerSkill3 ends the dive.
                transform.position += Vector3.Normalize(directionSkill3) * speedSkill2 * Time.smoothDeltaTime;
            }
            else if(moveskill5)
            {
                // Climbs at half of speedSkill5, which equals the height gap at the grab, so the
                // climb takes two seconds: from y -1.8 the gap of 3.1 is covered at 1.55 per
                // second. On reaching 1.3, the next skill is picked before Idle and the player is
                // released.
                transform.position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, 1.3f, (speedSkill5/2)*Time.smoothDeltaTime),transform.position.z);
                if(transform.position.y==1.3f)
                {
                    RandomIndexSkill();
                    moveskill5 = false;
                    Idle();
                    PlayerControl.Instance.OutHitBoss3();
                }
            }
        }
        else if(enemyState==EnemyState.moveback)
        {
            // moveback changes only y; OutRun detects the arrival at 1.3 and goes idle.
            transform.position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, 1.3f, speed * Time.smoothDeltaTime), transform.position.z);
        }
    }
    /// <summary>
    /// The exact float comparisons work because MoveTowards ends exactly on its target.
    /// </summary>
    void OutRun()
    {
        if (enemyState == EnemyState.run)
        {
            if (transform.position.x ==target)
            {
                CallAttack();
            }
        }
        else if(enemyState==EnemyState.moveback)
        {
            if(transform.position.y==1.3f)
            {
                Idle();
            }
        }
    }
    void Idle()
    {
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        // Schedules ChangeIsAttack after a random delay between LimitTimeAttack[0] and [1];
        // OutIdle attacks only while isAttack is true.
        Invoke("ChangeIsAttack", Random.Range(LimitTimeAttack[0], LimitTimeAttack[1]));
    }
    void OutIdle()
    {
        if (isAttack)
        {
            CallAttack();
        }
    }
    void OnRun()
    {
         if (transform.position.x < target)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else if (transform.position.x > target)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
    }
    void CallMoveSkill3()
    {
        moveSkill3 = true;
        // The direction is captured once toward the player's current position with z 0, so the
        // dive does not follow later player movement.
        directionSkill3 = new Vector3(PlayerControl.Instance.transform.position.x, PlayerControl.Instance.transform.position.y, 0) - transform.position;
    }
    void CallMoveSkill1()
    {
        moveSkill1 = true;
        TargetSkill1 = PlayerControl.Instance.transform.position;
        TargetSkill1.z = 0;
        // The target is fixed once, and the speed is set so the lunge takes under a second at any
        // distance.
        speedSkill1 = Vector3.Distance(transform.position, PlayerControl.Instance.transform.position)+0.8f;
    }
    void OutSkill5()
    {
        Idle();
    }
    void releasePlayer()
    {
        PlayerControl.Instance.OutHitBoss3();
    }
    /// <summary>
    /// Fires a fan of three pooled bullets from posAttack, one along its rotation and two at +25
    /// and -25 degrees around z, and tracks each one in ListBl.
    /// </summary>
    void CallBullet()
    {
        Transform t =  PoolManager.Pools["enemy"].Spawn("BulletBoss3");
        t.GetComponent<BulletBoss3Control>().Init(posAttack,this,posAttack.eulerAngles);
        ListBl.Add(t.GetComponent<BulletBoss3Control>());
        Transform t1 = PoolManager.Pools["enemy"].Spawn("BulletBoss3");
        t1.GetComponent<BulletBoss3Control>().Init(posAttack, this, posAttack.eulerAngles + new Vector3(0,0,25));
        ListBl.Add(t1.GetComponent<BulletBoss3Control>());
        Transform t2 = PoolManager.Pools["enemy"].Spawn("BulletBoss3");
        t2.GetComponent<BulletBoss3Control>().Init(posAttack, this, posAttack.eulerAngles + new Vector3(0, 0, -25));
        ListBl.Add(t2.GetComponent<BulletBoss3Control>());
    }
    /// <summary>
    /// Switches from the dive to the carrying rise: the player is handed trs, the dive stops,
    /// Skill5 plays, and the climb speed is measured from the current height.
    /// </summary>
    public void AttackPlayerSkill3(Transform trs)
    {
        PlayerControl.Instance.OnHitBoss3(trs);
        moveSkill3 = false;
        animator.Play("Skill5", 0, 0);
        moveskill5 = true;
        speedSkill5 = Mathf.Abs(transform.position.y - 1.3f);
    }
    void CallEndSkill6()
    {
        // Parks the boss at y 1000, far above the arena, while CallBullet2 runs.
        transform.position = new Vector3(transform.position.x, 1000, 0);
        StartCoroutine(CallBullet2());
    }
    /// <summary>
    /// Fires one bullet every 0.5 s at a random whole-number angle from 0 to 359 (int Random.Range
    /// excludes 360), fifteen shots over about 7.5 s. It then brings the boss back at y -1.7 in the
    /// spawn state with a white flash, cancels pending invokes, clears isAttack and sets the next
    /// skill to 2.
    /// </summary>
    IEnumerator CallBullet2()
    {
        for (int i=0; i<15;i++)
        {
            yield return new WaitForSeconds(0.5f);
            Transform t = PoolManager.Pools["enemy"].Spawn("bullet2Boss3");
            t.gameObject.GetComponent<Bullet2Boss3Control>().Init(Random.Range(0, 360), damage);
        }
        transform.position = new Vector3(transform.position.x,-1.7f,0);
        animator.Play("Spawn",0,0);
        enemyState = EnemyState.spawn;
        FillPhaseColor = Color.white;
        block.SetColor(fillPhase, FillPhaseColor);
        tintColor = Color.white;
        block.SetColor(_color, tintColor);
        _mat.SetPropertyBlock(block);
        CancelInvoke();
        StartCoroutine("ChangeColor");
        isE = true;
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        isAttack = false;
        indexSkill = 2;
        col.isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer("enemy");
    }
    /// <summary>
    /// Picks the next skill before the climb, so it is already chosen when OutRun hands over to
    /// Idle.
    /// </summary>
    void moveback()
    {
        RandomIndexSkill();
        animator.Play("Run", 0, 0);
        enemyState = EnemyState.moveback;
        moveSkill1 = false;
        moveSkill3 = false;
    }
    void CallAttack()
    {
        switch (indexSkill)
        {
            case 2:
                // If the player is more than half the arena width away, the boss first runs to the
                // edge on the player's half. With edges -10 and 10, the boss at 10 and the player
                // at -2, the gap of 12 exceeds 10 and -2 is below the midpoint 0, so target
                // becomes -10; on arrival OutRun calls back here with nocheck set and the skill
                // starts.
                if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > (LimitPosition[1] - LimitPosition[0]) / 2 && nocheck==false)
                {
                    if (PlayerControl.Instance.transform.position.x > (LimitPosition[1] + LimitPosition[0]) / 2)
                    {
                        target = LimitPosition[1];
                    }
                    else
                    {
                        target = LimitPosition[0];
                    }
                    OnRun();
                    nocheck = true;
                }
                else
                {
                    enemyState = EnemyState.attack;
                    animator.Play("Skill" + indexSkill, 0, 0);
                    nocheck = false;
                    isAttack = false;
                }
                break;
            // Same as case 2, except the boss also turns to the player before Skill3 starts.
            case 3:
                if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > (LimitPosition[1] - LimitPosition[0]) / 2 && nocheck == false)
                {
                    if (PlayerControl.Instance.transform.position.x > (LimitPosition[1] + LimitPosition[0]) / 2)
                    {
                        target = LimitPosition[1];
                    }
                    else
                    {
                        target = LimitPosition[0];
                    }
                    OnRun();
                    nocheck = true;
                }
                else
                {
                    if (transform.position.x < PlayerControl.Instance.transform.position.x)
                    {
                        transform.eulerAngles =new Vector2(0,180);
                    }
                    else if (transform.position.x > PlayerControl.Instance.transform.position.x)
                    {
                        transform.eulerAngles =new Vector2(0,0);
                    }
                    enemyState = EnemyState.attack;
                    isAttack = false;
                    animator.Play("Skill" + indexSkill, 0, 0);
                    nocheck = false;
                }
                break;
            // Skill 6 starts without any distance check.
            case 6:
                enemyState = EnemyState.attack;
                animator.Play("Skill" + indexSkill, 0, 0);
                isAttack = false;
                break;
            default:
                // Skill 1 within 3 units of the player starts without re-aiming; any other case
                // turns the boss and points posAttack at the player.
                if (indexSkill == 1 && Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) < 3)
                {
                    enemyState = EnemyState.attack;
                    animator.Play("Skill" + indexSkill, 0, 0);
                    nocheck = false;
                    isAttack = false;
                }
                else
                {
                    enemyState = EnemyState.attack;
                    animator.Play("Skill" + indexSkill, 0, 0);
                    isAttack = false;
                    if (transform.position.x < PlayerControl.Instance.transform.position.x)
                    {
                        transform.eulerAngles = new Vector2(0, 180);
                    }
                    else if (transform.position.x > PlayerControl.Instance.transform.position.x)
                    {
                        transform.eulerAngles = new Vector2(0, 0);
                    }
                    posAttack.right = new Vector3(PlayerControl.Instance.transform.position.x, PlayerControl.Instance.transform.position.y, 0) - posAttack.position;
                    // Local z rotation is clamped to 210..240 degrees: an aim angle of 300 becomes
                    // 240 and 100 becomes 210.
                    posAttack.localEulerAngles = new Vector3(0, 0, Mathf.Clamp(posAttack.localEulerAngles.z, 210, 240));
                }
                break;
        }
    }
    void OutAttack()
    {
        RandomIndexSkill();
        Idle();
    }
    void RandomIndexSkill()
    {
        // Above half hp the draw is 1, 2 or 3. At or below half, the first draw is always 6; later
        // draws take 1 to 4 with 4 turned into 6, so 1, 2, 3 and 6 each come up a quarter of the
        // time.
        if (hp / OriHp > 0.5f)
        {
            indexSkill = Random.Range(1, 4);
        }
        else
        {
            if(!firtSkill)
            {
                firtSkill = true;
                indexSkill = 6;
            }
            else
            {
                indexSkill = Random.Range(1, 5);
                if(indexSkill==4)
                {
                    indexSkill = 6;
                }
            }
        }
    }
    void OnTriggerEnter(Collider col)
    {
        // The parameter hides the col field. Landing from the dive snaps the boss to y -1.8 and
        // plays Skill4 in the idle state.
        if(col.gameObject.tag=="ground" && moveSkill3==true)
        {
            moveSkill3 = false;
            transform.position = new Vector3(transform.position.x,-1.8f,0);
            animator.Play("Skill4",0,0);
            enemyState = EnemyState.idle;
        }
    }
    public override void hit(float value, bool isFall,bool isCreat)
    {
        // Scales damage by the DamageBoss term before the base class applies it, then refreshes
        // the hp bar.
        base.hit(value*(1+PlayerControl.Instance.rtValue.DamageBoss/100), isFall, isCreat);
        GameManager.Instance.bosHp.Change(hp, OriHp);
        if (hp <= 0)
        {
            animator.Play("Die", 0, 0);
            // At 0 hp the collider stops being a trigger and gravity is enabled before die, so the
            // body falls and lands.
            col.isTrigger = false;
            rbody.useGravity = true;
            die();
        }
    }
    /// <summary>
    /// Same as the overload above, for hits that carry a position.
    /// </summary>
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value * (1 + PlayerControl.Instance.rtValue.DamageBoss / 100), PosAttack, isCreat);
        GameManager.Instance.bosHp.Change(hp, OriHp);
        if (hp <= 0)
        {
            animator.Play("Die", 0, 0);
            col.isTrigger = false;
            rbody.useGravity = true;
            die();
        }
    }
}
