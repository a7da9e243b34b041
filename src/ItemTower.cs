using System;

/// <summary>
/// One tower stage: its three mission stars, 1 when earned.
/// </summary>
[Serializable]
public class ItemTower
{
    public int[] star = new int[3];
}
