using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned weapon pieces, saved as JSON by AddGearControl.
/// </summary>
[Serializable]
public class ListWeapon
{
    public List<GearBase> listweapon = new List<GearBase>();
}
