using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// First boss: walks at the player, strikes with Skill1 when close or fires BulletBoss1 shots from
/// PosAttack with Skill2 (event CallBullet), and idles a random time between attacks. Freezes time on
/// entry like the other bosses and drives the boss HP bar.
/// </summary>
public class Boss1Control : EnemyBase
{
    public float speed;
    public float[] LimitDistanceAttack;
    public float[] LimitTimeAttack;
    public Transform PosAttack;
    public List<BulletBoss1Control> ListBl;
    private float distanceAttack;
    /// <summary>1 melee (needs the player within distanceAttack), 2 shots.</summary>
    private int currentAttack;

    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        distanceAttack = Random.Range(LimitDistanceAttack[0], LimitDistanceAttack[1]);
        currentAttack = 1;
        ListBl = new List<BulletBoss1Control>();
        GameManager.Instance.bosHp.gameObject.SetActive(true);
        // Paused until the boss banner gives time back, as Boss2 and Boss3 do.
        Time.timeScale = 0;
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            transform.position += new Vector3(-transform.right.x, 0, 0) * speed * Time.smoothDeltaTime;
        }
    }
    void FacePlayer()
    {
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    void OutRun()
    {
        if (enemyState != EnemyState.run)
            return;
        FacePlayer();
        if (currentAttack != 1 || Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            CallAttack();
        }
    }
    void OnRun()
    {
        FacePlayer();
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
    }
    void OnIdle()
    {
        FacePlayer();
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        Invoke("ChangeIsAttack", Random.Range(LimitTimeAttack[0], LimitTimeAttack[1]));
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
        FacePlayer();
        if (currentAttack == 1 && Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) > distanceAttack)
        {
            OnRun();
            return;
        }
        enemyState = EnemyState.attack;
        animator.Play("Skill" + currentAttack, 0, 0);
        isAttack = false;
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        currentAttack = Random.Range(1, 3);
        OnIdle();
    }
    void CallBullet()
    {
        if (enemyState == EnemyState.die)
            return;
        BulletBoss1Control b = PoolManager.Pools["enemy"].Spawn("BulletBoss1").GetComponent<BulletBoss1Control>();
        b.Init(PosAttack, this);
        ListBl.Add(b);
    }
    /// <summary>Every hit, either kind: the gear's boss damage on top, the HP bar, a spark; death at 0.</summary>
    protected override void TakeDamage(float value, bool isCreat)
    {
        base.TakeDamage(value * (1 + PlayerControl.Instance.rtValue.DamageBoss / 100), isCreat);
        GameManager.Instance.bosHp.Change(hp, OriHp);
        Transform t = PoolManager.Pools["effect"].Spawn("EffHit");
        t.position = transform.position + new Vector3(0, 1.8f, 0) + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f));
        t.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    void EndLife()
    {
        CancelInvoke();
        gameObject.layer = LayerMask.NameToLayer("edie");
        for (int i = ListBl.Count - 1; i >= 0; i--)
        {
            ListBl[i].DisableObj();
        }
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
    }
    public override void die()
    {
        bool dead = enemyState == EnemyState.die;
        base.die();
        if (!dead) EndLife();
    }
    public override void DieCall()
    {
        base.DieCall();
        EndLife();
    }
}
