using UnityEngine;

/// <summary>
/// Pool "enemy", kinds E3, E4, E5 and E7 and the shots they spawn: bodies, hitboxes,
/// numbers and clip tables. Each builder is one entry of Enemies.Kinds.
/// </summary>
public static class EnemiesE3ToE7
{
    // Loops step the AI at their end (OutRun / OutIdle); hit reactions end with OutHit, death clips with Des.
    const string Loops = "Run=0.6*: 0.6 OutRun | Idle=0.6*: 0.6 OutIdle";
    const string Hits = " | Behit=0.4: 0.4 OutHit | Knockdown=1: 1 OutHit | Die=0.8: 0.8 Des";

    /// <summary>
    /// Shooter: the attack clip that nameAni names fires at its shot frame, Skill1 one shot (CallBullet),
    /// Skill2 a spread of three (CallBullet1).
    /// </summary>
    public const string E3Clips = Loops + " | Skill1=0.8: 0.4 CallBullet, 0.8 OutAttack | Skill2=1: 0.5 CallBullet1, 1 OutAttack" + Hits;
    /// <summary>
    /// Leaper: takes off at 12 up (AddForceAttack), drifts toward the hero for a second (EndAttack), and
    /// lands 2.45 s after take-off, where the slam's hitbox and its effect (CallEffAttack) come.
    /// </summary>
    public const string E4Clips = Loops + " | Skill1=3: 0.3 AddForceAttack, 1.3 EndAttack, 2.75 +Slam, 2.75 CallEffAttack, 2.95 -Slam, 3 OutAttack" + Hits;
    /// <summary>Flyer: its code moves it in each state; the dive ends it (die, no death clip).</summary>
    public const string E5Clips = "Run=0.6* | Idle=0.6* | Skill1=0.5*";
    /// <summary>Rock thrower: the volley leaves at the throw frame (CallBullet). It never staggers.</summary>
    public const string E7Clips = Loops + " | Skill1=1: 0.5 CallBullet, 1 OutAttack | Die=0.8: 0.8 Des";

    /// <summary>The spread shooter: it stops 3.5-5 away and lobs three shots from the muzzle, turned 15 degrees up.</summary>
    public static GameObject E3() => Enemies.Body<E3Control>("E3", E3Clips, 3, 200, 8, e =>
    {
        e.speed = 1.5f;
        e.nameAni = "Skill2";
        e.ClampDistanceAttack = new[] { 3.5f, 5f };
        e.ClampDistanceBack = new[] { 2f, 4f };
        e.ClampTimeAttack = new[] { 1.5f, 2.5f };
        Muzzle(e.PosAttack, new Vector3(-0.6f, 1.1f, 0), 15);
    }).gameObject;

    public static GameObject BulletE3() => Prefabs.Asset(() =>
    {
        var b = Wire.Make<BulletE3Control>("BulletE3");
        b.speed = 7;
        Enemies.Shot(b.gameObject, 0.2f);
        return b.gameObject;
    });

    /// <summary>The leaper: it jumps from 2.5-5 away; the slam's hitbox and effect are at its feet in front.</summary>
    public static GameObject E4() => Enemies.Body<E4Control>("E4", E4Clips, 4, 220, 15, e =>
    {
        e.speed = 2f;
        e.ClampDistanceAttack = new[] { 2.5f, 5f };
        e.ClampDistanceBack = new[] { 2f, 4f };
        e.ClampTimeAttack = new[] { 1.5f, 2.5f };
        e.EffPos.localPosition = new Vector3(-0.5f, 0, 0);
        Enemies.Hitbox(e, "Slam", "swordE", new Vector3(-0.3f, 0.5f, 0), new Vector3(2f, 1f, 1f));
    }).gameObject;

    /// <summary>
    /// The dive bomber: no gravity; it cruises at half speed, hovers 0.8 s when the hero is ahead within 5,
    /// then dives at 6 a second. Its body box is _box, the one the dive's overlap test uses.
    /// </summary>
    public static GameObject E5() => Enemies.Body<E5Control>("E5", E5Clips, 5, 60, 15, e =>
    {
        e.speed = 6f;
        e.DelayAttack = 0.8f;
        e.MinDistanceAttack = 1f;
        e.MaxDistanceCallAttack = 5f;
        e._box.center = new Vector3(0, 0.5f, 0);
        e._box.size = new Vector3(0.8f, 1f, 1f);
        e.PosHp.localPosition = new Vector3(0, 1.4f, 0);
        e.rbody.useGravity = false;
    }).gameObject;

    /// <summary>
    /// The rock thrower: three muzzles at the shoulder, 10 degrees down, level and 10 degrees up; a solid shield in
    /// front whose layer its Init sets by the mode.
    /// </summary>
    public static GameObject E7()
    {
        Wire.Sizes["E7Control.PosAttack"] = 3;
        return Enemies.Body<E7Control>("E7", E7Clips, 7, 250, 10, e =>
        {
            e.speed = 1.2f;
            e.ClampDistanceAttack = new[] { 4f, 7f };
            e.ClampTimeAttack = new[] { 1.5f, 2.5f };
            for (int i = 0; i < 3; i++) Muzzle(e.PosAttack[i], new Vector3(-0.5f, 1.5f, 0), 10 * (i - 1));
            var s = e.Shield.AddComponent<BoxCollider>();
            s.center = new Vector3(-0.5f, 0.9f, 0); s.size = new Vector3(0.3f, 1.8f, 1f);
        }).gameObject;
    }

    public static GameObject BulletE7() => Prefabs.Asset(() =>
    {
        // Its E7 (edame) is the one that throws it, set by Init.
        var b = new GameObject("BulletE7").AddComponent<BulletR7Control>();
        b.rbody = b.gameObject.AddComponent<Rigidbody>();
        Enemies.Shot(b.gameObject, 0.25f);
        return b.gameObject;
    });

    /// <summary>A muzzle in front of the body (the face is toward -x), its right turned forward and up by angle.</summary>
    static void Muzzle(Transform t, Vector3 at, float angle)
    {
        t.localPosition = at;
        t.localEulerAngles = new Vector3(0, 180, angle);
    }

}
