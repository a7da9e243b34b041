using System;
using UnityEngine;

/// <summary>
/// The [min, max] of one extra gear property.
/// </summary>
[Serializable]
public class ValueProperties
{
    public float[] LimitValue;
}
