using UnityEngine;
using PathologicalGames;

/// <summary>
/// E2's shot: leaves PosAttack along the way E2 faces, flies under physics, hurts the player it
/// touches and bursts on the ground, then leaves its owner's list and returns to pool "enemy".
/// </summary>
public class BulletE2 : MonoBehaviour
{
    public float speed;
    public Rigidbody rb2d;
    float damage;
    E2Control E;
    public void Init(Transform posAttack, E2Control owner, float damage)
    {
        // E2 walks toward -right, so the shot goes the same way.
        transform.right = -posAttack.right;
        transform.position = posAttack.position;
        E = owner;
        this.damage = damage;
        rb2d.velocity = transform.right * speed;
    }
    void Update()
    {
        // Points along the flight, which gravity bends down.
        transform.right = rb2d.velocity;
    }
    public void DisableObj()
    {
        if (gameObject.activeInHierarchy)
        {
            PoolManager.Pools["effect"].Spawn("EffDesBulletE2").position = transform.position;
            E.ListBl.Remove(this);
            PoolManager.Pools["enemy"].Despawn(transform);
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            DisableObj();
            col.gameObject.GetComponent<PlayerControl>().hit(damage);
        }
        if (col.gameObject.tag == "ground")
        {
            DisableObj();
        }
    }
}
