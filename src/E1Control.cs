/*
 * Drives a melee enemy that closes on the player and attacks within a randomly rolled range, then
 * idles or retreats before approaching again. DoUpdate moves the body each frame from enemyState,
 * while the Out methods choose the next state. CallRun, MoveBack, Idle and CallAttack enter a
 * state and turn the enemy to face the player. Idle schedules ChangeIsAttack, and OutIdle and
 * OutHit read isAttack to decide whether to strike. Hits and death cancel that pending invoke.
 */
using UnityEngine;
using PathologicalGames;
public class E1Control : EnemyBase {
    public float speed;
    float distanceAttack = 0, distanceBack = 0;
    public float[] ClampDistanceAttack, ClampDistanceBack, ClampTimeAttack;
    public override void Init(float Pos,int l)
	{
		base.Init(Pos,l);
        
        Transform effect = PoolManager.Pools ["effect"].Spawn ("EffInit");
        effect.localScale = ScaleInit;
        effect.position = transform.position;

        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
    }
    /// <summary>
    /// This overload takes a position, a force and a level. It rerolls distanceAttack but spawns no
    /// entry effect, unlike the float overload.
    /// </summary>
    public override void Init(Vector3 Pos, Vector3 Force, int l)
    {
        base.Init(Pos, Force, l);
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
    }
    protected override void DoUpdate()
	{
		base.DoUpdate ();
        if (enemyState == EnemyState.run)
        {
            // right.x is -1 at y=180 and 1 at y=0, so the run step goes toward the player the
            // facing was aimed at. Speed 4 over a 0.02 s frame covers 0.08 units.
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        else
        if(enemyState == EnemyState.moveback)
        {
            // Turns toward the player each frame while retreating so that the +1 step below,
            // scaled by right.x, moves away from them.
            if(transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }else
            if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            transform.position += new Vector3(1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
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
            if(Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
            {
                CallAttack();
            }
        }else if(enemyState == EnemyState.moveback)
        {
            // Retreat ends at distanceBack or more than 8.4 units outside the camera's minX/MaxX.
            // The enemy then idles or runs again with even odds.
            if(Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= distanceBack || transform.position.x >= (CameraControl.Instance.MaxX + 8.4f) ||transform.position.x <= (CameraControl.Instance.minX - 8.4f))
            {
                if(Random.Range(0,2) == 0)
                {
                    Idle();
                }else
                {
                    CallRun();
                }
            }
        }
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
        // A fresh range on every approach makes the enemy stop at varying distances from the
        // player.
        distanceAttack = Random.Range(ClampDistanceAttack[0],ClampDistanceAttack[1]);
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
            return;
        // Retreats with a one-in-three chance (0 out of 0, 1, 2), otherwise idles.
        if (Random.Range(0, 3) == 0)
        {
            MoveBack();
        }
        else
        {
            Idle();
        }
    }
    void MoveBack()
    {
        if (enemyState == EnemyState.die)
            return;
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
            return;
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
        // The random pause before ChangeIsAttack is drawn between ClampTimeAttack[0] and [1]. Hits
        // and death cancel it.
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
            return;
        // If the player left the range during idle, the attack is skipped and the enemy runs again
        // without clearing isAttack.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            enemyState = EnemyState.attack;
            animator.Play("Skill1", 0, 0);
            isAttack = false;
        }else
        {
            CallRun();
        }
    }
    /// <summary>
    /// Falls only when isFall is set and the enemy is neither retreating nor dead. hp at or below
    /// zero leads to die instead.
    /// </summary>
    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall,isCreat);

        Transform effect = PoolManager.Pools["effect"].Spawn("EffHit");
        effect.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        effect.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
        else
        if (isFall && enemyState != EnemyState.moveback && enemyState != EnemyState.die)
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

        Transform effect = PoolManager.Pools["effect"].Spawn("EffHit");
        effect.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        // This overload gives the effect a random z rotation of 0 to 359 degrees rather than
        // facing it away from the player.
        effect.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        if (hp <= 0)
        {
            die();
        }
        else
        if (enemyState == EnemyState.moveback || enemyState == EnemyState.run || enemyState == EnemyState.idle)
        {
            enemyState = EnemyState.hit;
            animator.Play("Behit", 0, 0);
            rbody.velocity = new Vector3(Mathf.Sign(transform.position.x - PosAttack.x) * 7, 0, 0);
            CancelInvoke();
        }
    }
    public override void die()
    {
        base.die();
        // Plays Die0 or Die1 at random. Setting enemyState to die afterwards makes the die guards
        // in the state methods return early.
        animator.Play("Die"+Random.Range(0,2), 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
    }
    public override void DieCall()
    {
        base.DieCall();
        animator.Play("Die" + Random.Range(0, 2), 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
    }
    /// <summary>
    /// Clears knockback, then attacks if isAttack is set, idles when the player is within
    /// distanceAttack, and otherwise runs.
    /// </summary>
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        rbody.velocity = Vector3.zero;
        if (isAttack)
        {
            CallAttack();
        }else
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
