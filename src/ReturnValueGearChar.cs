using System;
using UnityEngine;

/// <summary>
/// The bonuses of the worn gear added up by CreateGearControl.getValueGear; flat values and
/// percents as each name says, TimeBonus in whole seconds.
/// </summary>
[Serializable]
public class ReturnValueGearChar
{
    public float Damage;
    public float PerDamage;
    public float PerCrit;
    public float DamageCrit;
    public float Healing;
    public float DamageSkill;
    public float DamageAfterSkill;
    public float DamageCombo;
    public float CoolDown;
    public float DamageBoss;
    public float Gold;
    public float Heal;
    public float PerHealth;
    public float PerAmor;
    public float Amor;
    public float Exp;
    public int TimeBonus;
}
