/*
 * Runs the second boss's fight as a state machine over EnemyBase's enemyState: the boss closes in
 * on the player, waits, then plays one of the numbered "Skill" animator states. OutAttack picks
 * the next skill from the remaining hp fraction. The Out and On methods chain by setting
 * currentAttack, PosTarget and the facing before they call CallAttack, OnIdle or OnRun. DoUpdate
 * only moves the boss: it walks in the run state and slides toward PosTarget while isMoveSkill is
 * set during skills 3 and 5. While a skill numbered 3 or higher is attacking, hits deal no damage,
 * and one spawned BulletBoss2Control is held in Bl until it is stopped or the boss dies.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Boss2Control :EnemyBase
{
    /// <summary>
    /// Exclusive upper bound for the first roll in OutAttack: Random.Range(1, limitSkill) yields 1
    /// to limitSkill - 1.
    /// </summary>
    public int limitSkill;// xác định số skill có thể 
    /// <summary>
    /// Rolled once in Init between LimitDistanceAttack[0] and [1]; skills 1 and 2 only start when
    /// the horizontal gap to the player is at most this.
    /// </summary>
    private float distanceAttack; // khoảng cách tấn công;
    private float posMoveBack;//xác định vị trị ra xa player 
    public float speed;
    public float PosTarget;
    public float distanceMoveSkill;
    private bool isSkill6;
    /// <summary>
    /// Skill to play next; CallAttack plays the animator state "Skill" + this value, so 3 plays
    /// "Skill3".
    /// </summary>
    private int currentAttack;
    /// <summary>
    /// Counts Skill5 finishes at or below half hp; OutSkill5 resets it to 0 when it reaches 3.
    /// </summary>
    private int CountAttack3;
    /// <summary>
    /// While true in the attack state, DoUpdate slides the boss toward PosTarget for skills 3 and
    /// 5.
    /// </summary>
    private bool isMoveSkill;
    public float[] LimitDistanceAttack;
    public float[] LimitTimeAttack;
    /// <summary>
    /// Arena edges, [0] left and [1] right, recomputed in Init from the camera bounds; skill dashes
    /// and rock drops stay between them.
    /// </summary>
    public float[] LimitPosition;
    public Transform PosAttack;
    /// <summary>
    /// Tracked bullet, set to null whenever it is destroyed so that StopBullet2, die and DieCall
    /// call Des on it at most once.
    /// </summary>
    private BulletBoss2Control Bl;
    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        // Edges sit one screen width plus 2 units inside the camera limits: minX 0 with width 10
        // gives a left edge of 12.
        LimitPosition[0] = CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 2f;
        LimitPosition[1] = CameraControl.Instance.MaxX-GameManager.Instance.ScreenWidth - 2f;
        transform.position = new Vector3(LimitPosition[1],transform.position.y,transform.position.z); 
        distanceAttack = Random.Range(LimitDistanceAttack[0], LimitDistanceAttack[1]);
        GameManager.Instance.bosHp.gameObject.SetActive(true);
        currentAttack = 1;
        // Stopping scaled time game-wide also freezes the Time.smoothDeltaTime movement in
        // DoUpdate.
        Time.timeScale = 0;
        // Facing rule used throughout: y rotation 180 when the player is to the right, 0 when to
        // the left, unchanged when both x values are equal.
        if(transform.position.x<PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if(transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        Bl = null;
    }
    protected override void DoUpdate()
    {
        base.DoUpdate();
        if(enemyState==EnemyState.run)
        {
            // Steps against transform.right, so rotation 0 moves toward negative x and rotation
            // 180 toward positive x, which under the facing rule is toward the player.
            transform.position += new Vector3(-transform.right.x, 0, 0) * speed * Time.smoothDeltaTime;
        }
        if(enemyState==EnemyState.attack&&isMoveSkill)
        {
            if(currentAttack==3)
            {
                float x =transform.position.x;
                // Speed is distanceMoveSkill / 0.5, so the gap measured in OnSkill3 is covered in
                // half a second: a 6-unit gap gives 12 units per second.
                x = Mathf.MoveTowards(x, PosTarget, (distanceMoveSkill / 0.5f) * Time.smoothDeltaTime);
                transform.position = new Vector3(x, transform.position.y, transform.position.z);

            }
            else if(currentAttack == 5)
            {
                float x = transform.position.x;
                // Speed is the full arena width over 0.67 s, so an edge-to-edge crossing takes
                // about 0.67 seconds; MoveTowards stops exactly on PosTarget.
                x = Mathf.MoveTowards(x, PosTarget, ((LimitPosition[1] - LimitPosition[0]) / 0.67f) * Time.smoothDeltaTime);
                transform.position = new Vector3(x, transform.position.y, transform.position.z);
            }
        }
    }
    /// <summary>
    /// While running, the boss re-faces the player every call and starts skill 1 or 2 once it is
    /// within distanceAttack; for other skills it only turns.
    /// </summary>
    void OutRun()
    {
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
        {
            if (currentAttack == 1|| currentAttack == 2)
            {
                CallAttack();
            }
        }
    }
    void OnIdle()
    {
        enemyState = EnemyState.idle;
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        animator.Play("Idle", 0, 0);
        // die and DieCall cancel this pending call through CancelInvoke; OutIdle attacks only
        // while isAttack is true.
        Invoke("ChangeIsAttack", Random.Range(LimitTimeAttack[0], LimitTimeAttack[1]));
    }
    void OutIdle()
    {
        if(isAttack)
        {
            CallAttack();
        }
    }
    /// <summary>
    /// Skills 1 and 2 need the player within distanceAttack and otherwise fall back to running;
    /// every other skill number starts at once wherever the boss is. Clearing isAttack keeps
    /// OutIdle from starting another attack until the flag is true again.
    /// </summary>
    void CallAttack()
    {
        if (currentAttack == 1 || currentAttack == 2)
        {
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
            {
                enemyState = EnemyState.attack;
                animator.Play("Skill"+currentAttack, 0, 0);
                isAttack = false;
            }
            else
            {
                OnRun();
            }
        }
        else
        {
            enemyState = EnemyState.attack;
            animator.Play("Skill" + currentAttack, 0, 0);
            isAttack = false;
        }
    }
    void OnRun()
    {
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        enemyState = EnemyState.run;
        animator.Play("Run", 0, 0);

    }
    void OutAttack()
    {
        currentAttack = Random.Range(1, limitSkill);
        // Above half hp, any roll of 3 or more is rerolled from 1 to 3, so skill 3 can appear but
        // nothing higher; at half hp or below, every roll of 3 or more becomes 3.
        if( hp / OriHp >0.5f)
        {
            if (currentAttack >= 3)
            {
                currentAttack = Random.Range(1, 4);
            }
        }
        else
        {
            if(currentAttack >= 3)
            {
                currentAttack = 3;
            }
        }
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (currentAttack == 1|| currentAttack == 2)
        {
            // True when the player lies on the side the boss walks toward (at rotation 0, right.x
            // is +1 and the player must be at a smaller x). A close player in front leads to idle,
            // while a far player or one behind makes the boss run.
            if (Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x) == Mathf.Sign(transform.right.x))
            {
                if (Mathf.Abs(transform.position.x - PlayerControl.Instance.transform.position.x) <= distanceAttack)
                {
                    OnIdle();
                }
                else
                {
                    OnRun();
                }
            }
            else
            {
                OnRun();
            }
        }
        else
        {
            CallAttack();
        }
    }
    /// <summary>
    /// Targets the edge on the side of transform.right, the right edge at rotation 0 and the left
    /// edge at 180, and stores the gap so DoUpdate covers it in 0.5 s.
    /// </summary>
    void OnSkill3()
    {
        if (transform.eulerAngles == Vector3.zero)
        {
            PosTarget = LimitPosition[1];
        }
        else
        {
            PosTarget = LimitPosition[0];
        }
        distanceMoveSkill = Mathf.Abs(transform.position.x - PosTarget);
    }
    void AddForeSkill3()
    {
        // Launches upward at 13 units per second and turns the horizontal slide on, so the jump
        // arc and the dash happen together.
        rbody.velocity = new Vector3(0, 13, 0);
        isMoveSkill = true;
    }
    void AcceptIsMoveSkill()
    {
        isMoveSkill = true;
    }
    void changeIsmoveSkill()
    {
        isMoveSkill = false;
    }
    /// <summary>
    /// Chains into skill 5 above half hp, or into skill 4 or 5 at or below half (Random.Range(4, 6)
    /// excludes 6). It then swaps PosTarget to the opposite edge so the next dash heads back; the
    /// exact float comparison holds because PosTarget was copied from LimitPosition.
    /// </summary>
    void OutSkill3()
    {
        if(hp/ OriHp > 0.5f)
        {
            currentAttack = 5;
        }
        else
        {
            currentAttack = Random.Range(4, 6);
        }
        if (PosTarget == LimitPosition[0])
        {
            PosTarget = LimitPosition[1];
        }
        else
        {
            PosTarget = LimitPosition[0];
        }
        CallAttack();
    }
    /// <summary>
    /// Above half hp the combo ends and skill 1 or 2 follows after idle. At or below half, the boss
    /// turns around and dashes to the other edge again until CountAttack3 reaches 3, so starting
    /// from 0, Skill5 finishes three times in a row before the boss idles.
    /// </summary>
    void OutSkill5()
    {
        if (hp / OriHp > 0.5f)
        {
            currentAttack = Random.Range(1, 3);
            OnIdle();
        }
        else
        {
            CountAttack3 += 1;
            if (CountAttack3 >= 3)
            {
                currentAttack = Random.Range(1, 3);
                CountAttack3 = 0;
                OnIdle();
            }
            else
            {
                if (transform.eulerAngles == new Vector3(0, 0, 0))
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
                if (PosTarget == LimitPosition[0])
                {
                    PosTarget = LimitPosition[1];
                }
                else
                {
                    PosTarget = LimitPosition[0];
                }
                CallAttack();
            }
        }
    }
    /// <summary>
    /// Returns to skill 1 or 2, faces the player and goes idle.
    /// </summary>
    void OutSkill7()
    {
        currentAttack = Random.Range(1, 3);
        if (transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        OnIdle();
    }
    /// <summary>
    /// Spawns the bullet from the "enemy" pool at PosAttack and keeps it in Bl so that StopBullet2
    /// or death can remove it.
    /// </summary>
    void CallBullet2()
    {
        Transform t= PoolManager.Pools["enemy"].Spawn("BulletBoss2");
        t.position = PosAttack.position;
        Bl = t.GetComponent<BulletBoss2Control>();
        Bl.Init(this);
    }
    /// <summary>
    /// Clearing Bl after Des makes any later call do nothing until CallBullet2 spawns a new bullet.
    /// </summary>
    void StopBullet2()
    {
        if(Bl!=null)
        {
            Bl.Des();
            Bl = null;
        }
    }
    void CallCreateRock()
    {
        CreateRock();
    }
    /// <summary>
    /// Drops a rock at a random x between the arena edges at y 0, passing level * 3 as the third
    /// Init argument (level 2 gives 6).
    /// </summary>
    void CreateRock()
    {
        float x = Random.Range(LimitPosition[0],LimitPosition[1]);
        Transform t = PoolManager.Pools["enemy"].Spawn("Rock");
        t.GetComponent<RockControl>().Init(new Vector3(x, 0, 0), Vector3.zero, level * 3);
    }
    /// <summary>
    /// While any skill numbered 3 or higher is in the attack state, the hit leaves hp unchanged and
    /// CreateTextHp gets -1 instead of an amount; the hit effect and the death check still run.
    /// </summary>
    public override void hit(float value, bool isFall, bool isCreat)
    {
        if (currentAttack >= 3 && enemyState == EnemyState.attack)
        {
            GameManager.Instance.CreateTextHp(PosHp, -1, false, false);
        }
        else
        {
            AudioControl.Instance.OpenEnemyHit();
            // Damage after shield is value * (100 - shield) / 100 plus a random offset in
            // [-shield, shield], then scaled by the DamageBoss term and truncated to a whole
            // number. With value 100 and shield 10, this gives 80 to 100 before the DamageBoss
            // scaling. Results of 0 or below leave hp unchanged but are still shown.
            value = (int)((value * (100 - shield) / 100 + Random.Range(-shield, (float)(shield))) * (1f + PlayerControl.Instance.rtValue.DamageBoss / 100));
            if (value > 0)
            {
                hp -= value;
            }
            GameManager.Instance.bosHp.Change(hp, OriHp);
            GameManager.Instance.CreateTextHp(PosHp, value, false, false);
            if (enemyState != EnemyState.spawn)
            {
                FillPhaseColor = Color.white;
                block.SetColor(fillPhase, FillPhaseColor);
                tintColor = Color.white;
                block.SetColor(_color, tintColor);
                _mat.SetPropertyBlock(block);
                // Stopping the coroutine by name first restarts the flash instead of running two
                // ChangeColor coroutines at once.
                StopCoroutine("ChangeColor");
                StartCoroutine("ChangeColor");
            }
        }
        Transform t = PoolManager.Pools["effect"].Spawn("EffHit");
        t.position = transform.position + new Vector3(0, 1.8f, 0) + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f));
        // Points the effect away from the player along x.
        t.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    /// <summary>
    /// Same handling as the overload above; here PosAttack names the parameter, which hides the
    /// field of the same name.
    /// </summary>
    public override void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        if (currentAttack >= 3 && enemyState == EnemyState.attack)
        {
            GameManager.Instance.CreateTextHp(PosHp, -1, false, false);
        }
        else
        {
            AudioControl.Instance.OpenEnemyHit();
            value = (int)((value * (100 - shield) / 100 + Random.Range(-shield, (float)(shield))) * (1f + PlayerControl.Instance.rtValue.DamageBoss / 100));
            if (value > 0)
            {
                hp -= value;
            }
            GameManager.Instance.bosHp.Change(hp, OriHp);
            GameManager.Instance.CreateTextHp(PosHp, value, false, false);
            if (enemyState != EnemyState.spawn)
            {
                FillPhaseColor = Color.white;
                block.SetColor(fillPhase, FillPhaseColor);
                tintColor = Color.white;
                block.SetColor(_color, tintColor);
                _mat.SetPropertyBlock(block);
                StopCoroutine("ChangeColor");
                StartCoroutine("ChangeColor");
            }
        }
        Transform t = PoolManager.Pools["effect"].Spawn("EffHit");
        t.position = transform.position + new Vector3(0, 1.8f, 0) + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f));
        t.right = new Vector3(Mathf.Sign(transform.position.x - PlayerControl.Instance.transform.position.x), 0, 0);
        if (hp <= 0)
        {
            die();
        }
    }
    public override void die()
    {
        base.die();
        // Cancels the pending ChangeIsAttack from OnIdle so that no attack is scheduled after
        // death, and destroys the tracked bullet.
        CancelInvoke();
        if(Bl!=null)
        {
            Bl.Des();
            Bl = null;
        }
        animator.Play("Die",0,0);
        enemyState = EnemyState.die;
    }
    /// <summary>
    /// Override of the base DieCall with the same cleanup as die.
    /// </summary>
    public override void DieCall()
    {
        base.DieCall();
        CancelInvoke();
        if (Bl != null)
        {
            Bl.Des();
            Bl = null;
        }
        animator.Play("Die", 0, 0);
        enemyState = EnemyState.die;
    }

}
