/*
 * Runs a ground enemy that walks toward the player, fires a volley of pooled bullets, then either
 * waits or walks again. Init rolls a random attack range and picks the shield's collision layer
 * from the map mode. DoUpdate moves the enemy only while it is in the run state. OutRun, OutIdle,
 * OutAttack and OutHit choose the next state, and nearly every state change returns early once the
 * state is die. Each volley's bullets are kept in bl so that die and DieCall can disable them.
 */
using System.Collections.Generic;
using UnityEngine;

public class E7Control : EnemyBase
{
    public float speed;
    public Transform[] PosAttack;
    float distanceAttack;
    public GameObject Shield;
    /// <summary>
    /// A two-element range, read as [0] minimum and [1] maximum. Init and CallRun roll the
    /// horizontal distance to the player at which an attack starts from it.
    /// </summary>
    public float[] ClampDistanceAttack;
    /// <summary>
    /// The same two-element form, giving the random delay in seconds that Idle waits before
    /// ChangeIsAttack runs.
    /// </summary>
    public float[] ClampTimeAttack;
    /// <summary>
    /// Holds the bullets of the latest volley only, because CallBullet clears the list before it
    /// spawns a new one.
    /// </summary>
    public List<BulletR7Control> bl;

    public override void Init(float Pos,int l)
    {
        base.Init(Pos, l);
        distanceAttack = Random.Range(ClampDistanceAttack[0],ClampDistanceAttack[1]);
        Transform effect = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffInit");
        effect.localScale = ScaleInit;
        effect.transform.position = transform.position;
        bl = new List<BulletR7Control>();
        // Easy and normal put the shield on the same "edie" layer that a dead enemy uses. Hard
        // uses "attackPl", and any other mode uses "attackPlDash".
        if(WaveInfo.Instace.modeMap == "normal"|| WaveInfo.Instace.modeMap == "easy")
            Shield.layer = LayerMask.NameToLayer("edie");
        else if (WaveInfo.Instace.modeMap == "hard")
            Shield.layer = LayerMask.NameToLayer("attackPl");
        else
            Shield.layer = LayerMask.NameToLayer("attackPlDash");
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // The sign of right.x turns the fixed -x step toward the player. At yaw 180, right.x
            // is -1, so the step is +speed·dt. That is the facing chosen when the player is on the
            // right.
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
    }
    void OutRun()
    {
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 180);
        else
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 0);
        // Facing is set again before the range check, so the attack animation starts while the
        // enemy faces the player.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            CallAttack();
        }
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        // Called by name after the delay. OutIdle only starts an attack once isAttack is true.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        if (isAttack)
            CallAttack();
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.run;
        animator.Play("Run",0,0);
        // Each new run rolls a new attack range, so the stopping distance changes from one
        // approach to the next.
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 180);
        else
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 0);
    }
    void CallAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        // Clearing isAttack here means the next idle has to wait for its delay again before
        // OutIdle can attack.
        isAttack = false;
        enemyState = EnemyState.attack;
        animator.Play("Skill1",0,0);
    }
    void CallBullet()
    {
        if (enemyState == EnemyState.die)
            return;
        // Any bullets from the previous volley drop out of tracking here, so death disables only
        // this volley.
        bl.Clear();
        for (int i = 0; i < PosAttack.Length; i++)
        {
            Transform bullet = PathologicalGames.PoolManager.Pools["enemy"].Spawn("BulletE7");
            bullet.GetComponent<BulletR7Control>().Init(PosAttack[i], this);
            bl.Add(bullet.GetComponent<BulletR7Control>());
        }
    }
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        // Clears any knockback velocity before the enemy starts running again.
        rbody.velocity = Vector3.zero;
        CallRun();
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        // The first term is positive only when the player is on the side the enemy faces. Example:
        // the enemy is at x=10 and the player at x=7, with right.x=1, so 3·1>0. If distanceAttack
        // is 5, then 3≤5 and the enemy goes Idle. If the player is behind it or out of range,
        // CallRun turns it and walks.
        if ((transform.position.x - PlayerControl.Instance.transform.position.x) * Mathf.Sign(transform.right.x) > 0
            && Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            Idle();
        }
        else
        {
            CallRun();
        }
    }
    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall, isCreat);
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 1.15f, 0)
            + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        // Points the flash away from the player. An enemy to the right of the player gets
        // right=(1,0).
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        if (hp <= 0)
            die();
    }

    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 1.15f, 0)
            + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        if (hp <= 0)
            die();
    }

    public override void die()
    {
        base.die();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die",0,0);
        // Bullets are disabled from the last entry to the first.
        if (bl != null&&bl.Count>0)
        {
            for(int i = bl.Count - 1; i >= 0; i--)
            {
                bl[i].DisableAll();
            }
        }
        // Stops a pending ChangeIsAttack from firing after death.
        CancelInvoke();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        if (bl != null && bl.Count > 0)
        {
            for (int i = bl.Count - 1; i >= 0; i--)
            {
                bl[i].DisableAll();
            }
        }
        CancelInvoke();
    }
}
