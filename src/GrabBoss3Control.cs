using UnityEngine;

/// <summary>
/// Boss 3's grab hitbox, a child that its dive clip (Skill3) switches on: the hero it touches is caught
/// and held at the boss's hand while the boss rises (Boss3Control.AttackPlayerSkill3).
/// </summary>
public class GrabBoss3Control : MonoBehaviour
{
    public Boss3Control E;
    public Transform hand;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            E.AttackPlayerSkill3(hand);
        }
    }
}
