using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemy kinds E8-E12 and E14-E16 in the last waves of GamePlay 1 and GamePlay 2: the
/// autoplay power-up clears the waves before; when the wave starts the player takes over, stands and
/// lets them come, then fights back. Every clip the enemy met plays and every HP loss of the hero is noted.
/// </summary>
public class EnemiesE8ToE16Tests : GameTest, IDisposable
{
    EnemyBase watched;
    readonly HashSet<string> clips = new HashSet<string>();
    readonly HashSet<EnemyBase.EnemyState> states = new HashSet<EnemyBase.EnemyState>();
    readonly List<int> taken = new List<int>();
    float lastHp;
    bool returned;

    public EnemiesE8ToE16Tests() { Engine.AfterUpdate += Note; }
    void IDisposable.Dispose() { Engine.AfterUpdate -= Note; Dispose(); }

    void Note()
    {
        if (watched != null && !returned)
        {
            // Until it goes back to the pool (which may send it out again, as E16's E15s).
            returned = !watched.gameObject.activeInHierarchy;
            if (!returned) { clips.Add(watched.animator.CurrentState); states.Add(watched.enemyState); }
        }
        var h = PlayerControl.Instance;
        if (h == null) return;
        if (h._hp < lastHp) taken.Add((int)(lastHp - h._hp));
        lastHp = h._hp;
    }

    float Dx => watched.transform.position.x - Hero.transform.position.x;
    /// <summary>What a hit of d costs the hero through his shield.</summary>
    static int Taken(float d) => (int)(d * d / (d + Hero.shield));

    /// <summary>Level 11 or 21, a sturdy hero (20 health upgrades) with the autoplay power-up, until that stage starts.</summary>
    void ToStage(string scene, int stage)
    {
        Veteran("mapnormal" + (scene == "GamePlay 1" ? 11 : 21), 20);
        PowerUpControl.AutoPlay = true;
        Run("scene " + scene);
        for (int i = 0; i < 1000 && !Run("show").Contains("Stage: Stage " + stage + "/"); i++) Run("tick 10");
        // The player takes over; the same draws from here on.
        Hero.AutoPlay = false;
        Run("click Player1Control.OutRightBt");
        UnityEngine.Random.InitState(1);
        taken.Clear();
    }

    /// <summary>Waits for the wave to send an enemy of that kind.</summary>
    T Meet<T>() where T : EnemyBase
    {
        for (int i = 0; i < 600 && watched == null; i++)
        {
            Run("tick");
            watched = WaveManager.Instance.ListEBase.OfType<T>().FirstOrDefault();
        }
        Assert.NotNull(watched);
        return (T)watched;
    }

    /// <summary>
    /// The player walks up to the enemy and, whenever it is not attacking, backing off or down, slams it
    /// (skill 2, key C) until a slam lands, then swings (Space), jumping first at a flyer, until it
    /// dies; its death returns it to the pool.
    /// </summary>
    void Kill(bool jump = false)
    {
        var e = watched;
        bool slammed = jump;
        for (int i = 0; i < 300 && e.enemyState != EnemyBase.EnemyState.die; i++)
        {
            string toward = "key " + (Dx < 0 ? "LeftArrow" : "RightArrow");
            if (Mathf.Abs(Dx) > 1.2f) { Run(toward + " 5"); continue; }
            Run(toward);
            var st = e.enemyState;
            bool busy = st == EnemyBase.EnemyState.attack || st == EnemyBase.EnemyState.moveback || st == EnemyBase.EnemyState.fall && slammed;
            if (busy || Hero.transform.position.y > GameScene.Ground + 0.1f) { Run("tick 5"); continue; }
            if (!slammed && (e.enemyState == EnemyBase.EnemyState.idle || e.enemyState == EnemyBase.EnemyState.run))
            {
                float hp = e.hp;
                Run("key C");
                Run("tick 40");
                slammed = e.hp < hp;
                continue;
            }
            if (jump) { Run("key UpArrow"); Run("tick 8"); }
            Run("key Space 20");
            Run("tick 10");
        }
        Until(() => returned, 300);
    }

    /// <summary>No exception, and every animator state the game asked for was there.</summary>
    void NoExceptionNorMissingState()
    {
        NoException();
        Assert.DoesNotContain(log, l => l.Contains("could not be found"));
    }

    [Fact]
    public void E8ShootsStraightOrRaisesAWaveOfSpikesAndIsSlammedDown()
    {
        ToStage("GamePlay 1", 4);
        var e = Meet<E8Control>();
        // Both attacks come; the shot costs the hero E8's damage (12, +100% at level 10).
        Until(() => clips.Contains("Skill1") && clips.Contains("Skill2") && taken.Contains(Taken(e.damage)), 1800);
        Kill();
        Assert.Superset(new HashSet<string> { "Run", "Idle", "Knockdown", "Die" }, clips);
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E9KeepsItsDistanceAndItsBladeHitsGoingOutAndComingBack()
    {
        ToStage("GamePlay 1", 4);
        var e = Meet<E9Control>();
        // Walked up to, it backs off and throws from 4 away at least.
        for (int i = 0; i < 40 && Mathf.Abs(Dx) > 3; i++) Run("key " + (Dx < 0 ? "LeftArrow" : "RightArrow") + " 5");
        Until(() => e.enemyState == EnemyBase.EnemyState.run);
        Until(() => e.enemyState == EnemyBase.EnemyState.attack);
        Assert.True(Mathf.Abs(Dx) >= 4);
        // The blade flies out at 8 a second for 0.8 s, slows to a stop and comes back to be caught; it
        // hits the hero, who steps into its way.
        BulletE9Control blade = null;
        float far = 0;
        int hits = taken.Count(t => t == Taken(e.damage));
        for (int i = 0; i < 20 && Mathf.Abs(Dx) > 4.5f; i++) Run("key " + (Dx < 0 ? "LeftArrow" : "RightArrow") + " 3");
        Until(() => (blade = e.ListBl.FirstOrDefault()) != null);
        Until(() => (far = Mathf.Max(far, Mathf.Abs(blade.transform.position.x - e.transform.position.x))) > 0 && !blade.gameObject.activeSelf, 200);
        Assert.InRange(far, 6f, 8f);
        Assert.Empty(e.ListBl);
        Assert.True(taken.Count(t => t == Taken(e.damage)) > hits);
        Kill();
        Assert.Superset(new HashSet<string> { "Run", "Skill1", "Behit", "Knockdown" }, clips);
        Assert.True(clips.Contains("Die0") || clips.Contains("Die1"));
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E10SwingsBacksOffStaggersAndIsKnockedDown()
    {
        ToStage("GamePlay 1", 4);
        var e = Meet<E10Control>();
        Until(() => taken.Contains(Taken(e.damage)) && states.Contains(EnemyBase.EnemyState.moveback), 1800);
        Kill();
        Assert.Superset(new HashSet<string> { "Run", "Skill1", "Idle", "Behit", "Knockdown" }, clips);
        Assert.True(clips.Contains("Die0") || clips.Contains("Die1"));
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E11NeitherStaggersNorFalls()
    {
        ToStage("GamePlay 1", 4);
        var e = Meet<E11Control>();
        Until(() => taken.Contains(Taken(e.damage)) && clips.Contains("Idle"));
        Kill();
        Assert.Superset(new HashSet<string> { "Run", "Skill1", "Idle" }, clips);
        Assert.DoesNotContain(EnemyBase.EnemyState.hit, states);
        Assert.DoesNotContain(EnemyBase.EnemyState.fall, states);
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E12HoversDivesBlastsIsImmuneMidAttackHealsAndFallsToJumpAttacks()
    {
        ToStage("GamePlay 1", 5);
        var e = Meet<E12Control>();
        Until(() => e.enemyState == EnemyBase.EnemyState.idle);
        Assert.Equal(1.45f, e.transform.position.y, 2);
        // Slammed (skill 2) as it dives on him, it shows "Block!" and loses nothing; its blast costs the
        // hero its damage (no push during the skill); on the ground it heals OriHp/16.
        Until(() => e.rbody.velocity.y < 0 && Hero.playerState == PlayerControl.PlayerState.idle && Mathf.Abs(Dx) < 2, 3000);
        float hp = e.hp;
        Run("key C");
        Run("tick 30");
        Assert.Contains("Block!", Run("show"));
        Assert.Equal(hp, e.hp);
        Assert.Contains(Taken(e.damage), taken);
        Until(() => Run("show").Contains("TextBonusHp: +9"), 60);
        Kill(jump: true);
        Assert.DoesNotContain(EnemyBase.EnemyState.fall, states);
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E14BacksOffOrWaitsAndNeverStaggers()
    {
        ToStage("GamePlay 1", 5);
        var e = Meet<E14Control>();
        Until(() => taken.Contains(Taken(e.damage)) && states.Contains(EnemyBase.EnemyState.moveback) && clips.Contains("Idle"), 1800);
        Kill();
        Assert.DoesNotContain(EnemyBase.EnemyState.hit, states);
        Assert.DoesNotContain(EnemyBase.EnemyState.fall, states);
        Assert.True(clips.Contains("Die0") || clips.Contains("Die1"));
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E15SwingsStaggersAndIsKnockedDown()
    {
        ToStage("GamePlay 2", 4);
        var e = Meet<E15Control>();
        Until(() => taken.Contains(Taken(e.damage)));
        Kill();
        Assert.Superset(new HashSet<string> { "Run", "Skill1", "Behit", "Knockdown", "Die" }, clips);
        NoExceptionNorMissingState();
    }

    [Fact]
    public void E16CallsE15sThatLandAndFightAndStopsWhenItDies()
    {
        ToStage("GamePlay 2", 4);
        Meet<E16Control>();
        // Minions: E15s outside the wave's list, thrown up from E16 and knocked down until they land.
        Func<List<E15Control>> minions = () => Engine.Behaviours().OfType<E15Control>()
            .Where(m => m.gameObject.activeInHierarchy && !WaveManager.Instance.ListEBase.Contains(m)).ToList();
        Until(() => minions().Any(m => m.enemyState == EnemyBase.EnemyState.fall && m.transform.position.y > GameScene.Ground + 0.5f), 1800);
        Until(() => minions().Any(m => m.enemyState == EnemyBase.EnemyState.run && m.transform.position.y < GameScene.Ground + 0.01f));
        Kill();
        // Dead, it calls no more: none is in the air 2 s later.
        Run("tick 120");
        Assert.DoesNotContain(minions(), m => m.transform.position.y > GameScene.Ground + 0.01f);
        Assert.True(clips.Contains("Skill2") || clips.Contains("Skill3"));
        Assert.Superset(new HashSet<string> { "Run", "Idle", "Knockdown", "Die" }, clips);
        NoExceptionNorMissingState();
    }
}
