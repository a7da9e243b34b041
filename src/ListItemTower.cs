using System;

/// <summary>
/// The tower stages in order; stage i is shown as "TOWER i+1".
/// </summary>
[Serializable]
public class ListItemTower
{
    public ItemTower[] itemTowers;
}
