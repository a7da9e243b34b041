using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Pool "enemy": the enemy prefabs and their shots by the names the waves and the enemies spawn, each
/// with its body, hitbox, numbers and clip table. A new kind is one entry in Kinds.
/// </summary>
public static class Enemies
{
    /// <summary>
    /// Melee enemy: the Skill1 clip switches its sword hitbox on for the swing; Run and Idle step its
    /// AI at each loop's end; the death clips end with Des (back to the pool).
    /// </summary>
    public const string E1Clips = "Run=0.5*: 0.5 OutRun | Idle=0.6*: 0.6 OutIdle | Skill1=0.8: 0.35 +Sword, 0.5 -Sword, 0.8 OutAttack"
        + " | Behit=0.4: 0.4 OutHit | Knockdown=1: 1 OutHit | Die0=0.8: 0.8 Des | Die1=0.8: 0.8 Des";
    /// <summary>Patrolling shooter: fires at the Skill1 clip's shot frame.</summary>
    public const string E2Clips = "Run=0.8*: 0.8 OutRun | Idle=0.6*: 0.6 OutIdle | Skill1=0.8: 0.4 CallBullet, 0.8 OutAttack"
        + " | Behit=0.4: 0.4 OutHit | Knockdown=1: 1 OutHit | Die=0.8: 0.8 Des";

    /// <summary>The prefabs of pool "enemy" by name.</summary>
    public static readonly Dictionary<string, Func<GameObject>> Kinds = new Dictionary<string, Func<GameObject>>
    {
        ["E1"] = () => Body<E1Control>("E1", E1Clips, 1, 60, 10, e =>
        {
            e.speed = 2.5f;
            e.ClampDistanceAttack = new[] { 0.8f, 1.4f };
            e.ClampDistanceBack = new[] { 2f, 4f };
            e.ClampTimeAttack = new[] { 1f, 2f };
            Hitbox(e, "Sword", "swordE", new Vector3(-0.8f, 0.8f, 0), new Vector3(1f, 1.2f, 1f));
        }).gameObject,
        ["E2"] = () => Body<E2Control>("E2", E2Clips, 2, 90, 12, e =>
        {
            e.speed = 1.5f;
            e.ClampTimeAttack = new[] { 1f, 2f };
            e.PosAttack.localPosition = new Vector3(-0.6f, 1f, 0);
        }).gameObject,
        ["BulletE2"] = () => Prefabs.Asset(() =>
        {
            var b = Wire.Make<BulletE2>("BulletE2");
            b.speed = 8;
            Shot(b.gameObject, 0.2f);
            return b.gameObject;
        }),
        // E3, E4, E5, E7 and their shots, built in EnemiesE3ToE7.cs.
        ["E3"] = EnemiesE3ToE7.E3, ["BulletE3"] = EnemiesE3ToE7.BulletE3, ["E4"] = EnemiesE3ToE7.E4, ["E5"] = EnemiesE3ToE7.E5,
        ["E7"] = EnemiesE3ToE7.E7, ["BulletE7"] = EnemiesE3ToE7.BulletE7,
        // E8-E12, E14-E16 and their shots, built in EnemiesE8ToE16.cs.
        ["E8"] = EnemiesE8ToE16.E8, ["bullet1E8"] = EnemiesE8ToE16.Bullet1E8, ["bullet2E8"] = EnemiesE8ToE16.Bullet2E8,
        ["E9"] = EnemiesE8ToE16.E9, ["BulletE9"] = EnemiesE8ToE16.BulletE9, ["E10"] = EnemiesE8ToE16.E10, ["E11"] = EnemiesE8ToE16.E11,
        ["E12"] = EnemiesE8ToE16.E12, ["E14"] = EnemiesE8ToE16.E14, ["E15"] = EnemiesE8ToE16.E15, ["E16"] = EnemiesE8ToE16.E16,
        // The bosses, their shots and Boss2's rocks, built in Bosses.cs.
        ["Boss1"] = Bosses.Boss1, ["BulletBoss1"] = Bosses.BulletBoss1, ["Boss2"] = Bosses.Boss2, ["BulletBoss2"] = Bosses.BulletBoss2,
        ["Rock"] = Bosses.Rock, ["Boss3"] = Bosses.Boss3, ["BulletBoss3"] = Bosses.BulletBoss3, ["bullet2Boss3"] = Bosses.Bullet2Boss3,
    };

    /// <summary>Registers every kind in the scene's pool "enemy".</summary>
    public static void Pool()
    {
        var pool = PoolManager.Pools["enemy"];
        foreach (var make in Kinds.Values) pool.Add(make());
    }

    /// <summary>
    /// An enemy: tagged and layered "enemy", a body on the ground, its hp anchor over the head; id is
    /// the mission id; typeEnemy 1 (a normal-list enemy, freeing a normal slot when it dies).
    /// </summary>
    public static T Body<T>(string name, string clips, int id, float hp, float damage, Action<T> set) where T : EnemyBase
        => Prefabs.Asset(() =>
        {
            Wire.ClipsOf[typeof(T)] = clips;
            var e = Wire.Make<T>(name);
            e.gameObject.tag = "enemy";
            e.gameObject.layer = LayerMask.NameToLayer("enemy");
            // The body box is the one an Inspector field may already name (E5's _box).
            var box = e.GetComponent<BoxCollider>() ?? e.gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.8f, 0);
            box.size = new Vector3(0.8f, 1.6f, 1f);
            e.PosHp.localPosition = new Vector3(0, 2f, 0);
            e.id = id; e.typeEnemy = 1;
            e.OriHp = e.hp = hp; e.damage = damage;
            set(e);
            return e;
        });

    /// <summary>A shot: a trigger ball on layer attackPl (a dash passes through it).</summary>
    public static void Shot(GameObject go, float radius)
    {
        go.layer = LayerMask.NameToLayer("attackPl");
        var c = go.AddComponent<SphereCollider>();
        c.isTrigger = true; c.radius = radius;
    }

    /// <summary>A melee hitbox child (off until the attack clip switches it on) that names its enemy.</summary>
    public static void Hitbox(EnemyBase e, string name, string tag, Vector3 center, Vector3 size)
    {
        var go = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer("attackPl") };
        go.transform.SetParent(e.transform, false);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true; box.center = center; box.size = size;
        go.AddComponent<DamageEnemyControl>().EBase = e;
        go.SetActive(false);
    }
}
