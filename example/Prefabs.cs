using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs: assets that pools and Resources.Load clone. Art is blank; each prefab carries the
/// components, references and clip table that its scripts use.
/// </summary>
public static class Prefabs
{
    public static T Asset<T>(Func<T> make)
    {
        bool was = Engine.MakingAssets;
        Engine.MakingAssets = true;
        try { return make(); }
        finally { Engine.MakingAssets = was; }
    }

    /// <summary>The gear tables on the scene's systems object: a blank picture and a name for each of the
    /// 15 pieces of a slot (3 wings), and the gear data.</summary>
    public static void Gear(GameObject systems)
    {
        var gear = systems.AddComponent<CreateGearControl>();
        Wire.Sizes["CreateGearControl.ListImgWeapon"] = Wire.Sizes["CreateGearControl.ListImgHelmet"] = 15;
        Wire.Sizes["CreateGearControl.ListImgBody"] = Wire.Sizes["CreateGearControl.ListImgRing"] = 15;
        Wire.Sizes["CreateGearControl.ListImgWing"] = 3;
        Wire.Fill(gear, 0);
        gear.value = (ListValueGearProperties)Resources.Load("Database/gear");
        gear.ListNameWeapon = Names("Sword", 15); gear.ListNameHelmet = Names("Helmet", 15);
        gear.ListNameBody = Names("Armor", 15); gear.ListNameRing = Names("Ring", 15); gear.ListNameWing = Names("Wings", 3);
    }

    static string[] Names(string kind, int n) => Enumerable.Range(1, n).Select(i => kind + " " + i).ToArray();

    public static BaseGame[] BaseGames => new[] { "attack", "shield", "health", "critdamage" }
        .Select(s => (BaseGame)Resources.Load("Database/base/" + s)).ToArray();

    /// <summary>An empty object: a model with no art, such as a weapon or "wing100" (none).</summary>
    public static GameObject Empty(string name) => Asset(() => new GameObject(name));

    /// <summary>The hero with body N: the scripts, its bones, body, collider and clip table.</summary>
    public static GameObject Hero(string name) => Asset(() =>
    {
        var p = Wire.Make<Player1Control>(name);
        p.shadow = null;
        var go = p.gameObject;
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("player");
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.8f, 0);
        box.size = new Vector3(0.6f, 1.6f, 1f);
        p.anim.runtimeAnimatorController = Clips.Parse(Clips.Hero);
        p.baseGame = BaseGames;
        p.basePlayer = (BasePlayer)Resources.Load("Database/base/player");
        p.speed = 4f; p.highJump = 9f; p.speedDash = 14f; p.scaleSpeedD = 1f; p.TimeShadowRate = 0.05f;
        // His bones: the feet at the object, the body's centre, head, hands, sword and wings above them.
        p.center.localPosition = p.rootPos.localPosition = new Vector3(0, 0.8f, 0);
        p.headPos.localPosition = new Vector3(0, 1.5f, 0); p.WingPos.localPosition = new Vector3(-0.2f, 1.1f, 0);
        p.Hand.localPosition = new Vector3(-0.3f, 0.9f, 0); p.HandR.localPosition = new Vector3(0.3f, 0.9f, 0);
        p.Sword.localPosition = new Vector3(0.5f, 1f, 0);
        return go;
    });

    /// <summary>A floating text that shows a number and returns itself when its clip ends.</summary>
    static GameObject Popup(string name) => Asset(() =>
    {
        var h = Wire.Make<hpControl>(name);
        h.t.name = name; // the number shows under its popup's name
        h.gameObject.AddComponent<Animator>().runtimeAnimatorController = Clips.Parse("Popup=0.8: 0.8 des");
        return h.gameObject;
    });

    /// <summary>Pool "player": heroes, gear models, shadows and the floating texts.</summary>
    public static void PlayerPool()
    {
        var pool = PoolManager.Pools["player"];
        foreach (int n in Enumerable.Range(0, 15).Append(100))
        {
            pool.Add(Hero("Player" + n));
            pool.Add(Empty("weapon" + n));
            pool.Add(Empty("helmet" + n));
        }
        foreach (int n in new[] { 0, 1, 2, 100 }) pool.Add(Empty("wing" + n));
        foreach (int n in new[] { 1, 2, 3 }) pool.Add(Empty("Shadow" + n));
        foreach (string n in new[] { "TextHp", "TextBonusHp", "TextGold", "TextExp" }) pool.Add(Popup(n));
    }
}
