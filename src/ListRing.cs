using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned ring pieces, saved as JSON by AddGearControl.
/// </summary>
[Serializable]
public class ListRing
{
    public List<GearBase> listring = new List<GearBase>();
}
