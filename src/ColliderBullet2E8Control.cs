/*
 * A trigger part that deals its enemy's damage to the player on contact.
 */
using UnityEngine;

public class ColliderBullet2E8Control : MonoBehaviour
{
    public EnemyBase e;
    void OnTriggerEnter(Collider col)
    {
    	if(col.gameObject.tag=="Player")
    	{
    		col.GetComponent<PlayerControl>().hit(e.damage);
    	}
    }
}
