using UnityEngine;

/// <summary>
/// The hero's base figures: attack, defence and health curves by level
/// (base * (1 + v * (level^scale - 1))), the damage scale of each attack and skill, and the dash
/// cooldown in seconds.
/// </summary>
[CreateAssetMenu()]
public class BasePlayer : ScriptableObject
{
    public float baseA, vA, scaleA;
    public float baseD, vD, scaleD;
    public float baseH, vH, scaleH;
    public float ScaleDA1, ScaleDA2, ScaleDA3, ScaleDJA1, ScaleDJA2, ScaleDDA1, ScaleDS1, ScaleDS2, ScaleDS3;
    public float countDownDash;
}
