using System;

/// <summary>
/// Tower reward list held by WaveManager.rewaredTowers; nothing in the game reads it yet.
/// </summary>
[Serializable]
public class ListRewardedower
{
}
