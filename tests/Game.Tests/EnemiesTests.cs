using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemy kinds E1-E5 and E7 met in the waves of the gameplay scenes: each comes in, attacks
/// in its own way, hurts the hero, takes his blows (staggered or knocked down where its code says) and dies.
/// </summary>
public class EnemiesTests : GameTest
{
    /// <summary>
    /// From the start: the gameplay scene of that stage (as its popup leaves "selectmap"), the hero walks
    /// right into the first wave; the first enemy of that kind that comes.
    /// </summary>
    EnemyBase Meet(string map, string kind)
    {
        Veteran(map, 60, false);
        UnityEngine.Random.InitState(7);
        int stage = int.Parse(new string(map.Where(char.IsDigit).ToArray()));
        Run("scene GamePlay" + (stage > 10 ? " " + (stage - 1) / 10 : ""));
        Run("tick 60");
        Run("key RightArrow 130");
        EnemyBase e = null;
        Until(() => (e = WaveManager.Instance.ListEBase.FirstOrDefault(b => b.name == kind + "(Clone)")) != null, 300);
        return e;
    }

    IEnumerable<Component> Active(string name) => Engine.Behaviours().Where(b => b.name == name + "(Clone)" && b.gameObject.activeInHierarchy);

    /// <summary>
    /// Ticks until a shot of that name breaks on the hero: it leaves play in the frame his HP drops. With a
    /// shooter named, the hero keeps within 2.5 of it.
    /// </summary>
    void ShotHitsTheHero(string shot, int frames, EnemyBase shooter = null)
    {
        for (int i = 0; i < frames; i++)
        {
            var near = Active(shot).Where(b => Mathf.Abs(b.transform.position.x - Hero.transform.position.x) < 1.5f).ToList();
            float hp = Hero._hp, dx = shooter == null ? 0 : shooter.transform.position.x - Hero.transform.position.x;
            Run(Mathf.Abs(dx) > 2.5f ? "key " + (dx < 0 ? "LeftArrow" : "RightArrow") : "tick");
            if (Hero._hp < hp && near.Any(b => !b.gameObject.activeSelf)) return;
        }
        Assert.Fail("no " + shot + " hit the hero");
    }

    /// <summary>
    /// The hero goes at the enemy and slashes it until it dies, opening with the Skill2 slam (a knockdown)
    /// when slam; the clips it played meanwhile. Each slash stagger pushes it away from him at 7.
    /// </summary>
    HashSet<string> Fight(EnemyBase e, bool slam = false)
    {
        var clips = new HashSet<string>();
        for (int i = 0; i < 80 && e.enemyState != EnemyBase.EnemyState.die; i++)
        {
            float dx = e.transform.position.x - Hero.transform.position.x;
            Run("key " + (dx < 0 ? "LeftArrow" : "RightArrow") + (Mathf.Abs(dx) > 1.2f ? " 15" : ""));
            if (Mathf.Abs(dx) > 1.2f) continue;
            if (slam) { Run("key C"); slam = false; }
            else Run("key Space");
            for (int t = 0; t < 20; t++)
            {
                Run("tick");
                clips.Add(e.animator.CurrentState);
                if (e.enemyState == EnemyBase.EnemyState.hit && e.animator.CurrentState == "Behit")
                    Assert.Equal(7 * Mathf.Sign(e.transform.position.x - Hero.transform.position.x), e.rbody.velocity.x, 1);
            }
        }
        Run("tick 60");
        Assert.False(e.gameObject.activeSelf);
        return clips;
    }

    [Fact]
    public void E1RunsInSwingsItsSwordAndFallsUnderTheHerosBlows()
    {
        var e = Meet("mapnormal1", "E1");
        Assert.Equal("Run", e.animator.CurrentState);
        Until(() => e.animator.CurrentState == "Skill1", 400);
        Assert.InRange(Mathf.Abs(e.transform.position.x - Hero.transform.position.x), 0, 1.4f);
        Until(() => e.transform.Find("Sword").gameObject.activeSelf, 30);
        Until(() => Hero.anim.CurrentState == "BeHit", 30);
        Assert.True(Hero._hp < Hero.hp);

        var clips = Fight(e);
        Assert.Contains("Behit", clips);
        Assert.True(clips.Contains("Die0") || clips.Contains("Die1"));
        Assert.Matches(@"^Kill enemies: [1-3]/3$", Shown("Mission"));
        NoException();
    }

    [Fact]
    public void E2PatrolsTurnsAndItsShotsHurtTheHero()
    {
        var e = (E2Control)Meet("mapnormal11", "E2");
        Until(() => Active("BulletE2").Any(), 900);
        // The shot leaves the muzzle the way E2 faces, in its list until it breaks.
        var b = (BulletE2)Active("BulletE2").Single();
        Assert.Equal(-e.transform.right.x * 8, b.rb2d.velocity.x, 2);
        Assert.Equal(e.PosAttack.position.x, b.transform.position.x, 2);
        Assert.Contains(b, e.ListBl);
        // It turns now and then as it patrols.
        float facing = e.transform.eulerAngles.y;
        Until(() => e.transform.eulerAngles.y != facing, 900);
        ShotHitsTheHero("BulletE2", 1200, e);
        Assert.DoesNotContain(e.ListBl, x => !x.gameObject.activeSelf);

        Assert.Contains("Behit", Fight(e));
        NoException();
    }

    [Fact]
    public void E3LobsASpreadOfThreeAndIsKnockedDown()
    {
        var e = (E3Control)Meet("mapnormal21", "E3");
        Until(() => e.ListBl.Count == 3, 600);
        Assert.Equal("Skill2", e.animator.CurrentState);
        // Up 15 degrees from the muzzle and 7 degrees either side, toward the hero.
        var angles = e.ListBl.Select(b => Math.Atan2(b.rb2d.velocity.y, Math.Abs(b.rb2d.velocity.x)) * 180 / Math.PI).OrderBy(a => a).ToArray();
        Assert.Equal(new[] { 8.0, 15, 22 }, angles.Select(a => Math.Round(a)).ToArray());
        Assert.All(e.ListBl, b => Assert.Equal(Mathf.Sign(Hero.transform.position.x - e.transform.position.x), Mathf.Sign(b.rb2d.velocity.x)));
        ShotHitsTheHero("BulletE3", 120);

        var clips = Fight(e, slam: true);
        Assert.Superset(new HashSet<string> { "Knockdown", "Die" }, clips);
        Assert.Equal(LayerMask.NameToLayer("edie"), e.gameObject.layer);
        NoException();
    }

    [Fact]
    public void E4LeapsOntoTheHeroAndSlamsTheGround()
    {
        var e = Meet("mapnormal21", "E4");
        Until(() => e.rbody.velocity.y > 0, 900);
        Assert.Equal(12, e.rbody.velocity.y);
        float x0 = e.transform.position.x, gap = Hero.transform.position.x - x0;
        Run("tick 70");
        // It drifted for a second at the gap's speed (1 to 6), then falls straight.
        Assert.Equal(Mathf.Clamp(Mathf.Abs(gap), 1, 6) * Mathf.Sign(gap), e.transform.position.x - x0, 1);
        Assert.True(e.transform.position.y > GameScene.Ground + 3);
        float hp = Hero._hp;
        Until(() => e.transform.Find("Slam").gameObject.activeSelf, 120);
        Assert.Equal(GameScene.Ground, e.transform.position.y, 1);
        Run("tick 10");
        var fx = PathologicalGames.PoolManager.Pools["effect"].transform;
        Assert.Contains(Enumerable.Range(0, fx.childCount).Select(fx.GetChild), t => t.name == "EffSkillE4" && t.gameObject.activeSelf);
        Assert.True(Hero._hp < hp);

        var clips = Fight(e, slam: true);
        Assert.Superset(new HashSet<string> { "Knockdown", "Die" }, clips);
        NoException();
    }

    [Fact]
    public void E5HoversThenDivesAtTheHeroAndIsGone()
    {
        var e = Meet("mapnormal11", "E5");
        Assert.Equal(2, e.transform.position.y);
        float x = e.transform.position.x;
        Run("tick 10");
        // Cruising at half its speed of 6 toward the hero.
        Assert.Equal(-0.5f * Mathf.Sign(x - Hero.transform.position.x), e.transform.position.x - x, 2);
        Until(() => e.enemyState == EnemyBase.EnemyState.idle, 600);
        Assert.InRange(Mathf.Abs(e.transform.position.x - Hero.transform.position.x), 1, 5);
        Run("tick 47");
        Assert.Equal("Idle", e.animator.CurrentState);
        Run("tick 2");
        Assert.Equal("Skill1", e.animator.CurrentState);
        // The hero turns to it and slashes as it comes down; it takes the blow, then hits him and is gone.
        Run("key " + (e.transform.position.x < Hero.transform.position.x ? "LeftArrow" : "RightArrow"));
        Until(() => Vector3.Distance(e.transform.position, Hero.transform.position) < 3, 60);
        Run("key Space");
        float hp = Hero._hp;
        Until(() => !e.gameObject.activeSelf, 60);
        Assert.True(e.hp < e.OriHp && e.hp > 0);
        Assert.True(Hero._hp < hp);
        Assert.Equal("Kill enemies: 1/4", Shown("Mission"));
        NoException();
    }

    [Fact]
    public void E7ThrowsAVolleyOfRocksAndNeverStaggers()
    {
        var e = (E7Control)Meet("mapnormal11", "E7");
        Assert.Equal(LayerMask.NameToLayer("edie"), e.Shield.layer);
        Until(() => e.bl.Count == 3, 600);
        // One rock a muzzle, each at a whole speed of 8 to 14.
        Assert.Equal(e.PosAttack.Select(p => p.position.y).OrderBy(y => y), e.bl.Select(r => r.transform.position.y).OrderBy(y => y));
        Assert.All(e.bl, r => Assert.Contains(Math.Round(r.rbody.velocity.magnitude, 3), new[] { 8.0, 9, 10, 11, 12, 13, 14 }));
        ShotHitsTheHero("BulletE7", 120);

        Assert.Subset(new HashSet<string> { "Run", "Idle", "Skill1", "Die" }, Fight(e));
        NoException();
    }

    [Fact]
    public void E7sShieldFollowsTheModeAndItsDeathBreaksEveryRockInFlight()
    {
        var e = (E7Control)Meet("maphard11", "E7");
        Assert.Equal(LayerMask.NameToLayer("attackPl"), e.Shield.layer);
        Until(() => e.bl.Count == 3, 600);
        // Killed as a slash does, with three rocks in the air: all three break.
        e.hit(e.hp, Hero.transform.position, false);
        Assert.Empty(e.bl);
        Assert.Empty(Active("BulletE7"));
        NoException();
    }

    [Fact]
    public void E7sShieldInGodModeIsOnTheDashAttackLayer()
    {
        var e = (E7Control)Meet("mapgod11", "E7");
        Assert.Equal(LayerMask.NameToLayer("attackPlDash"), e.Shield.layer);
        NoException();
    }
}
