/*
 * A Rigidbody enemy shot owned by an E8Control. Init sets velocity and a lifetime timer. The shot
 * ends on timeout, on hitting the player or on hitting ground. DisableObj removes it from the
 * owner's ListBl and despawns it.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
public class BulletE8Control : MonoBehaviour
{
    public float speed;
    public float delayTime;
    E8Control E;
    float damage;
    public Rigidbody rbody;
	// Use this for initialization
	public void Init(Transform trs,E8Control e,float d)
	{
		// Facing is opposite the spawner while velocity follows trs.right: a spawner with right
		// (1,0,0) gives velocity (speed,0,0) but a bullet right of (-1,0,0).
		transform.right=-trs.right;
		transform.position=trs.position;
		E=e;
		damage=d;
		rbody.velocity=trs.right*speed;
		// Clears any timer left from a previous pooled use before scheduling the new lifetime.
		CancelInvoke();
		Invoke("DisableObj",delayTime);
    }
	
	
	public void DisableObj()
	{
		if(gameObject.activeInHierarchy)
		{
			PoolManager.Pools["effect"].Spawn("effDesBlE8").position=transform.position;
			E.ListBl.Remove(this);
		    PoolManager.Pools["enemy"].Despawn(transform);
		    CancelInvoke();
        }
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			DisableObj();
			PlayerControl.Instance.hit(damage);
	   	}
	   	if(col.gameObject.tag=="ground")
	    {
		    DisableObj();
	    }
	}
}
