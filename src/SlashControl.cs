using UnityEngine;

/// <summary>
/// The hitbox of the hero's slashes and skill effects (pool "player"): each enemy it touches takes
/// the hero's CurrentDame, set by the MathfDame* event of the clip, or a crit of 2 + CreateDamageSacle
/// times that at PerScreat + critalBonus percent, as Skill3RenderControl rolls it. A slash staggers the
/// enemy away from the hero, a skill effect (isFall) knocks it down; every hit counts in the combo and
/// heals the hero by his gear's life on hit.
/// Its clip's DeActive event returns it to the pool.
/// </summary>
public class SlashControl : MonoBehaviour
{
    public bool isFall;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag != "enemy")
            return;
        PlayerControl p = PlayerControl.Instance;
        EnemyBase e = col.GetComponent<EnemyBase>();
        bool crit = Random.Range(0, 100) <= p.PerScreat + p.critalBonus;
        float d = crit ? p.CurrentDame * (2 + p.CreateDamageSacle) : p.CurrentDame;
        if (isFall)
            e.hit(d, true, crit);
        else
            e.hit(d, p.transform.position, crit);
        p.ChangeCountComboDamage();
        p.Healing(p.rtValue.Healing);
        InitUIPlayerControl.Instance.hitTextControl.Hit(1);
    }

    void DeActive()
    {
        if (gameObject.activeInHierarchy)
            PoolPlayer.Instance.DesObj(transform);
    }
}
