/*
 * Drives a flying enemy placed at height 2. It patrols at half speed and turns so it keeps passing
 * over the player. When the player is ahead within MaxDistanceCallAttack, it idles for DelayAttack
 * and then dives at a point 0.7 above the player. The dive ends in die() when the enemy reaches
 * that point or touches a Player-tagged collider, which also deals damage. die despawns the object
 * through Des1 and leaves an effect. Hits only reduce health and never cause a stagger.
 */
using PathologicalGames;
using UnityEngine;

public class E5Control : EnemyBase
{
    /// <summary>
    /// Seconds spent in idle before CallAnimAttack runs.
    /// </summary>
    public float DelayAttack;
    /// <summary>
    /// Below this horizontal gap the enemy keeps its heading, so it overshoots the player before
    /// turning back.
    /// </summary>
    public float MinDistanceAttack;
    public float speed;
    /// <summary>
    /// The gap under which an enemy heading toward the player stops to prepare a dive.
    /// </summary>
    public float MaxDistanceCallAttack;
    /// <summary>
    /// Its center.y and size define the contact box tested during the dive.
    /// </summary>
    public BoxCollider _box;
    /// <summary>
    /// Dive destination, fixed when the attack begins.
    /// </summary>
    Vector3 TargetPos;
    public override void Init(float Pos,int l)
    {
        base.Init(Pos,l);
        // Forces a height of 2 whatever the spawn height; x comes from Pos.
        transform.position = new Vector3(Pos, 2, 0);
        
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();

        if (enemyState == EnemyState.run)
        {
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) >= MinDistanceAttack)
            {
                // A positive product means the player lies in the direction of travel (-right.x).
                // Example: with MinDistanceAttack 3 and MaxDistanceCallAttack 8, a player 5 ahead
                // triggers Idle, while a player 10 ahead lets the enemy keep flying.
                if ((transform.position.x - PlayerControl.Instance.transform.position.x) * transform.right.x>0&&Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x)<MaxDistanceCallAttack)
                {
                    Idle();
                    return;
                }
                // Otherwise turns to face the player.
                if (transform.position.x > PlayerControl.Instance.transform.position.x)
                {
                    transform.eulerAngles = Vector3.zero;
                }
                else if(transform.position.x < PlayerControl.Instance.transform.position.x)
                {
                    transform.eulerAngles = new Vector3(0,180,0);
                }
            }
            // Patrol moves at half speed along the facing.
            transform.position += new Vector3(-transform.right.x, 0, 0) * speed*0.5f * Time.smoothDeltaTime;
        }
        else if(enemyState==EnemyState.attack)
        {
            // The dive moves at full speed straight toward TargetPos.
            transform.position=Vector3.MoveTowards(transform.position, TargetPos, speed * Time.deltaTime);
            // Arrival means the remaining distance is less than one frame's step.
            if (Vector3.Distance(transform.position, TargetPos) < speed * Time.deltaTime)
            {
                die();
            }
            Collider[] hit;
            // The box sits at the enemy's position raised by the collider's center y, with
            // half-extents of size/2 and no rotation. The mask 256 selects only layer 8.
            hit = Physics.OverlapBox(new Vector3(transform.position.x,transform.position.y+_box.center.y,transform.position.z), _box.size / 2, Quaternion.identity, 256);
            if (hit.Length > 0)
            {
                for (int i = 0; i < hit.Length; i++)
                {
                    if (hit[i].GetComponent<Collider>().gameObject.tag == "Player")
                    {
                        PlayerControl.Instance.hit(damage);
                        die();
                    }
                }
            }
        }
    }
    void Idle()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        animator.Play("Idle", 0, 0);
        enemyState = EnemyState.idle;
        Invoke("CallAnimAttack", DelayAttack);
    }
    void OnRun()
    {
        
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);
    }
    void CallAnimAttack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        // Dives only if the player is ahead in the travel direction. Mathf.Sign returns 1 for 0,
        // so equal x counts as ahead when the rotation is 0.
        if (Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x) == transform.right.x)
        {
            animator.Play("Skill1", 0, 0);
            enemyState = EnemyState.attack;
            // The target keeps the enemy's own z, so the dive stays in its plane.
            TargetPos =new Vector3(PlayerControl.Instance.transform.position.x,PlayerControl.Instance.transform.position.y+0.7f,transform.position.z);
        }
        else
        {
            OnRun();
        }
    }
    void Des1()
    {
        // Does nothing if the object is already inactive.
        if (gameObject.activeInHierarchy)
        {
            PoolManager.Pools["enemy"].Despawn(transform);
            PoolManager.Pools["effect"].Spawn("EffDesE5").position = transform.position;
        }
    }

    public override void hit(float value,bool isFall, bool isCreat)
    {
        base.hit(value,isFall,isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        point.position = transform.position + new Vector3(0, 0.4f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        point.right = new Vector3(
            Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        // With no stagger, a hit only matters once health runs out.
        if (hp <= 0f)
        {
            die();
        }
    }
    public override void hit(float value,Vector3 PosAttack, bool isCreat)
    {
        base.hit(value,PosAttack, isCreat);
        Transform point = PoolManager.Pools["effect"].Spawn("EffHit");
        point.position = transform.position + new Vector3(0, 0.4f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        point.right = new Vector3(
            Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0f)
        {
            die();
        }
    }
    public override void die()
    {
        base.die();
        gameObject.layer = LayerMask.NameToLayer("edie");
        CancelInvoke();
        Des1();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        CancelInvoke();
        Des1();
    }
}
