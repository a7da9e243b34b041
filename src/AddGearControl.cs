using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned gear, one list a slot, kept in PlayerPrefs as JSON ("listweapon" ... "listwing").
/// The lists are read when first used. A player with nothing saved starts owning and wearing
/// CreateGearControl's first gear. The worn piece of each slot writes its picture index to
/// "indexweapon", "indexhelmet", "indexbody" or "indexwing" (100 = none) for the hero's model.
/// </summary>
public static class AddGearControl
{
    static ListWeapon weapon;
    static ListHelmet helmet;
    static ListBody body;
    static ListRing ring;
    static ListWing wing;

    public static ListWeapon listweapon { get { Load(); return weapon; } }
    public static ListHelmet listhelmet { get { Load(); return helmet; } }
    public static ListBody listbody { get { Load(); return body; } }
    public static ListRing listring { get { Load(); return ring; } }
    public static ListWing listwing { get { Load(); return wing; } }

    static void Load()
    {
        if (weapon != null) return;
        weapon = Read<ListWeapon>("listweapon");
        helmet = Read<ListHelmet>("listhelmet");
        body = Read<ListBody>("listbody");
        ring = Read<ListRing>("listring");
        wing = Read<ListWing>("listwing");
        if (PlayerPrefs.GetString("listweapon") == "")
        {
            GearBase first = CreateGearControl.Instance.CreateFirstGear();
            weapon.listweapon.Add(first);
            EquidWeapon(first, null);
        }
    }

    static T Read<T>(string key) where T : new()
    {
        string s = PlayerPrefs.GetString(key);
        return s == "" ? new T() : JsonUtility.FromJson<T>(s);
    }

    static void Save()
    {
        PlayerPrefs.SetString("listweapon", JsonUtility.ToJson(weapon));
        PlayerPrefs.SetString("listhelmet", JsonUtility.ToJson(helmet));
        PlayerPrefs.SetString("listbody", JsonUtility.ToJson(body));
        PlayerPrefs.SetString("listring", JsonUtility.ToJson(ring));
        PlayerPrefs.SetString("listwing", JsonUtility.ToJson(wing));
    }

    /// <summary>
    /// The owned list of a slot: 0 weapon, 1 helmet, 2 body, 3 ring, 4 wing.
    /// </summary>
    public static List<GearBase> ListOf(int typeGear)
    {
        switch (typeGear)
        {
            case 0: return listweapon.listweapon;
            case 1: return listhelmet.listhelmet;
            case 2: return listbody.listbody;
            case 3: return listring.listring;
            default: return listwing.listwing;
        }
    }

    public static void AddGear(GearBase g)
    {
        ListOf(g.TypeGear).Add(g);
        Save();
    }

    public static void RemoveGear(GearBase g)
    {
        ListOf(g.TypeGear).Remove(g);
        Save();
    }

    /// <summary>
    /// Called after levelGear was raised: each level adds speedUpgrade to the value.
    /// </summary>
    public static void UpgradeGear(GearBase g)
    {
        g.valueUpgrade = g.speedUpgrade * g.levelGear;
        Save();
    }

    public static void LockGear(GearBase g)
    {
        Save();
    }

    public static void EquidWeapon(GearBase newG, GearBase oldG) { Equid(newG, oldG, "indexweapon"); }
    public static void EquidHelmet(GearBase newG, GearBase oldG) { Equid(newG, oldG, "indexhelmet"); }
    public static void EquidBody(GearBase newG, GearBase oldG) { Equid(newG, oldG, "indexbody"); }
    public static void EquidRing(GearBase newG, GearBase oldG) { Equid(newG, oldG, null); }
    public static void EquidWing(GearBase newG, GearBase oldG) { Equid(newG, oldG, "indexwing"); }

    /// <summary>
    /// Takes off oldG and wears newG (null = the slot stays empty); key names the model index.
    /// </summary>
    static void Equid(GearBase newG, GearBase oldG, string key)
    {
        if (oldG != null) oldG.isSelect = false;
        if (newG != null) newG.isSelect = true;
        if (key != null) PlayerPrefs.SetInt(key, newG != null ? newG.indexImage : 100);
        Save();
    }
}
