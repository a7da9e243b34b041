using UnityEngine;

/// <summary>
/// The gear tuning table: one entry a picture index for each slot (CreateGearControl.value).
/// </summary>
[CreateAssetMenu()]
public class ListValueGearProperties : ScriptableObject
{
    public ValueGear[] weapon;
    public ValueGear[] helmet;
    public ValueGear[] body;
    public ValueGear[] ring;
    public ValueGear[] wing;
}
