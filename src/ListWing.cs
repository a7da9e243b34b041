using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned wing pieces, saved as JSON by AddGearControl.
/// </summary>
[Serializable]
public class ListWing
{
    public List<GearBase> listwing = new List<GearBase>();
}
