/*
 * Runs a ranged enemy that keeps its distance from the player. It backs away when the player is
 * closer than minDistanceAttack, closes in when the player is 10 or more units away, and fires
 * only between those two distances. DoUpdate turns the enemy toward the player and moves it while
 * it runs. DoUpdate also bounds its x near the camera every frame. CallRun picks the direction by
 * flipping the sign of speed. OutIdle, OutRun, OutAttack and OutHit choose between running, idling
 * and CallAttack, which checks the distance again before it plays the attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class E9Control : EnemyBase
{
    public float speed;
    public float[] ClampTimeAttack;
    /// <summary>
    /// The inner limit of the firing band. A player closer than this makes the enemy retreat, and
    /// the outer limit is the fixed 10 in CallAttack.
    /// </summary>
    public float minDistanceAttack;
    public List<BulletE9Control> ListBl;
    public Transform PosAttack;
    public override void Init(float Pos, int l)
    {
        base.Init(Pos,l);
        ListBl = new List<BulletE9Control>();
        Transform effect = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffInit");
        effect.localScale = ScaleInit;
        effect.transform.position = transform.position;
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // Facing is updated every frame while running, not only when the run starts.
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else
            if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            // Moves by +speed·right.x. If the enemy faces right (yaw 180, right.x=-1) with
            // speed=-3, the step is +3·dt toward the player. With speed=+3 it backs away.
            transform.position += new Vector3(1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        // Bounds x by the camera's x plus and minus ScreenWidth in every state. OutRun treats x
        // lying on either bound as a reason to stop running and attack.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x+GameManager.Instance.ScreenWidth, Camera.main.transform.position.x-GameManager.Instance.ScreenWidth),transform.position.y,transform.position.z);
    }
    void OutIdle()
    {
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) < minDistanceAttack)
        {
            CallRun();
        }
        else
        if (isAttack)
            CallAttack();
    }
    void OutRun()
    {
        // Running ends in an attack attempt once the enemy is far enough away, is 8.4 past the
        // camera's MaxX or minX, or sits on a camera bound. CallAttack may still send it back to
        // running.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x)>=minDistanceAttack || transform.position.x>= CameraControl.Instance.MaxX+8.4f|| transform.position.x <= CameraControl.Instance.minX-8.4f
            || Mathf.Approximately(transform.position.x, Camera.main.transform.position.x+GameManager.Instance.ScreenWidth)
            || Mathf.Approximately(transform.position.x, Camera.main.transform.position.x - GameManager.Instance.ScreenWidth))
        {
            CallAttack();
        }
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
            return;
        // Sets the sign of speed for DoUpdate. Example with minDistanceAttack=4: at distance 2,
        // speed becomes positive and the enemy retreats. At distance 12, speed becomes negative
        // and it approaches. At distance 6, speed keeps its previous sign.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= minDistanceAttack)
        {
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= 10)
                speed = -Mathf.Abs(speed);
        }
        else
        speed = Mathf.Abs(speed);
        enemyState = EnemyState.run;
        animator.Play("Run",0,0);
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
    }
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 180);
        }
        else
        if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector2(0, 0);
        }
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= minDistanceAttack)
        {
            Idle();
        }
        else
        {
            CallRun();
        }
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.idle;
        animator.Play("Idle", 0, 0);
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void CallAttack()
    {
        if (enemyState == EnemyState.die)
            return;
        // Cancels a pending ChangeIsAttack on every call, including calls that fall back to
        // CallRun.
        CancelInvoke();
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= minDistanceAttack)
        {
            // Fires only when minDistanceAttack ≤ distance < 10. Example: with a minimum of 4, a
            // distance of 7 plays "Skill1", while 12 or 2 sends the enemy running.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) < 10)
            {
                animator.Play("Skill1");
                enemyState = EnemyState.attack;
                isAttack = false;

            }
            else
            {
                CallRun();
            }
        }
        else
        {
            CallRun();
        }
    }
    void CallBullet()
    {
        if (enemyState == EnemyState.die)
            return;
        Transform bullet = PathologicalGames.PoolManager.Pools["enemy"].Spawn("BulletE9");
        bullet.GetComponent<BulletE9Control>().Init(PosAttack, this);
    }
    /// <summary>
    /// Disables only the first entry of ListBl, and only when the list is not empty.
    /// </summary>
    void DisableBullet()
    {
        if (ListBl.Count > 0)
        {
            ListBl[0].Disable();
        }
    }
    public override void hit(float value, bool isFall, bool isCreat)
    {
        base.hit(value, isFall, isCreat);
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 0.8f, 0)
                       + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        if (hp <= 0)
            die();
        else
        if (isFall && enemyState != EnemyState.die && enemyState != EnemyState.attack)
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
        Transform flash = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        flash.position = transform.position + new Vector3(0, 0.8f, 0) 
                       +new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        flash.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0);
        if (hp <= 0)
            die();
        else
        if (enemyState == EnemyState.moveback ||
            enemyState == EnemyState.run ||
            enemyState == EnemyState.idle)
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
        gameObject.layer = LayerMask.NameToLayer("edie");
        // The integer range excludes 2, so this plays "Die0" or "Die1".
        animator.Play("Die" + Random.Range(0, 2), 0, 0);
        if (ListBl.Count > 0)
        {
            ListBl[0].Disable();
        }
        CancelInvoke();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die" + Random.Range(0, 2), 0, 0);
        if (ListBl.Count > 0)
        {
            ListBl[0].Disable();
        }
        CancelInvoke();
    }
    void OutHit()
    {
        if (enemyState == EnemyState.die)
            return;
        rbody.velocity = Vector3.zero;
        // After a hit, the enemy idles if it is already at firing distance or beyond. Otherwise it
        // runs, and CallRun sets speed positive so the enemy backs away.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= minDistanceAttack)
        {
            Idle();
        }
        else
        {
            CallRun();
        }
    }
}
