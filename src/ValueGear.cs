using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranges of one gear picture: [min, max] of the base value and of the value added per upgrade
/// level, and the [min, max] of each extra property, listed by property id.
/// </summary>
[Serializable]
public class ValueGear
{
    public float[] DefaultValue;
    public float[] speedDefault;
    public List<ValueProperties> value = new List<ValueProperties>();
}
