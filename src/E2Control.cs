/*
 * Drives a ranged enemy that paces inside the camera area and fires BulletE2 projectiles. DoUpdate
 * moves it while running and turns it before either camera edge. OutRun randomly reverses or
 * attacks, OutAttack returns to running, and OutHit attacks or idles depending on isAttack.
 * CallBullet spawns each projectile at PosAttack and records it in ListBl.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class E2Control : EnemyBase {
    public float speed;
    public float[] ClampTimeAttack;
    /// <summary>
    /// Recreated empty by Init(float, int). CallBullet appends every bullet it spawns.
    /// </summary>
    public List<BulletE2> ListBl;
    public Transform PosAttack;
    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        ListBl = new List<BulletE2>();
        Transform effect = PoolManager.Pools ["effect"].Spawn ("EffInit");
        effect.localScale = ScaleInit;
        effect.position = transform.position;
    }
    protected override void DoUpdate()
	{
		base.DoUpdate ();
        if (enemyState == EnemyState.run)
        {
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
            // Turns within ScreenWidth of either camera bound. At minX + ScreenWidth while facing
            // 0 it switches to 180, and at MaxX - ScreenWidth while facing 180 it switches to 0.
            // With minX 0 and ScreenWidth 10, the left turn happens at x <= 10.
            if (transform.position.x <= CameraControl.Instance.minX + GameManager.Instance.ScreenWidth && transform.eulerAngles.y == 0)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }else
            if(transform.position.x >= CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth)
            {
                if (transform.eulerAngles.y == 180)
                {
                    transform.eulerAngles = new Vector2(0, 0);
                }
            }
        }
	}
    /// <summary>
    /// Each run step flips direction with a one-in-three chance and, independently, starts an
    /// attack with a one-in-four chance.
    /// </summary>
    void OutRun()
    {
        if (enemyState == EnemyState.run)
        {
            if (Random.Range(0, 3) == 0)
            {
                if (transform.eulerAngles.y == 0)
                {
                    transform.eulerAngles = new Vector2(0, 180);
                }
                else
                {
                    transform.eulerAngles = new Vector2(0, 0);
                }
            }
            if (Random.Range(0, 4) == 0)
            {
                CallAttack();
            }
        }
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        CallRun();
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        // Waits a random time from ClampTimeAttack before ChangeIsAttack. Hits and death cancel
        // it.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        if (isAttack)
        {
            CallAttack();
        }
    }
    /// <summary>
    /// No range check, so the attack plays wherever the player is.
    /// </summary>
    void CallAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.attack;
        animator.Play("Skill1", 0, 0);
        isAttack = false;
    }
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
    /// <summary>
    /// Here PosAttack is the parameter holding the attacker's position, not the muzzle Transform
    /// field. Knockback is 7 along x, away from that point.
    /// </summary>
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        base.hit(value, PosAttack, isCreat);

        Transform effect = PoolManager.Pools["effect"].Spawn("EffHit");
        effect.position = transform.position + new Vector3(0, 0.35f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        effect.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        if (hp <= 0)
        {
            die();
        }
        else if (enemyState == EnemyState.moveback || enemyState == EnemyState.run || enemyState == EnemyState.idle)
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
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
    }
    /// <summary>
    /// Does nothing once dead. Otherwise it hands the muzzle transform, this enemy and its damage
    /// to the bullet, and places the EffFireE2 effect at the bullet.
    /// </summary>
    public void CallBullet()
    {
        if (enemyState == EnemyState.die)
            return;
        Transform bullet = PoolManager.Pools ["enemy"].Spawn ("BulletE2");
        bullet.GetComponent<BulletE2> ().Init (PosAttack, this, damage);
        ListBl.Add (bullet.GetComponent<BulletE2> ());
        PoolManager.Pools ["effect"].Spawn ("EffFireE2").position = bullet.position;
    }
    public override void DieCall()
    {
        base.DieCall();
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
    }
    /// <summary>
    /// Clears knockback, then attacks if isAttack is set. Otherwise it idles, which schedules the
    /// next ChangeIsAttack.
    /// </summary>
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        rbody.velocity = Vector3.zero;
        if (isAttack)
        {
            CallAttack();
        }
        else
        {
            Idle();
        }
    }
}
