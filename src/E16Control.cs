/*
 * Drives a melee enemy that walks to the player, strikes when close, and sometimes backs off
 * before coming again. It also has a coroutine that spawns E15 enemies every 0.2 seconds while it
 * runs. DoUpdate moves the body each frame according to the inherited enemyState. The Out methods
 * pick the next state, and CallRun, MoveBack, Idle and the attack methods enter one while turning
 * to face the player. Idle schedules ChangeIsAttack, and OutIdle and OutHit read isAttack to
 * decide whether to strike. Hits and death cancel pending invokes and the summon chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class E16Control : EnemyBase {
    public float speed;
    /// <summary>
    /// distanceAttack is rolled from ClampDistanceAttack on Init and on each CallRun, and
    /// distanceBack from ClampDistanceBack on each MoveBack. Both are compared with horizontal
    /// distance to the player only.
    /// </summary>
    float distanceAttack = 0, distanceBack = 0;
    /// <summary>
    /// Each array is read at indices 0 and 1 as the min and max passed to Random.Range, so each
    /// needs at least two elements.
    /// </summary>
    public float[] ClampDistanceAttack, ClampDistanceBack, ClampTimeAttack;
    public override void Init(float Pos,int l)
	{
		base.Init(Pos,l);
        
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);

        Transform effect = PoolManager.Pools ["effect"].Spawn ("EffInit");
        effect.localScale = ScaleInit;
        effect.position = transform.position;
    }

    protected override void DoUpdate()
	{
		base.DoUpdate ();
        if (enemyState == EnemyState.run)
        {
            // transform.right.x is -1 when facing y=180 and 1 at y=0, so this step heads toward
            // the player the facing was aimed at. Facing 180 with speed 3 and a 0.02 s frame adds
            // +0.06 to x.
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }else if (enemyState == EnemyState.moveback)
        {
            // Retreat re-aims at the player every frame so that the +1 step below, scaled by
            // right.x, moves away from them. When both x values are equal, the facing is left as
            // it was.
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
	}
    /// <summary>
    /// While running, it turns to the player and attacks once within distanceAttack. While
    /// retreating, it stops once distanceBack away or more than 8.4 units past either camera bound,
    /// then idles or runs with even odds, since Random.Range(0, 2) yields 0 or 1.
    /// </summary>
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
                CallAttack1();
            }
        }
        else if (enemyState == EnemyState.moveback)
        {
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= distanceBack || transform.position.x >= (CameraControl.Instance.MaxX + 8.4f) || transform.position.x <= (CameraControl.Instance.minX - 8.4f))
            {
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
            return;
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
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
    /// <summary>
    /// Stops any summon chain, then retreats with a one-in-three chance (0 out of 0, 1, 2) and
    /// otherwise idles.
    /// </summary>
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        StopCallE();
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
        // The random delay from ClampTimeAttack is the pause before ChangeIsAttack runs.
        // CancelInvoke in the hit and death paths drops it.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        if (isAttack)
        {
            if (Random.Range(0,2) == 0)
            {
                CallAttack1();
            }else
            {
                CallAttack2();
            }
        }
    }
    void CallAttack1()
    {
        if (enemyState == EnemyState.die)
            return;
        // Attack1 is range-checked. If the player is beyond distanceAttack it runs again instead
        // and leaves isAttack unchanged.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            enemyState = EnemyState.attack;
            animator.Play("Skill2", 0, 0);
            isAttack = false;
        }
        else
        {
            CallRun();
        }
    }
    /// <summary>
    /// Unlike CallAttack1, this attack plays at any distance.
    /// </summary>
    void CallAttack2()
    {
        if (enemyState == EnemyState.die)
            return;
        isAttack = false;
        enemyState = EnemyState.attack;
        animator.Play("Skill3", 0, 0);
    }
    /// <summary>
    /// Each pass waits 0.2 s and spawns an E15 from the enemy pool at this position. The launch
    /// vector has x from -6 to 5 and y from 5 to 9, because integer Random.Range excludes its max,
    /// and the spawn gets this enemy's level. The coroutine then restarts itself by name, repeating
    /// until StopCoroutine("CallE").
    /// </summary>
    IEnumerator CallE()
    {
        yield return new WaitForSeconds(0.2f);
        Transform minion = PoolManager.Pools["enemy"].Spawn("E15");
        minion.GetComponent<EnemyBase>().Init(transform.position, new Vector3(Random.Range(-6, 6), Random.Range(5, 10), 0),level);
        StartCoroutine("CallE");
    }
    void StartCallE()
    {
        // Stopping first keeps a single chain running.
        StopCallE();
        StartCoroutine("CallE");
    }
    void StopCallE()
    {
        StopCoroutine("CallE");
    }
	/// <summary>
	/// Knockdown applies only with isFall set and when the enemy is neither retreating nor dead. It
	/// zeroes velocity and cancels invokes and summons.
	/// </summary>
	public override void hit(float value,bool isFall,bool isCreat){
        base.hit(value, isFall,isCreat);

        Transform effect = PoolManager.Pools["effect"].Spawn("EffHit");
        effect.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        // Points the effect away from the player. Mathf.Sign returns 1 when the difference is
        // zero.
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
            StopCallE();
        }
    }
    /// <summary>
    /// Only run, idle and moveback are interrupted, so attack, fall and hit animations continue.
    /// Knockback is 7 along x, away from the attack point: an enemy at x=2 hit from x=5 gets
    /// Sign(-3)*7 = -7.
    /// </summary>
    public override void hit(float value, Vector3 PosAttack,bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);

        Transform effect = PoolManager.Pools["effect"].Spawn("EffHit");
        effect.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        effect.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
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
            StopCallE();
        }
    }
    public override void die()
    {
        base.die();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        CancelInvoke();
        StopCallE();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        CancelInvoke();
        StopCallE();
    }
    /// <summary>
    /// Clears the knockback velocity, then resumes. A pending attack goes through OutIdle, a player
    /// within distanceAttack leads to Idle, and anything else to CallRun.
    /// </summary>
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        rbody.velocity = Vector3.zero;
        if (isAttack)
        {
            OutIdle();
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
