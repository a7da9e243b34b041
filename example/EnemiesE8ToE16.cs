using UnityEngine;

/// <summary>
/// Pool "enemy", kinds E8-E12 and E14-E16 and the shots they spawn: bodies, hitboxes,
/// numbers and clip tables. Each builder is one entry of Enemies.Kinds.
/// </summary>
public static class EnemiesE8ToE16
{
    // Loops step the AI at their end (OutRun / OutIdle); attacks end with OutAttack, hit reactions with
    // OutHit, death clips with Des (back to the pool).
    const string Loops = "Run=0.5*: 0.5 OutRun | Idle=0.6*: 0.6 OutIdle";
    const string Hits = " | Behit=0.4: 0.4 OutHit | Knockdown=1: 1 OutHit";
    const string Dies = " | Die0=0.8: 0.8 Des | Die1=0.8: 0.8 Des";
    /// <summary>A swing that switches the Sword hitbox on for its blow.</summary>
    const string Swing = " | Skill1=0.8: 0.35 +Sword, 0.5 -Sword, 0.8 OutAttack";

    /// <summary>Shooter: Skill1 fires the straight shot, Skill2 raises the ground wave in front.</summary>
    public const string E8Clips = Loops + " | Skill1=0.9: 0.45 CallBullet1, 0.9 OutAttack | Skill2=1: 0.5 CallBullet12, 1 OutAttack"
        + " | Knockdown=1: 1 OutHit | Die=0.8: 0.8 Des";
    /// <summary>
    /// The ground wave: its three spikes rise one after another, then it breaks (DisableObj, as when its
    /// E8 is knocked down: off E8's list, which holds only live waves, and back to the pool).
    /// </summary>
    public const string Bullet2E8Clips = "bullet2E8Idle=0.1 | bullet2E8Run=1.2: 0 +PosBlChil0, 0.2 +PosBlChil1, 0.4 +PosBlChil2, 1.2 DisableObj";
    /// <summary>Boomerang thrower: the blade flies 0.8 s, turns in 0.4 s and is caught back 2 s after the throw.</summary>
    public const string E9Clips = Loops + " | Skill1=2.4: 0.3 CallBullet, 2.3 DisableBullet, 2.4 OutAttack" + Hits + Dies;
    public const string E10Clips = Loops + Swing + Hits + Dies;
    /// <summary>E11 and E14 never stagger nor fall.</summary>
    public const string SteadyClips = Loops + Swing + Dies;
    /// <summary>
    /// Flyer: Skill1 dives (AddForceSkill) and lands by 0.5 s (the blast is its collision with the
    /// ground), heals (StartBuffHp) and sits, climbs back at 7 a second (OutForce) the 2.95 from the
    /// ground to its height 1.45, stops healing and ends (OutAttack). Its death returns it at once.
    /// </summary>
    public const string E12Clips = "Run=0.5*: 0.5 OutRun | Idle=0.6*: 0.6 OutIdle"
        + " | Skill1=1.35: 0.3 AddForceSkill, 0.5 StartBuffHp, 0.9 OutForce, 1.3 StopBuffHp, 1.32 OutAttack";
    /// <summary>E15, also thrown in by E16: it lands knocked down and gets up at the end of Knockdown.</summary>
    public const string E15Clips = Loops + Swing + " | Behit=0.4: 0.4 OutHit | Knockdown=1.2: 1.2 OutHit | Die=0.8: 0.8 Des";
    /// <summary>Summoner: a close swing or a call from afar; an E15 comes out every 0.2 s between StartCallE and StopCallE.</summary>
    public const string E16Clips = "Run=0.5*: 0.5 OutRun | Idle=0.6*: 0.6 OutIdle"
        + " | Skill2=1: 0.3 StartCallE, 0.35 +Sword, 0.5 -Sword, 0.75 StopCallE, 1 OutAttack"
        + " | Skill3=1.2: 0.2 StartCallE, 0.9 StopCallE, 1.2 OutAttack" + Hits + " | Die=0.8: 0.8 Des";

    // The brawlers' numbers: attack from 0.8-1.4, back off 2-4, wait 1-2 s between blows.
    static readonly float[] Reach = { 0.8f, 1.4f }, Back = { 2f, 4f }, Wait = { 1f, 2f };

    public static GameObject E8() => Enemies.Body<E8Control>("E8", E8Clips, 8, 200, 12, e =>
    {
        e.speed = 1.5f;
        e.ClampDistanceAttack = new[] { 2.5f, 4f };
        e.ClampTimeAttack = new[] { 1.5f, 2.5f };
        // The shot leaves from the hand, its muzzle turned forward (the shot flies along the muzzle's right);
        // the wave rises from the ground in front.
        e.PosAttack = new[] { Point(e, "PosAttack0", new Vector3(-0.6f, 1f, 0)), Point(e, "PosAttack1", new Vector3(-0.8f, 0, 0)) };
        e.PosAttack[0].localEulerAngles = new Vector3(0, 180, 0);
    }).gameObject;

    public static GameObject Bullet1E8() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<BulletE8Control>("bullet1E8");
        b.speed = 8; b.delayTime = 1.2f;
        b.rbody.useGravity = false;
        Enemies.Shot(b.gameObject, 0.25f);
        return b.gameObject;
    });

    /// <summary>
    /// The wave: its root knocks back what stands at its foot; its three spikes ahead (PosBlChil) each
    /// deal the damage of E8 (the prefab the spikes name).
    /// </summary>
    public static GameObject Bullet2E8() => Prefabs.Asset(() =>
    {
        Wire.ClipsOf[typeof(Bullet2E8Control)] = Bullet2E8Clips;
        Wire.Sizes["Bullet2E8Control.PosBlChil"] = 3;
        var b = Wire.Make<Bullet2E8Control>("bullet2E8");
        b.gameObject.layer = LayerMask.NameToLayer("attackPl");
        Box(b.gameObject, new Vector3(-0.4f, 0.6f, 0), new Vector3(0.8f, 1.2f, 1f));
        var owner = E8().GetComponent<E8Control>();
        for (int i = 0; i < 3; i++)
        {
            var part = b.PosBlChil[i];
            part.layer = b.gameObject.layer;
            part.transform.localPosition = new Vector3(-1.2f - i, 0, 0);
            Box(part, new Vector3(0, 0.6f, 0), new Vector3(0.8f, 1.2f, 1f));
            part.AddComponent<ColliderBullet2E8Control>().e = owner;
            part.SetActive(false);
        }
        return b.gameObject;
    });

    public static GameObject E9() => Enemies.Body<E9Control>("E9", E9Clips, 9, 240, 10, e =>
    {
        e.speed = 2f;
        e.minDistanceAttack = 4f;
        e.ClampTimeAttack = new[] { 1f, 2f };
        e.PosAttack.localPosition = new Vector3(-0.6f, 1f, 0);
    }).gameObject;

    public static GameObject BulletE9() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<BulletE9Control>("BulletE9");
        b.speed = 8;
        Enemies.Shot(b.gameObject, 0.3f);
        return b.gameObject;
    });

    public static GameObject E10() => Enemies.Body<E10Control>("E10", E10Clips, 10, 300, 14, e =>
    {
        e.speed = 2.5f; e.ClampDistanceAttack = Reach; e.ClampDistanceBack = Back; e.ClampTimeAttack = Wait;
        Sword(e);
    }).gameObject;

    public static GameObject E11() => Enemies.Body<E11Control>("E11", SteadyClips, 11, 260, 16, e =>
    {
        e.speed = 2f; e.ClampDistanceAttack = Reach; e.ClampTimeAttack = Wait;
        Sword(e);
    }).gameObject;

    public static GameObject E12() => Enemies.Body<E12Control>("E12", E12Clips, 12, 150, 18, e =>
    {
        // A run clip carries it 1.5, less than the width of its attack range on both sides of the hero.
        e.speed = 3f;
        e.ClampDistanceAttack = new[] { 0.8f, 1.2f };
        e.ClampTimeAttack = new[] { 0.5f, 1.5f };
        // Its body hangs 1 below its anchor: a jump attack reaches it hovering, and it lands 1 over the ground.
        var box = e.GetComponent<BoxCollider>();
        box.center = new Vector3(0, 0.2f, 0); box.size = new Vector3(1f, 2.4f, 1f);
    }).gameObject;

    public static GameObject E14() => Enemies.Body<E14Control>("E14", SteadyClips, 14, 240, 15, e =>
    {
        e.speed = 2.2f; e.ClampDistanceAttack = Reach; e.ClampDistanceBack = Back; e.ClampTimeAttack = Wait;
        Sword(e);
    }).gameObject;

    public static GameObject E15() => Enemies.Body<E15Control>("E15", E15Clips, 15, 200, 8, e =>
    {
        e.speed = 2.8f; e.ClampDistanceAttack = Reach; e.ClampDistanceBack = Back; e.ClampTimeAttack = Wait;
        Sword(e);
    }).gameObject;

    public static GameObject E16() => Enemies.Body<E16Control>("E16", E16Clips, 16, 360, 14, e =>
    {
        e.speed = 1.8f; e.ClampDistanceAttack = Reach; e.ClampDistanceBack = Back; e.ClampTimeAttack = Wait;
        Sword(e);
    }).gameObject;

    /// <summary>The sword hitbox in front, on while the swing's clip says.</summary>
    static void Sword(EnemyBase e) => Enemies.Hitbox(e, "Sword", "swordE", new Vector3(-0.8f, 0.8f, 0), new Vector3(1f, 1.2f, 1f));

    static Transform Point(Component e, string name, Vector3 at)
    {
        var t = new GameObject(name).transform;
        t.SetParent(e.transform, false);
        t.localPosition = at;
        return t;
    }


    static void Box(GameObject go, Vector3 center, Vector3 size)
    {
        var c = go.AddComponent<BoxCollider>();
        c.isTrigger = true; c.center = center; c.size = size;
    }
}
