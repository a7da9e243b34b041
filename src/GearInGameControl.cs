using UnityEngine;

/// <summary>
/// A dropped gear piece (tag "do"); the hero's touch puts it in the inventory and in the level's
/// list shown on the end panel.
/// </summary>
public class GearInGameControl : MonoBehaviour
{
    public GearBase gear;

    public void Des()
    {
        if (gameObject.activeInHierarchy)
        {
            GameManager.Instance.gbase.Add(gear);
            AddGearControl.AddGear(gear);
            PoolPlayer.Instance.DesObj(transform);
        }
    }
}
