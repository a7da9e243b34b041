/*
 * Pooled projectile that travels horizontally along its facing, damages each enemy it enters, and
 * returns itself to PoolPlayer five seconds after Init.
 */
using UnityEngine;

public class Skill3RenderControl : MonoBehaviour
{
    public float speed;
    float damage;
    public void Init(Transform trs)
    {
        transform.position = trs.position + new Vector3(0, 0, -1);
        transform.right = trs.right;
        // Damage is captured at launch, so later changes to CurrentDame do not affect a projectile
        // already in flight.
        damage = PlayerControl.Instance.CurrentDame;
        Invoke("Deactive", 5);
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + new Vector3(transform.right.x, 0, 0) * speed * Time.smoothDeltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "enemy")
        {
            // Random.Range with ints returns 0 to 99, so with a chance of 20 and a bonus of 5 the
            // roll crits 26 times in 100. A crit deals damage times 2 plus CreateDamageSacle.
            if (Random.Range(0, 100) <= PlayerControl.Instance.PerScreat + PlayerControl.Instance.critalBonus)
            {
                col.GetComponent<EnemyBase>().hit(damage * (2 + PlayerControl.Instance.CreateDamageSacle), true, true);
            }
            else
            {
                col.GetComponent<EnemyBase>().hit(damage, true);
            }
            InitUIPlayerControl.Instance.hitTextControl.Hit(1);
        }
    }
    void Deactive()
    {
        if (gameObject.activeInHierarchy)
        {
            PoolPlayer.Instance.DesObj(transform);
        }
    }
}
