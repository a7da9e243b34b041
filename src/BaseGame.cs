using UnityEngine;

/// <summary>
/// One stat upgrade (attack, shield, health or crit damage): bonus at level L is
/// L*baseUp + L(L+1)/2*valueUp; the gold price of the next level grows from basePriceUp and
/// valuePriceUp.
/// </summary>
[CreateAssetMenu()]
public class BaseGame : ScriptableObject
{
    public float baseUp;
    public float valueUp;
    public float basePriceUp;
    public float valuePriceUp;
}
