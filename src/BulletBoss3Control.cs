/*
 * A boss projectile that flies straight along its own right at speed, aimed by the Euler angles
 * passed to Init. It ends on the delayTime timer, on leaving every camera's view, or on touching
 * the player or ground. Every ending goes through DisableObj, whose active check lets only the
 * first one remove it from Boss3Control.ListBl and despawn it.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BulletBoss3Control : MonoBehaviour
{
     public float speed;
     public float delayTime;
     Boss3Control E;
     public void Init(Transform trs,Boss3Control e,Vector3 eu)
	 {
		transform.eulerAngles=eu;
		transform.position=trs.position;
		E=e;
		Invoke("DisableObj",delayTime);
    }
	
	// Update is called once per frame
	void Update ()
	{
		transform.position+=transform.right*speed*Time.smoothDeltaTime;
	}
	public void DisableObj()
	{
		if(gameObject.activeInHierarchy)
		{
		   PoolManager.Pools["effect"].Spawn("EffDesBulletB3").position=transform.position-transform.right*0.3f;
		   E.ListBl.Remove(this);
	       PoolManager.Pools["enemy"].Despawn(transform);
		   CancelInvoke();
        }
	}
	/// <summary>
	/// Unity calls this once the renderer is no longer seen by any camera, so off-screen shots are
	/// recycled.
	/// </summary>
	void OnBecameInvisible()
	{
	    DisableObj();
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			// The bullet is disabled before the hit is applied, so one contact deals damage once.
			DisableObj();
			col.gameObject.GetComponent<PlayerControl>().hit(E.damage, true, transform.position);
	   	}
	   	if(col.gameObject.tag=="ground")
	   	{
		    DisableObj();
		}
	}
}
