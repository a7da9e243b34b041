using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One owned gear piece. TypeGear is the slot (0 weapon, 1 helmet, 2 body, 3 ring, 4 wing) and
/// indexImage its picture and name in CreateGearControl's lists. The shown value is OriValue +
/// valueUpgrade; the extra properties pair indexProperties[i] with valueProperties[i].
/// </summary>
[Serializable]
public class GearBase
{
    public int TypeGear;
    public int levelGear;
    public float valueUpgrade;
    public float TypeRate;
    public int indexImage;
    public float defaultScale;
    public float OriValue;
    public float speedUpgrade;
    public List<int> indexProperties = new List<int>();
    public List<float> valueProperties = new List<float>();
    public bool isLock;
    public bool isSelect;
}
