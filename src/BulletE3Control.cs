/*
 * A physics-driven enemy shot. Init aims it by the given Euler angles and sets its Rigidbody
 * velocity along that facing. Update keeps the sprite pointed along the current velocity. It has
 * no timer and ends only on contact with the player or ground, leaving an effect and unregistering
 * from E3Control.ListBl.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BulletE3Control : MonoBehaviour
{
   public float speed;
   float damage;
   E3Control E;
   public Rigidbody rb2d;
	public void Init(Transform trs,Vector3 euler,E3Control e,float d)
	{
		transform.eulerAngles=euler;
		transform.position=trs.position;
		E=e;
		// The velocity uses transform.right, so the rotation must be applied first.
		rb2d.velocity=transform.right*speed;
		damage=d;
	}
	// Update is called once per frame
	void Update ()
	{
		// Re-aiming each frame makes the sprite follow whatever path the physics gives it.
		transform.right=rb2d.velocity;
    }
	
	public void DisableObj()
	{
		if(gameObject.activeInHierarchy)
		{
		   PoolManager.Pools["effect"].Spawn("EffDesBulletE3").position=transform.position-transform.right*0.3f;
		   E.ListBl.Remove(this);
	       PoolManager.Pools["enemy"].Despawn(transform);
        }
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			DisableObj();
			col.gameObject.GetComponent<PlayerControl>().hit(damage);
	   	}
	   	if(col.gameObject.tag=="ground")
	   	{
		    DisableObj();
		}
	}
}
