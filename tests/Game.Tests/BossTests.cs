/*
 * Checks each boss through a whole level on autoplay. Play sets up the hero and loads the scene,
 * and Live finds the spawned boss, which Until hands back once it is non-null. FightToTheEnd then
 * ticks until the boss dies, collecting the animator states it showed and calling an optional
 * per-tick probe. Afterwards it checks the empty HP bar, the shown play time and the won game
 * state. Each test sets flags from its probe and asserts them once the fight ends, so a flag
 * records whether something happened at any tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bosses and Boss2's rocks: each ends the last wave of its level, shows the boss HP
/// bar and freezes time until its banner is gone, runs its skills and dies.
/// </summary>
public class BossTests : GameTest
{
    /// <summary>A level of that scene played on autoplay by a hero with 60 health upgrades (he outlives every boss).</summary>
    void Play(string scene, string map)
    {
        Veteran(map, 60);
        PowerUpControl.AutoPlay = true;
        Run("scene " + scene);
    }

    /// <summary>
    /// Returns the first instance of T that is active and enabled, or null while none has spawned.
    /// </summary>
    static T Live<T>() where T : MonoBehaviour => Engine.Behaviours().OfType<T>().FirstOrDefault(b => b.isActiveAndEnabled);

    /// <summary>The boss's clips until it dies, and that the level is then won.</summary>
    HashSet<string> FightToTheEnd(EnemyBase boss, Action each = null)
    {
        var clips = new HashSet<string>();
        // The probe runs before the death check on every tick, for up to 200 * 60 ticks, which is
        // 200 s at 60 ticks a second.
        Until(() => { clips.Add(boss.animator.CurrentState); each?.Invoke(); return boss.enemyState == EnemyBase.EnemyState.die; }, 200 * 60);
        Assert.Equal("0/" + boss.OriHp, Shown("Boss HP"));
        // Up to a minute more for the "Time played" row to appear before the outcome is read.
        Assert.True(Until(() => Shown("Time played") != null, 60 * 60));
        Assert.Equal(GameStatesControl.GameState.win, GameStatesControl.Instance.gameState);
        Assert.DoesNotContain(log, l => l.StartsWith("exception:"));
        return clips;
    }

    [Fact]
    public void Boss1FreezesTimeUntilItsBannerEndsThenFightsAndDies()
    {
        Play("GamePlay", "mapnormal1");
        Assert.Null(Shown("Boss HP"));
        var boss = Until(Live<Boss1Control>, 200 * 60);
        Assert.Equal("Stage 3/3", Shown("Stage"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("WARNING! BOSS", Shown("Boss banner"));
        Assert.NotNull(Shown("Boss HP"));
        // Both positions are recorded at the freeze and compared as one tuple after 60 more ticks,
        // so any drift by either fails.
        Vector3 at = boss.transform.position, hero = Hero.transform.position;
        Run("tick 60");
        Assert.Equal((at, hero), (boss.transform.position, Hero.transform.position));
        // After 130 ticks in all, time runs again and the banner is gone.
        Run("tick 70");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Shown("Boss banner"));

        bool shot = false;
        // The flag stays true once any BulletBoss1Control was live, so the next assert ties those
        // shots to Skill2 having played.
        var clips = FightToTheEnd(boss, () => shot |= Live<BulletBoss1Control>() != null);
        Assert.Contains("Skill1", clips);
        Assert.Equal(clips.Contains("Skill2"), shot);
        Assert.Equal(LayerMask.NameToLayer("edie"), boss.gameObject.layer);
    }

    [Fact]
    public void Boss2LeapsToABoundDashesAcrossAndBelowHalfItsHpStompsUntouchableInThoseSkills()
    {
        Play("GamePlay 1", "mapnormal11");
        var boss = Until(Live<Boss2Control>, 200 * 60);
        Assert.Equal(0f, Time.timeScale);
        // The same 130-tick freeze as Boss1 before the fight resumes.
        Run("tick 130");
        Assert.Equal(1f, Time.timeScale);
        float hp = boss.hp;
        string was = "";
        bool hurt = false, early = false, wave = false, offBound = false;
        var clips = FightToTheEnd(boss, () =>
        {
            string c = boss.animator.CurrentState;
            bool big = boss.enemyState == EnemyBase.EnemyState.attack && (c == "Skill3" || c == "Skill4" || c == "Skill5");
            // Counts as hurt only if HP fell between two ticks that are both in the same big
            // skill, so damage taken on the tick a skill starts is not counted.
            hurt |= big && was == c && boss.hp < hp;
            // With OriHp 100, Skill4 at hp 60 sets this flag, while at hp 50 it does not.
            early |= c == "Skill4" && boss.hp > boss.OriHp / 2;
            // Checked on the first tick after Skill5 ends, when the dash should have stopped
            // inside LimitPosition.
            offBound |= was == "Skill5" && c != was && !boss.LimitPosition.Contains(boss.transform.position.x);
            wave |= Live<BulletBoss2Control>() != null;
            (hp, was) = (boss.hp, c);
        });
        Assert.Contains("Skill1", clips);
        Assert.Contains("Skill3", clips);
        Assert.True(clips.Contains("Skill4") || clips.Contains("Skill5"));
        Assert.False(hurt);
        Assert.False(early);
        Assert.False(offBound);
        Assert.Equal(clips.Contains("Skill4"), wave);
    }

    static List<RockControl> Rocks() => Engine.Behaviours().OfType<RockControl>().Where(r => r.isActiveAndEnabled).ToList();

    [Fact]
    public void RocksAreMarkedFallAfterASecondAndAHalfStunTheHeroAndBreak()
    {
        Play("GamePlay 1", "mapnormal11");
        var boss = Until(Live<Boss2Control>, 200 * 60);
        // The stomp and its rocks come only below half HP, so the test waits for that first.
        Until(() => boss.hp <= boss.OriHp / 2, 200 * 60);
        // Below half its HP the boss stomps; the hero, off autoplay now, runs under the nearest rock of each stomp.
        Run("set Player1Control.AutoPlay False");
        bool stunned = false;
        float killed = PlayerPrefs.GetFloat("enemykilled");
        for (int n = 0; n < 6 && !stunned; n++)
        {
            var rock = Until(Live<RockControl>, 60 * 60);
            // Each rock starts held at a height of 5.4, kinematic, until it drops.
            Assert.Equal((5.4f, true), (rock.transform.position.y, rock.rbody.isKinematic));
            Assert.NotNull(GameObject.Find("EffRockInit"));
            Assert.Equal("Skill4", boss.animator.CurrentState);
            Assert.NotNull(Live<BulletBoss2Control>());
            float taken = Hero.DamageTaken;
            int held = 0;
            // Each pass sends one key command, so the loop steps the game until every rock has
            // broken.
            for (var rocks = Rocks(); rocks.Count > 0; rocks = Rocks())
            {
                float x = rocks.OrderBy(r => Mathf.Abs(r.transform.position.x - Hero.transform.position.x)).First().transform.position.x;
                // Within 0.2 of the rock's x the hero stops, so he stays under it.
                Run("key " + (Mathf.Abs(x - Hero.transform.position.x) < 0.2f ? "None" : x < Hero.transform.position.x ? "LeftArrow" : "RightArrow"));
                // Counts passes while the first rock still hangs; at one tick a pass, 89 passes
                // are about a second and a half.
                if (rock.rbody.isKinematic) held++;
                // A rock that still hangs must not have moved from 5.4.
                Assert.All(Rocks(), r => Assert.True(!r.rbody.isKinematic || r.transform.position.y == 5.4f));
                stunned |= Hero.anim.CurrentState == "Stun";
            }
            Assert.True(held >= 89);
            Assert.NotNull(GameObject.Find("EffRock"));
            stunned &= Hero.DamageTaken < taken;
        }
        Assert.True(stunned);
        // A rock that breaks is no kill.
        Assert.Equal(killed, PlayerPrefs.GetFloat("enemykilled"));
        Assert.DoesNotContain(log, l => l.StartsWith("exception:"));
    }

    [Fact]
    public void Boss3LiftsTheHeroItCatchesThenShootsLungesAndBelowHalfRainsShots()
    {
        Play("GamePlay 2", "mapnormal21");
        var boss = Until(Live<Boss3Control>, 200 * 60);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1.3f, boss.transform.position.y);
        // Off autoplay the hero stands still: a dive catches him at the hand and lifts him until the boss is back up.
        Run("set Player1Control.AutoPlay False");
        // Until hands back the hero's parent once it is set, so this asserts that the catch put
        // him under "Hand".
        Assert.Equal("Hand", Until(() => Hero.transform.parent, 60 * 60)?.name);
        Assert.Equal(("Skill5", "Shackle"), (boss.animator.CurrentState, Hero.anim.CurrentState));
        float from = Hero.transform.position.y, lifted = from;
        // Follows the highest point reached while he is carried, for up to 10 s.
        Until(() => { lifted = Mathf.Max(lifted, Hero.transform.position.y); return Hero.transform.parent == null; }, 10 * 60);
        Assert.True(lifted > from + 0.5f);
        Assert.Equal((1.3f, "Idle"), (boss.transform.position.y, boss.animator.CurrentState));

        Run("set Player1Control.AutoPlay True");
        bool fan = false, rain = false;
        var clips = FightToTheEnd(boss, () =>
        {
            // Counts the shots live on the same tick, so three at once marks a fan.
            fan |= Engine.Behaviours().OfType<BulletBoss3Control>().Count(b => b.isActiveAndEnabled) >= 3;
            rain |= Live<Bullet2Boss3Control>() != null;
        });
        // All five clips must be among those seen, and others may appear too.
        Assert.Superset(new HashSet<string> { "Skill1", "Skill2", "Skill6", "Spawn", "Die" }, clips);
        Assert.True(fan && rain);
    }
}
