using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned helmet pieces, saved as JSON by AddGearControl.
/// </summary>
[Serializable]
public class ListHelmet
{
    public List<GearBase> listhelmet = new List<GearBase>();
}
