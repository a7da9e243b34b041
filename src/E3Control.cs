/*
 * Drives a ranged enemy as a state machine on enemyState. It runs toward the player until it is
 * within a randomly drawn attack distance, then plays the animation named by nameAni. After an
 * attack it retreats one time in three and otherwise idles until a timed Invoke of ChangeIsAttack.
 * DoUpdate moves the enemy each frame, while the Out* and Call* methods switch states and re-roll
 * the distances. CallBullet and CallBullet1 spawn pooled bullets at PosAttack and record them in
 * ListBl, and die and DieCall disable every recorded bullet.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class E3Control : EnemyBase
{
    /// <summary>
    /// Horizontal speed in units per second, shared by run and moveback.
    /// </summary>
    public float speed;
    public string nameAni;
    public Transform PosAttack;
    /// <summary>
    /// Bullets spawned by this enemy. CallBullet and CallBullet1 add entries, and die and DieCall
    /// disable each one.
    /// </summary>
    public List<BulletE3Control> ListBl;
    /// <summary>
    /// Each Clamp array is a [min, max] pair passed to Random.Range, so indices 0 and 1 must exist.
    /// ClampDistanceAttack bounds distanceAttack, ClampDistanceBack bounds distanceBack, and
    /// ClampTimeAttack bounds the idle delay before ChangeIsAttack.
    /// </summary>
    public float[] ClampDistanceAttack;
    public float[] ClampDistanceBack;
    public float[] ClampTimeAttack;
    /// <summary>
    /// Horizontal gap to the player at or below which an attack may start. It is drawn again in
    /// Init and in every CallRun.
    /// </summary>
    private float distanceAttack;
    /// <summary>
    /// Horizontal gap at or beyond which a retreat ends. MoveBack draws it.
    /// </summary>
    private float distanceBack;
    public override void Init(float Pos,int l)
    {
        base.Init(Pos,l);
        // Spawns the pooled entry effect at the enemy's position, scaled by ScaleInit.
        Transform effect = PoolManager.Pools["effect"].Spawn("EffInit");
        effect.localScale = ScaleInit;
        effect.position = transform.position;
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState== EnemyState.run)
        {
            // A y rotation of 180 makes transform.right.x equal -1, so the step goes toward +x; a
            // rotation of 0 gives right.x 1 and a step toward -x. Because the facing points at the
            // player, run closes in. Example: enemy at x=5, player at x=2, rotation 0, so the step
            // is -speed*dt.
            transform.position += new Vector3(-1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }else if(enemyState== EnemyState.moveback)
        {
            // Facing is refreshed every frame while retreating, so the enemy keeps looking at the
            // player. When the x values are equal, the previous rotation is kept.
            if (transform.position.x < PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else if (transform.position.x > PlayerControl.Instance.transform.position.x)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            // This step has the opposite sign to the run step, so the enemy backs away from the
            // player while still facing them.
            transform.position += new Vector3(1, 0, 0) * speed * transform.right.x * Time.smoothDeltaTime;
        }
    }
    /// <summary>
    /// Re-faces the player, then checks whether to leave run or moveback. Any other state is left
    /// unchanged.
    /// </summary>
    void OutRun()
    {
        if(enemyState== EnemyState.run)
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
            // The retreat ends once the enemy is distanceBack from the player, or more than 8.4
            // units past the camera's MaxX or minX.
            if((Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x))>= distanceBack || transform.position.x >= CameraControl.Instance.MaxX + 8.4f|| transform.position.x <= CameraControl.Instance.minX - 8.4f)
            {
                // Random.Range with int arguments excludes the maximum, so this returns 0 or 1.
                // Idling and running again are equally likely.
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
    /// <summary>
    /// Enters run and restarts the Run animation from its first frame. It also draws a fresh attack
    /// distance, so each approach stops at a different range.
    /// </summary>
    void CallRun()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.run;
        animator.Play("Run",0,0);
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
        // Int Random.Range(0, 3) returns 0, 1 or 2. An attack is followed by a retreat one time in
        // three and by idle the other two.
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
        // distanceBack is drawn before the state changes, so OutRun has a threshold as soon as
        // moveback begins.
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
        // Schedules ChangeIsAttack by name after a random delay within ClampTimeAttack. Hits that
        // stagger or knock down, and death, cancel it through CancelInvoke.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        // Starts an attack only once isAttack is set; otherwise the enemy stays idle.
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
        // Range is checked again because the player may have moved. If the player is out of range,
        // a new approach starts instead.
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            enemyState = EnemyState.attack;
            animator.Play(nameAni, 0, 0);
            // Clearing isAttack stops OutIdle and OutHit from attacking again until the flag is
            // set once more.
            isAttack = false;
        }
        else
        {
            CallRun();
        }
    }

    void OutHit()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        // Stops the knockback velocity set by the positional hit before choosing the next state.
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
    void CallBullet()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        Transform tr = PoolManager.Pools["enemy"].Spawn("BulletE3");
        tr.GetComponent<BulletE3Control>().Init(PosAttack, PosAttack.eulerAngles,this, damage);
        ListBl.Add(tr.GetComponent<BulletE3Control>());
    }
    /// <summary>
    /// Fires a three-bullet spread: one along PosAttack's rotation and two tilted +7 and -7 degrees
    /// about z.
    /// </summary>
    void CallBullet1()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        Transform tr = PoolManager.Pools["enemy"].Spawn("BulletE3");
        tr.GetComponent<BulletE3Control>().Init(PosAttack, PosAttack.eulerAngles, this, damage);
        ListBl.Add(tr.GetComponent<BulletE3Control>());
        Transform tr1 = PoolManager.Pools["enemy"].Spawn("BulletE3");
        tr1.GetComponent<BulletE3Control>().Init(PosAttack, PosAttack.eulerAngles+new Vector3(0,0,7), this, damage);
        ListBl.Add(tr1.GetComponent<BulletE3Control>());
        Transform tr2 = PoolManager.Pools["enemy"].Spawn("BulletE3");
        tr2.GetComponent<BulletE3Control>().Init(PosAttack, PosAttack.eulerAngles-new Vector3(0, 0, 7), this, damage);
        ListBl.Add(tr2.GetComponent<BulletE3Control>());
    }
    public override void hit(float value,bool isFall,bool isCreat)
    {
        base.hit(value,isFall,isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        // Places the hit effect 0.35 above the pivot, with up to 0.15 of random jitter on x and y.
        point.position = transform.position + new Vector3(0f, 0.35f, 0f) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        // The sign of enemy x minus player x points the effect away from the player; equal x gives
        // +1.
        point.right = new Vector3(
            Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x),0 , 0);
        if (hp <= 0f)
        {
            die();
        }
        else if (isFall&&enemyState!=EnemyState.fall&&enemyState!=EnemyState.die)
        {
            enemyState = EnemyState.fall;
            animator.Play("Knockdown", 0, 0);
            rbody.velocity = Vector3.zero;
            CancelInvoke();
        }
    }
    public override void hit(float value, Vector3 PosAttack,bool isCreat)
    {
        base.hit(value,PosAttack, isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        point.position = transform.position + new Vector3(0f, 0.35f, 0f) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        // Integer Random.Range gives a whole-degree z rotation from 0 to 359.
        point.eulerAngles =new Vector3(0f, 0f, Random.Range(0, 360));
        if (hp <= 0f)
        {
            die();
        }
        else if(enemyState==EnemyState.moveback|| enemyState == EnemyState.run||enemyState==EnemyState.idle)
        {
            enemyState = EnemyState.hit;
            animator.Play("Behit", 0, 0);
            // Knockback of 7 units per second along x, away from PosAttack. OutHit later sets it
            // back to zero.
            rbody.velocity = new Vector3(Mathf.Sign(transform.position.x - PosAttack.x) * 7, 0, 0);
            CancelInvoke();
        }
    }
    public override void die()
    {
        base.die();
        // Moves the object to the edie layer.
        gameObject.layer = LayerMask.NameToLayer("edie");
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
        if (ListBl.Count > 0)
        {
            // Iterating from the end keeps the indices valid even if DisableObj removes the bullet
            // from ListBl.
            for(int i = ListBl.Count - 1; i >= 0; i--)
            {
                ListBl[i].DisableObj();
            }
        }
    }
    public override void DieCall()
    {
        base.DieCall();
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
        CancelInvoke();
        if (ListBl.Count > 0)
        {
            for (int i = ListBl.Count - 1; i >= 0; i--)
            {
                ListBl[i].DisableObj();
            }
        }
    }
}
