using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned body pieces, saved as JSON by AddGearControl.
/// </summary>
[Serializable]
public class ListBody
{
    public List<GearBase> listbody = new List<GearBase>();
}
