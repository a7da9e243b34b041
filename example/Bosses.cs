using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pool "enemy", the bosses and what they spawn: Boss1-Boss3, their shots, Boss2's falling
/// Rock; and the boss HP bar's banner. Each builder is one entry of Enemies.Kinds.
/// </summary>
public static class Bosses
{
    /// <summary>
    /// Boss 1: runs in and swings (Skill1) or fires a shot from its hand (Skill2); its loops step its AI.
    /// </summary>
    public const string Boss1Clips = "Run=0.6*: 0.6 OutRun | Idle=0.6*: 0.6 OutIdle"
        + " | Skill1=1: 0.4 +Sword, 0.6 -Sword, 1 OutAttack | Skill2=1: 0.5 CallBullet, 1 OutAttack | Die=1.5: 1.5 Des";
    /// <summary>
    /// Boss 2: two swings (Skill1, Skill2); the leap back to the far bound (Skill3: aim, take off at 13
    /// up, half a second of drift, land); the stomp (Skill4: its shock wave BulletBoss2 and three rocks,
    /// then idle through OutSkill7); the dash across the arena (Skill5).
    /// </summary>
    public const string Boss2Clips = "Run=0.6*: 0.6 OutRun | Idle=0.6*: 0.6 OutIdle"
        + " | Skill1=1: 0.4 +Sword, 0.6 -Sword, 1 OutAttack | Skill2=1.2: 0.5 +Sword, 0.8 -Sword, 1.2 OutAttack"
        + " | Skill3=3: 0 OnSkill3, 0.2 AddForeSkill3, 0.7 changeIsmoveSkill, 3 OutSkill3"
        + " | Skill4=2: 0.3 CallBullet2, 0.5 CallCreateRock, 0.9 CallCreateRock, 1.3 CallCreateRock, 1.6 StopBullet2, 2 OutSkill7"
        + " | Skill5=1: 0 AcceptIsMoveSkill, 0 +Dash, 0.7 -Dash, 0.7 changeIsmoveSkill, 1 OutSkill5 | Die=1.5: 1.5 Des";
    /// <summary>
    /// Boss 3, hovering: a fan of three shots (Skill1); the lunge at the hero that ends when it gets
    /// there (Skill2); the dive whose grab hitbox catches the hero (Skill3), landing on the ground
    /// (Skill4) or rising with him (Skill5), else flying back up at the clip's end (a dive at a hero in
    /// the air can miss both); vanishing for the rain of shots (Skill6) and the return (Spawn). A boss
    /// that dies holding the hero lets him go.
    /// </summary>
    public const string Boss3Clips = "Idle=0.6*: 0.6 OutIdle | Run=0.5*: 0.5 OutRun"
        + " | Skill1=1: 0.5 CallBullet, 1 OutAttack | Skill2=1.5: 0.2 CallMoveSkill1, 0.2 +Claw"
        + " | Skill3=2: 0.3 CallMoveSkill3, 0.3 +Grab, 2 moveback | Skill4=1: 1 moveback | Skill5=2*"
        + " | Skill6=1.2: 1.2 CallEndSkill6 | Spawn=1: 1 OutSkill5 | Die=1.5: 0 releasePlayer, 1.5 Des";

    public static GameObject Boss1() => Boss<Boss1Control>("Boss1", Boss1Clips, 101, 800, 20, e =>
    {
        e.speed = 2.5f;
        e.LimitDistanceAttack = new[] { 1.2f, 2f };
        e.LimitTimeAttack = new[] { 1f, 2f };
        e.PosAttack.localPosition = new Vector3(-0.8f, 1.2f, 0);
        Enemies.Hitbox(e, "Sword", "swordE", new Vector3(-1f, 0.9f, 0), new Vector3(1.6f, 1.6f, 1f));
    });

    /// <summary>
    /// Boss 2 on the ground, its body solid for the leap. limitSkill 8: OutAttack's first roll is 1-7, so
    /// below half its HP the leap comes 5 times in 7 (above half re-rolled to 1-3).
    /// </summary>
    public static GameObject Boss2() => Boss<Boss2Control>("Boss2", Boss2Clips, 102, 2500, 25, e =>
    {
        e.speed = 3f;
        e.limitSkill = 8;
        e.LimitDistanceAttack = new[] { 1.5f, 2.5f };
        e.LimitTimeAttack = new[] { 0.5f, 1.5f };
        e.LimitPosition = new float[2];
        Enemies.Hitbox(e, "Sword", "swordE", new Vector3(-1.2f, 1f, 0), new Vector3(2f, 2f, 1f));
        Enemies.Hitbox(e, "Dash", "swordE", new Vector3(0, 1f, 0), new Vector3(2.4f, 2f, 1f));
    });

    /// <summary>
    /// Boss 3 flies (no gravity until it dies); its body is centred on it, and its muzzle points down
    /// and forward. The grab hitbox holds the hero at the hand below it, 1 behind in z: held 1 in front of
    /// the hand (Player1Control.OnHitBoss3), he stays in the plane of play.
    /// </summary>
    public static GameObject Boss3() => Boss<Boss3Control>("Boss3", Boss3Clips, 103, 1600, 20, e =>
    {
        e.speed = 4f;
        e.speedSkill2 = 14f;
        e.LimitTimeAttack = new[] { 1f, 2f };
        e.LimitPosition = new float[2];
        e.rbody.useGravity = false;
        e.col.center = Vector3.zero;
        e.PosHp.localPosition = new Vector3(0, 1.2f, 0);
        e.posAttack.localPosition = new Vector3(-0.8f, -0.3f, 0);
        e.posAttack.localEulerAngles = new Vector3(0, 0, 225);
        Enemies.Hitbox(e, "Claw", "swordE", new Vector3(-0.6f, -0.3f, 0), new Vector3(1.6f, 1.2f, 1f));
        var hand = new GameObject("Hand").transform;
        hand.SetParent(e.transform, false);
        hand.localPosition = new Vector3(0, -1.6f, 1);
        var grab = new GameObject("Grab") { layer = LayerMask.NameToLayer("attackPl") };
        grab.transform.SetParent(e.transform, false);
        var box = grab.AddComponent<BoxCollider>();
        box.isTrigger = true; box.center = new Vector3(0, -0.9f, 0); box.size = new Vector3(2.4f, 1.2f, 1f);
        var g = grab.AddComponent<GrabBoss3Control>();
        g.E = e; g.hand = hand;
        grab.SetActive(false);
    });

    public static GameObject BulletBoss1() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<BulletBoss1Control>("BulletBoss1");
        b.speed = 8; b.delayTime = 2;
        Enemies.Shot(b.gameObject, 0.3f);
        return b.gameObject;
    });

    /// <summary>Boss 2's shock wave: a low hitbox on both sides of the stomp, on while its clip loops.</summary>
    public static GameObject BulletBoss2() => Prefabs.Asset(() =>
    {
        var go = new GameObject("BulletBoss2");
        var b = go.AddComponent<BulletBoss2Control>();
        b.ani = go.AddComponent<Animator>();
        b.ani.runtimeAnimatorController = Clips.Parse("BulletBoss2=0.5*: 0 +d | bulletBoss2Deactive=0.3: 0.3 deactive");
        b._partucle = go.AddComponent<ParticleSystem>();
        var d = new GameObject("d") { tag = "skillE", layer = LayerMask.NameToLayer("attackPl") };
        d.transform.SetParent(go.transform, false);
        var box = d.AddComponent<BoxCollider>();
        box.isTrigger = true; box.center = new Vector3(0, 0.5f, 0); box.size = new Vector3(8f, 1f, 1f);
        b.d = d.AddComponent<DamageEnemyControl>();
        d.SetActive(false);
        return go;
    });

    public static GameObject BulletBoss3() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<BulletBoss3Control>("BulletBoss3");
        b.speed = 9; b.delayTime = 3;
        b.gameObject.AddComponent<Renderer>();
        Enemies.Shot(b.gameObject, 0.3f);
        return b.gameObject;
    });

    /// <summary>Boss 3's rain: shots that come in from 15 away toward where the hero stood and fly on.</summary>
    public static GameObject Bullet2Boss3() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<Bullet2Boss3Control>("bullet2Boss3");
        b.speed = 10; b.delayTime = 3;
        Enemies.Shot(b.gameObject, 0.3f);
        return b.gameObject;
    });

    /// <summary>
    /// The falling rock: not an enemy the hero strikes; a trigger that breaks on the ground or on the hero.
    /// Its one clip is the fall.
    /// </summary>
    public static GameObject Rock() => Prefabs.Asset(() =>
    {
        Wire.ClipsOf[typeof(RockControl)] = "Knockdown=0.5*";
        var r = Wire.Make<RockControl>("Rock");
        r.damage = 10; r.OriHp = 1;
        var box = r.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true; box.size = new Vector3(0.8f, 0.8f, 1f);
        return r.gameObject;
    });

    /// <summary>
    /// The boss HP bar (hidden until a boss comes) with its number, and the banner its showing brings:
    /// unscaled, so it plays while the boss's entry holds time still, and its clip ends with des.
    /// </summary>
    public static void HpBar(hpBossControl bar)
    {
        bar.t.name = "Boss HP";
        var b = bar.banner;
        b.name = "Boss banner";
        b.AddComponent<Text>().text = "WARNING! BOSS";
        b.AddComponent<UIBossnimator>();
        var a = b.AddComponent<Animator>();
        a.updateMode = AnimatorUpdateMode.UnscaledTime;
        a.runtimeAnimatorController = Clips.Parse("Banner=2: 2 des");
        b.SetActive(false);
    }

    /// <summary>A boss: an enemy body, wider, its number higher over the head.</summary>
    static GameObject Boss<T>(string name, string clips, int id, float hp, float damage, Action<T> set) where T : EnemyBase
        => Enemies.Body<T>(name, clips, id, hp, damage, e =>
        {
            e.GetComponent<BoxCollider>().size = new Vector3(1.4f, 1.6f, 1f);
            e.PosHp.localPosition = new Vector3(0, 2.2f, 0);
            set(e);
        }).gameObject;

}
