/*
 * Drives a melee enemy through the same cycle of run, attack, retreat and idle on enemyState, but
 * its attack is a leap. AddForceAttack gives an upward velocity and turns on horizontal travel,
 * which DoUpdate applies while the state is attack. EndAttack stops that travel, and CallEffAttack
 * spawns an effect at EffPos. Attack and retreat distances and idle delays are drawn from the
 * Clamp ranges. Hits and death clear isMove, which stops any leap in progress.
 */
using PathologicalGames;
using UnityEngine;

public class E4Control : EnemyBase
{
    public float speed;
    /// <summary>
    /// Horizontal leap speed, set by AddForceAttack and reset to zero in Init.
    /// </summary>
    private float speedAttack;
    private float distanceAttack;
    private float distanceBack;
    public float[] ClampDistanceAttack;
    public float[] ClampDistanceBack;
    public float[] ClampTimeAttack;
    /// <summary>
    /// True from AddForceAttack until EndAttack, a hit or death. It gates leap movement in
    /// DoUpdate.
    /// </summary>
    bool isMove;
    /// <summary>
    /// Spawn point for the attack effect.
    /// </summary>
    public Transform EffPos;
    public override void Init(float Pos,int l)
    {
        base.Init(Pos,l);
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        // Starts with no leap in progress and no leap speed.
        isMove = false;
        speedAttack = 0;
        Transform effect = PoolManager.Pools["effect"].Spawn("EffInit");
        effect.localScale = ScaleInit;
        effect.position = transform.position;
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // Uses the same facing rule as E3: -right.x is -1 at rotation 0 (player to the left)
            // and +1 at 180, so run heads toward the player.
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        else if (enemyState == EnemyState.moveback)
        {
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            transform.position += new Vector3(1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        else if(enemyState == EnemyState.attack&&isMove)
        {
            // Leap travel follows the facing set when the attack began, at speedAttack units per
            // second. Unlike run and moveback, it uses Time.deltaTime.
            transform.position += new Vector3(-transform.right.x, 0, 0) * speedAttack * Time.deltaTime;
        }
    }
    void OutRun()
    {
        if (enemyState == EnemyState.run)
        {
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
            {
                CallAttack();
            }
        }
        else if (enemyState == EnemyState.moveback)
        {
            // The retreat ends at distanceBack from the player, or 8.4 units beyond the camera's
            // MaxX or minX.
            if ((Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x)) >= distanceBack || transform.position.x >= CameraControl.Instance.MaxX + 8.4f || transform.position.x <= CameraControl.Instance.minX - 8.4f)
            {
                // Returns 0 or 1, so idle and run are equally likely.
                if (Random.Range(0, 2) == 0)
                {
                    Idle();
                }
                else
                {
                    CallRun();
                }
            }
        }
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
        // Each approach draws a new attack distance.
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        // Clears any velocity left from the leap or a knockback before choosing the next state.
        rbody.velocity = Vector3.zero;
        // Retreats one time in three (a result of 0 out of 0..2); otherwise idles.
        if (Random.Range(0, 3) == 0)
        {
            MoveBack();
        }
        else
        {
            Idle();
        }
    }
    void AddForceAttack()
    {
        // An upward velocity of 12 starts the jump; horizontal travel comes from DoUpdate.
        rbody.velocity =new Vector3(0,12,0);
        isMove = true;
        // The leap speed equals the current horizontal gap clamped to 1..6. A gap of 2.5 gives 2.5
        // units per second, 9 gives 6, and 0.4 gives 1.
        speedAttack = Mathf.Clamp(Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x), 1, 6);
    }
    void EndAttack()
    {
        isMove = false;
    }
    void CallEffAttack()
    {
        PoolManager.Pools["effect"].Spawn("EffSkillE4").position = EffPos.position;
    }
    void MoveBack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        distanceBack = Random.Range(ClampDistanceBack[0], ClampDistanceBack[1]);
        enemyState = EnemyState.moveback;
        animator.Play("Run", 0, 0);
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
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
        // Delays ChangeIsAttack by a random time from ClampTimeAttack. CancelInvoke on a stagger,
        // knockdown or death drops it.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        if (isAttack)
        {
            CallAttack();
        }
    }
    void CallAttack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        // Checks range again; if the player is out of range, a new run starts instead.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            enemyState = EnemyState.attack;
            animator.Play("Skill1", 0, 0);
            // Clears isAttack so idle and hit recovery don't chain another attack until the flag
            // is set again.
            isAttack = false;
        }
        else
        {
            CallRun();
        }
    }
    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall, isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        // Places the effect 0.68 up and 0.28 toward -x from the pivot, with up to 0.15 of jitter.
        point.position = transform.position + Vector3.up*0.68f - new Vector3(0.28f, 0, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        point.right = new Vector3(
            Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        // Stops a leap in progress, even when the state is not changed.
        isMove = false;
        if (hp <= 0f)
        {
            die();
        }
        else if (isFall && enemyState != EnemyState.fall)
        {
            enemyState = EnemyState.fall;
            animator.Play("Knockdown", 0, 0);
            rbody.velocity = Vector3.zero;
            CancelInvoke();
        }
    }
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        point.position = transform.position + Vector3.up * 0.68f - new Vector3(0.28f, 0, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        point.right = new Vector3(
            Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        isMove = false;
        if (hp <= 0f)
        {
            die();
        }
        else if (enemyState == EnemyState.moveback || enemyState == EnemyState.run)
        {
            enemyState = EnemyState.hit;
            animator.Play("Behit", 0, 0);
            // Pushes the enemy 7 units per second along x, away from PosAttack. OutHit sets it
            // back to zero.
            rbody.velocity = new Vector3(Mathf.Sign(transform.position.x - PosAttack.x) * 7, 0, 0);
            CancelInvoke();
        }
    }
    public override void die()
    {
        base.die();
        // Moves the object to the edie layer and stops all leap and rigidbody motion.
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        CancelInvoke();
        isMove = false;
        rbody.velocity = Vector3.zero;
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        CancelInvoke();
        isMove = false;
        rbody.velocity = Vector3.zero;
    }
    void OutHit()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        // Ends the hit knockback, then resumes: attacks if isAttack is set, idles within
        // distanceAttack, and otherwise runs.
        rbody.velocity = Vector3.zero;
        if (isAttack)
        {
            CallAttack();
        }
        else
        {
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
            {
                Idle();
            }
            else
            {
                CallRun();
            }
        }
    }
}
