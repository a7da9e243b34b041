/*
 * Drives a hovering enemy that closes in on the player along x, waits, then dives straight down
 * and climbs back. Init holds it at height 1.45 with gravity off, and each state handler turns it
 * to face the player first. In attack, AddForceSkill drops it, OnCollisionEnter with ground
 * damages Player-tagged colliders within radius 1.5, and OutForce stops the fall and sets
 * isComback so DoUpdate lifts it again. It takes reduced damage outside attack, none during it,
 * and has an optional healing coroutine.
 */
using System.Collections;
using UnityEngine;

public class E12Control : EnemyBase
{
    public float speed;
    /// <summary>
    /// Horizontal gap to the player at which running stops; it is re-rolled from
    /// ClampDistanceAttack in Init and in each CallRun.
    /// </summary>
    private float distanceAttack;
    public float[] ClampDistanceAttack;
    public float[] ClampTimeAttack;
    /// <summary>
    /// Set by OutForce when the dive ends. While it is true in attack, DoUpdate raises the body;
    /// Init and OutAttack clear it.
    /// </summary>
    private bool isComback;
    public GameObject EffFire;

    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
        transform.position=new Vector3(Pos,1.45f,0);
        isComback = false;
        // Gravity stays off outside the dive so the enemy keeps its hover height.
        rbody.useGravity = false;
        rbody.velocity=Vector3.zero;
        EffFire.SetActive(false);
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if (enemyState == EnemyState.run)
        {
            // Steps toward the player: facing y 180 gives right.x -1, so x grows; facing y 0 gives
            // right.x 1, so x shrinks. For example, speed 3 at 60 fps moves 0.05 per frame.
            transform.position += (new Vector3(-1, 0, 0)) * speed * transform.right.x * Time.smoothDeltaTime;
        }
        if (enemyState == EnemyState.attack&&isComback)
        {
            transform.position += (new Vector3(0, 1,0)) * 7 * Time.smoothDeltaTime;
        }
    }
    /// <summary>
    /// Keeps facing the player while running and switches to Idle once the horizontal gap is within
    /// distanceAttack.
    /// </summary>
    void OutRun()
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
            Idle();
        }
    }
    void CallRun()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.run;
        distanceAttack = Random.Range(ClampDistanceAttack[0], ClampDistanceAttack[1]);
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
    void OutAttack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        isComback = false;
        // The product is positive only when the player lies on the side the enemy faces, for
        // example self.x greater than player.x while right.x is 1. Idle follows only if the player
        // is also in range; otherwise it runs to close the gap.
        if ((transform.position.x - PlayerControl.Instance.transform.position.x) * Mathf.Sign(transform.right.x) > 0 && Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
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
        // Schedules ChangeIsAttack after a random delay; die and DieCall drop it with
        // CancelInvoke.
        Invoke("ChangeIsAttack", Random.Range(ClampTimeAttack[0], ClampTimeAttack[1]));
        // The fire effect shows while it waits to dive; OutForce and Init hide it.
        EffFire.SetActive(true);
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
        // There is no range check, so the dive starts wherever the enemy hovers.
        isAttack = false;
        enemyState = EnemyState.attack;
        animator.Play("Skill1", 0, 0);
    }
    /// <summary>
    /// Gravity plus a downward velocity of 15 carries the body into the ground, where
    /// OnCollisionEnter fires.
    /// </summary>
    void AddForceSkill()
    {
        rbody.useGravity = true;
        rbody.velocity = new Vector3(0, -15, 0);
    }
    void OutForce()
    {
        rbody.useGravity = false;
        rbody.velocity = Vector3.zero;
        isComback = true;
        EffFire.SetActive(false);
    }
    /// <summary>
    /// Heals one sixteenth of OriHp, rounded, every 0.5 seconds, capped at OriHp; OriHp 800 heals
    /// 50 per tick. Each tick starts a new run by name, so StopCoroutine with that name in
    /// StopBuffHp and die ends the chain.
    /// </summary>
    IEnumerator HpBonusValue()
    {
        float vlaue = Mathf.Round(OriHp / 16f);
        hp += vlaue;
        if (hp > OriHp) hp = OriHp;
        GameManager.Instance.CreateTextBonusHp(vlaue, PosHp.position);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("HpBonusValue");
    }
    void StartBuffHp()
    {
        StartCoroutine("HpBonusValue");
    }
    void StopBuffHp()
    {
        StopCoroutine("HpBonusValue");
    }
    public override void hit(float value, bool isFall, bool isCreat)
    {
        // Outside attack, damage is scaled by shield percent, shifted by a random offset within
        // plus or minus shield, then truncated. For example, 100 with shield 20 gives 80 plus the
        // offset. During attack the value becomes -1, so hp is untouched.
        if (enemyState != EnemyState.attack)value = (int)((value * (100 - shield) / 100) + Random.Range(-shield, shield));
        else value = -1;
        if (value > 0)
        {
            hp -= value;
        }
        AudioControl.Instance.OpenEnemyHit();
        if (enemyState!=EnemyState.die)
        {
            // Flashes white through the property block; restarting ChangeColor makes a new hit
            // restart the flash.
            FillPhaseColor = Color.white;
            block.SetColor(fillPhase, FillPhaseColor);

            tintColor = Color.white;
            block.SetColor(_color, tintColor);

            _mat.SetPropertyBlock(block);
            StopCoroutine("ChangeColor");
            StartCoroutine("ChangeColor");

        }
        GameManager.Instance.CreateTextHp(PosHp, value, false, false);
        Transform obj_eff = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        obj_eff.position = transform.position + new Vector3(0, 0.9f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        obj_eff.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        if (enemyState != EnemyState.attack) value = (int)((value * (100 - shield) / 100) + Random.Range(-shield, shield));
        else value = -1;
        if (value > 0)
        {
            hp -= value;
        }
        AudioControl.Instance.OpenEnemyHit();

        GameManager.Instance.CreateTextHp(PosHp, value, false, false);
        if (enemyState != EnemyState.die)
        {
            FillPhaseColor = Color.white;
            block.SetColor(fillPhase, FillPhaseColor);

            tintColor = Color.white;
            block.SetColor(_color, tintColor);

            _mat.SetPropertyBlock(block);
            StopCoroutine("ChangeColor");
            StartCoroutine("ChangeColor");

        }
        Transform obj_eff = PathologicalGames.PoolManager.Pools["effect"].Spawn("EffHit");
        obj_eff.position = transform.position + new Vector3(0, 0.9f, 0) + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
        obj_eff.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    public override void die()
    {
        base.die();
        // Moves the body to the edie layer. The stops below end healing and any pending attack
        // trigger.
        gameObject.layer = LayerMask.NameToLayer("edie");
        Des();
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffDesE2").position = transform.position + new Vector3(0, 1, 0);
        StopCoroutine("HpBonusValue");
        CancelInvoke();
    }
    public override void DieCall()
    {
        base.DieCall();
        gameObject.layer = LayerMask.NameToLayer("edie");
        Des();
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffDesE2").position = transform.position + new Vector3(0, 1, 0);
        StopCoroutine("HpBonusValue");
        CancelInvoke();
    }
    void OnCollisionEnter(Collision col)
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        if (col.gameObject.tag == "ground") {
            PathologicalGames.PoolManager.Pools["effect"].Spawn("EffSkillE12").position = transform.position + new Vector3(0, 0.2f, 0);
            // The mask covers layers 8, 9 and 10 (256+512+1024 = 1792); only colliders tagged
            // Player among them receive hit with this position.
            Collider[] colliders = Physics.OverlapSphere(transform.position + new Vector3(0, 0.2f, 0), 1.5f, 1 << 8 | 1 << 9 | 1 << 10);

            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject.tag == "Player")
                    {
                        colliders[i].gameObject.GetComponent<PlayerControl>().hit(damage, true, transform.position);
                    }
                }
            }
        }
    }
}
