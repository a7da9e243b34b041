using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Base of every enemy and boss: state, hp, shield and damage, the hit flash and damage popup, death
/// reporting to the wave and the gameplay manager, and the return to pool "enemy". The subclasses'
/// animation events (OutRun, OutIdle, OutAttack, OutHit) drive the behaviour from the first Run.
/// </summary>
public class EnemyBase : MonoBehaviour
{
    public enum EnemyState { idle, run, attack, moveback, hit, fall, die, spawn }
    public EnemyState enemyState;
    /// <summary>Mission id compared with the wave's typeMission; typeEnemy 1/2/4 frees a normal/hard/god slot.</summary>
    public int id, typeEnemy;
    public float hp, OriHp;
    /// <summary>Percent cut off every hit, plus a random offset of up to ±shield.</summary>
    public int shield;
    public float damage;
    public int level;
    public bool isAttack;
    public bool isE;
    public Vector3 ScaleInit = Vector3.one;
    public Transform PosHp;
    public Animator animator;
    public Rigidbody rbody;
    public Renderer _mat;
    public Color FillPhaseColor = Color.clear, tintColor = Color.white;
    protected MaterialPropertyBlock block;
    protected int fillPhase, _color;
    float baseDamage = -1;

    void Awake()
    {
        if (animator == null) animator = GetComponentInChildren<Animator>();
        if (rbody == null) rbody = GetComponent<Rigidbody>();
        if (_mat == null) _mat = GetComponentInChildren<Renderer>();
        block = new MaterialPropertyBlock();
        fillPhase = Shader.PropertyToID("_FillColor");
        _color = Shader.PropertyToID("_Color");
    }

    void Update()
    {
        DoUpdate();
    }

    protected virtual void DoUpdate()
    {
    }

    /// <summary>
    /// Places a wave enemy at x = Pos and starts it running toward the player.
    /// </summary>
    public virtual void Init(float Pos, int l)
    {
        transform.position = new Vector3(Pos, transform.position.y, transform.position.z);
        ResetLife(l);
        if (rbody != null) rbody.velocity = Vector3.zero;
        enemyState = EnemyState.run;
        if (animator != null) animator.Play("Run", 0, 0);
    }

    /// <summary>
    /// Places a thrown minion (or a rock) at Pos and launches it with Force; it lands knocked down and
    /// its OutHit event (end of Knockdown) stops the slide and starts its behaviour.
    /// </summary>
    public virtual void Init(Vector3 Pos, Vector3 Force, int l)
    {
        transform.position = Pos;
        ResetLife(l);
        rbody.velocity = Force;
        enemyState = EnemyState.fall;
        if (animator != null) animator.Play("Knockdown", 0, 0);
    }

    void ResetLife(int l)
    {
        // Damage is the prefab's (kept at the first Init) plus 10% a level; Boss2 throws its rocks
        // at level * 3.
        level = l;
        if (baseDamage < 0) baseDamage = damage;
        damage = baseDamage * (1 + 0.1f * l);
        hp = OriHp;
        isAttack = false;
        gameObject.layer = LayerMask.NameToLayer("enemy");
        SetFill(Color.clear);
        transform.eulerAngles = new Vector3(0, transform.position.x < PlayerControl.Instance.transform.position.x ? 180 : 0, 0);
    }

    public virtual void hit(float value, bool isFall, bool isCreat = false)
    {
        TakeDamage(value, isCreat);
    }

    public virtual void hit(float value, Vector3 PosAttack, bool isCreat)
    {
        TakeDamage(value, isCreat);
    }

    /// <summary>
    /// Lowers hp after the shield, plays the hit sound, flashes white and shows the number. Death and
    /// the hit reaction are left to the subclass.
    /// </summary>
    protected virtual void TakeDamage(float value, bool isCreat)
    {
        value = (int)((value * (100 - shield) / 100) + Random.Range(-shield, shield));
        if (value > 0)
        {
            hp -= value;
        }
        AudioControl.Instance.OpenEnemyHit();
        if (enemyState != EnemyState.die)
        {
            tintColor = Color.white;
            block.SetColor(_color, tintColor);
            SetFill(Color.white);
            StopCoroutine("ChangeColor");
            StartCoroutine("ChangeColor");
        }
        GameManager.Instance.CreateTextHp(PosHp, value, isCreat, false);
    }

    void SetFill(Color c)
    {
        FillPhaseColor = c;
        block.SetColor(fillPhase, FillPhaseColor);
        _mat.SetPropertyBlock(block);
    }

    /// <summary>
    /// Fades the white hit flash out over 0.2 s.
    /// </summary>
    IEnumerator ChangeColor()
    {
        while (FillPhaseColor.a > 0)
        {
            yield return null;
            SetFill(new Color(1, 1, 1, Mathf.Max(0, FillPhaseColor.a - Time.deltaTime * 5)));
        }
    }

    /// <summary>
    /// Runs once a life. A kill (hp spent) releases a soul and goes to GameManager; an enemy the wave
    /// spawned is reported to it (E16's minions and Boss2's rocks are not in its list).
    /// </summary>
    public virtual void die()
    {
        if (enemyState == EnemyState.die)
            return;
        enemyState = EnemyState.die;
        if (hp <= 0)
        {
            PoolManager.Pools["effect"].Spawn("soul").GetComponent<soulControl>().Init(transform);
            GameManager.Instance.EnemyDie(this);
        }
        WaveManager w = WaveManager.Instance;
        if (w == null || !w.ListEBase.Contains(this))
            return;
        GameStatesControl.GameType t = GameStatesControl.Instance.gameType;
        if (t == GameStatesControl.GameType.tutorial)
        {
            w.CheckEnemy(id, false, this, typeEnemy);
            w.CheckEnemyTuTorial(typeEnemy);
        }
        else if (t == GameStatesControl.GameType.trymode)
        {
            // Try mode sends wave 0 again once the last enemy of it is gone.
            w.CheckEnemy(id, false, this, typeEnemy);
            if (w.ListEBase.Count == 0)
                w.CheckEnemyTry();
        }
        else
        {
            w.CheckEnemy(id, true, this, typeEnemy);
        }
    }

    /// <summary>
    /// Ends the enemy when its wave is cleared; WaveManager removes it from its list itself.
    /// </summary>
    public virtual void DieCall()
    {
        enemyState = EnemyState.die;
    }

    /// <summary>
    /// Returns the enemy to pool "enemy"; also the event at the end of the Die clips.
    /// </summary>
    public void Des()
    {
        if (gameObject.activeInHierarchy)
        {
            PoolManager.Pools["enemy"].Despawn(transform);
        }
    }

    void ChangeIsAttack()
    {
        isAttack = true;
    }
}
