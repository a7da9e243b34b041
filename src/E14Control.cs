/*
 * Drives a ground enemy that runs at the player, strikes within a random range, then either waits
 * or backs off. Run and moveback both move along x scaled by facing, so the same speed runs toward
 * or away. OutRun ends a run with CallAttack and ends a retreat with Idle or CallRun. OutAttack
 * picks the next state at random, and Idle arms the next strike by timer. Damage itself comes from
 * EnemyBase.hit; this class adds the hit effect, the death check and one of two death animations.
 */
using UnityEngine;

public class E14Control : EnemyBase
{
    public float speed;
    private float distanceAttack;
    /// <summary>
    /// How far to retreat in moveback, rolled from ClampDistanceBack on each MoveBack.
    /// </summary>
    private float distanceBack;
    public float[] ClampDistanceAttack;
    public float[] ClampDistanceBack;
    public float[] ClampTimeAttack;
    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        // The spawn effect takes ScaleInit and the enemy's starting position.
        Transform obj_eff = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffInit");
        obj_eff.localScale = ScaleInit;
        obj_eff.position = transform.position;
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            transform.position += (new Vector3(-1, 0, 0)) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        else if (enemyState == EnemyState.moveback)
        {
            // The enemy turns every frame to keep facing the player while backing away.
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            // The opposite sign to run: facing the player on the right gives right.x -1, so x
            // shrinks and the enemy moves away.
            transform.position += (new Vector3(1, 0, 0)) * speed * transform.right.x * Time.smoothDeltaTime;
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
            // A retreat ends at distanceBack or when the enemy is more than 8.4 past either camera
            // bound, so it cannot back out of play indefinitely.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= distanceBack || transform.position.x >= CameraControl.Instance.MaxX + 8.4f || transform.position.x <= CameraControl.Instance.minX - 8.4f)
            {
                // Random.Range on ints excludes the max, so 0, 1 or 2: Idle two times in three,
                // run one time in three.
                if (Random.Range(0, 3) <= 1)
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
        // One time in three it backs off; otherwise it idles and waits for the next strike.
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
        // Delay drawn from ClampTimeAttack before ChangeIsAttack runs; OutIdle acts only once
        // isAttack is set.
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
        
        // The range is checked again because the player may have moved during idle; out of range,
        // it runs instead and isAttack stays set.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            enemyState = EnemyState.attack;
            animator.Play("Skill1", 0, 0);
            isAttack = false;
        }else
            CallRun();
    }
    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall, isCreat);
        Transform obj_eff = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        obj_eff.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        obj_eff.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);
        Transform obj_eff = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        // The horizontal jitter is -0.25 to 0.05, so sparks lean to one side, unlike the symmetric
        // spread above.
        obj_eff.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.25f, 0.05f), Random.Range(-0.15f, 0.15f));
        obj_eff.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    public override void die()
    {
        base.die();
        gameObject.layer = LayerMask.NameToLayer("edie");
        // Random.Range(0, 2) yields 0 or 1, choosing Die0 or Die1.
        animator.Play("Die" + Random.Range(0, 2), 0, 0);
        CancelInvoke();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die" + Random.Range(0, 2), 0, 0);
        CancelInvoke();
    }
}
