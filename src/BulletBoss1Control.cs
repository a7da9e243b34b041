/*
 * A straight-flying boss projectile. Init aims it opposite its spawner's right, records the owning
 * Boss1Control and schedules DisableObj after delayTime. It ends either on that timer or on
 * touching the player. Either way it leaves an oriented effect, leaves the owner's ListBl and
 * returns to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BulletBoss1Control : MonoBehaviour
{
    public float speed;
    public float delayTime;
    Boss1Control E;
	// Use this for initialization
	public void Init(Transform trs,Boss1Control e)
	{
		// Negating trs.right makes the shot travel backward relative to the spawner: a spawner
		// facing +x sends it toward -x.
		transform.right=-trs.right;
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
		// Only the first of the timer or a player hit gets through, because the object is inactive
		// afterward.
		if(gameObject.activeInHierarchy)
		{
			Transform effdes= PoolManager.Pools["effect"].Spawn("EffDesBulletB1");
	         effdes.position=transform.position;
	         effdes.right=transform.right;
	         E.ListBl.Remove(this);
		     PoolManager.Pools["enemy"].Despawn(transform);
		     CancelInvoke();
        }
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			// The hit passes this transform's position as the attack origin for the player's
			// reaction.
			DisableObj();
			col.gameObject.GetComponent<PlayerControl>().hit(E.damage, true, transform.position);
	   	}
	}
}
