/*
 * Runs a ground enemy with two attack animations that spawn two different pooled bullet types.
 * Init rolls a random attack range, and DoUpdate moves the enemy only while it runs. OutRun,
 * OutIdle, OutAttack and OutHit pick the next state, and these transitions return early once the
 * state is die. The bullets are kept in ListBl and ListBl2. Death disables both lists, and a
 * knockdown disables only ListBl2.
 */
using System.Collections.Generic;
using UnityEngine;

public class E8Control : EnemyBase
{
    public float speed;
    float distanceAttack;
    public Transform[] PosAttack;
    /// <summary>
    /// Gains an entry for each bullet from CallBullet1. The list is emptied only by a new Init.
    /// </summary>
    public List<BulletE8Control> ListBl;
    /// <summary>
    /// A two-element [min, max] range for the attack distance. It is rolled again in Init, CallRun
    /// and OutAttack.
    /// </summary>
    public float[] ClampDistanceAttack;
    public float[] ClampTimeAttack;
    /// <summary>
    /// Gains an entry for each bullet from CallBullet12. Knockdown and death disable its entries.
    /// </summary>
    public List<Bullet2E8Control> ListBl2;
    public override void Init(float Pos, int l)
    {
        base.Init(Pos,l);
        distanceAttack = Random.Range(ClampDistanceAttack[0],ClampDistanceAttack[1]);
        ListBl = new List<BulletE8Control>();
        Transform effect = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffInit");
        effect.localScale = ScaleInit;
        effect.transform.position = transform.position;
        ListBl2= new List<Bullet2E8Control>();
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // The sign of right.x turns the -x step toward the player. At yaw 0, right.x is 1 and
            // the enemy moves left, which is the facing chosen when the player is on the left.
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
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            CallAttack();
        }
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
            return;
        // Unlike CallRun, idling also turns the enemy toward the player, so it faces the player
        // while it waits to attack again.
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 180);
        else
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
            transform.eulerAngles = new Vector2(0, 0);
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        // The delay is drawn from ClampTimeAttack[0] to [1]. OutIdle attacks only once isAttack is
        // set.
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
        animator.Play("Run", 0, 0);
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
        isAttack = false;
        enemyState = EnemyState.attack;
        // The integer Random.Range excludes its maximum, so this plays "Skill1" or "Skill2" with
        // equal odds.
        animator.Play("Skill" + Random.Range(1, 3), 0, 0);
    }
    void CallBullet1()
    {
        if (enemyState == EnemyState.die)
            return;
        Transform bullet = PathologicalGames.PoolManager.Pools["enemy"].Spawn("bullet1E8");
        // The first bullet type spawns at PosAttack[0] and receives this enemy's damage. The
        // second type spawns at PosAttack[1] without it.
        bullet.GetComponent<BulletE8Control>().Init(PosAttack[0], this, damage);
        ListBl.Add(bullet.GetComponent<BulletE8Control>());
    }
    void CallBullet12()
    {
        if (enemyState == EnemyState.die)
            return;
        Transform bullet = PathologicalGames.PoolManager.Pools["enemy"].Spawn("bullet2E8");
        bullet.GetComponent<Bullet2E8Control>().Init(PosAttack[1], this);
        ListBl2.Add(bullet.GetComponent<Bullet2E8Control>());
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        // A new range is rolled before the check, so the same player distance can lead to
        // different choices on different attacks.
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            Idle();
        }
        else
        if (Random.Range(0,3)==0)
        {
            CallRun();
        }
        else
        Idle();
    }

    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall, isCreat);
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 1, 0)
            + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        if (hp <= 0)
            die();
        else
        if (isFall && enemyState != EnemyState.die)
        {
            enemyState = EnemyState.fall;
            animator.Play("Knockdown", 0, 0);
            rbody.velocity = Vector3.zero;
            if (ListBl2.Count > 0)
            {
                for (int i = ListBl2.Count - 1; i >= 0; i--)
                {
                    ListBl2[i].DisableObj();
                }
            }
            CancelInvoke();
        }
    }

    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 1, 0)
            + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        // This overload has no knockdown or stagger. It shows the flash and checks for death only.
        if (hp <= 0)
            die();
    }

    public override void die()
    {
        base.die();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        // Cancelling before the bullets are disabled keeps a delayed ChangeIsAttack from running
        // on a dead enemy.
        CancelInvoke();
        if (ListBl.Count > 0)
        {
            for (int i = ListBl.Count - 1; i >= 0; i--)
            {
                ListBl[i].DisableObj();
            }
        }
        if (ListBl2.Count > 0)
        {
            for (int i = ListBl2.Count - 1; i >= 0; i--)
            {
                ListBl2[i].DisableObj();
            }
        }
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die",0,0);
        CancelInvoke();
        if (ListBl.Count > 0)
        {
            for (int i = ListBl.Count - 1; i >= 0; i--)
            {
                ListBl[i].DisableObj();
            }
        }
        if (ListBl2.Count > 0)
        {
            for (int i = ListBl2.Count - 1; i >= 0; i--)
            {
                ListBl2[i].DisableObj();
            }
        }
    }
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        rbody.velocity = Vector3.zero;
        // An attack that became ready during the hit reaction starts at once. Otherwise the enemy
        // idles when in range and runs when out of range, using the current distanceAttack.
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
