/*
 * A returning shot. It moves along x, and after 0.8 s its direction factor eases from 1 to -1, so
 * it slows, stops and comes back. Init registers it in E9Control.ListBl, and Disable removes it
 * and despawns it. Touching the player deals the owner's damage without ending the shot.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
public class BulletE9Control : MonoBehaviour
{
    E9Control _par;
    public float speed;
    float direction;
    bool isChange; 
    // Use this for initialization
	public void Init(Transform trs,E9Control e)
	{
		transform.position=trs.position;
		transform.right=trs.right;
		_par=e;
		// The sign of speed follows the spawner's facing: right.x = 1 gives a positive speed,
		// which the -x step in Update turns into leftward travel. If right.x is 0, the old sign is
		// kept.
		if(trs.right.x>0)
		{
			speed=Mathf.Abs(speed);
		}
		else if(trs.right.x<0)
		{
			speed=-Mathf.Abs(speed);
		}
		// Cancels a pending ChangeIsChagne from an earlier use, so the turn timer restarts at 0.8
		// s.
		CancelInvoke();
		direction=1;
		isChange=false;
		_par.ListBl.Add(this);
		Invoke("ChangeIsChagne",0.8f);
    }
	
	// Update is called once per frame
	void Update ()
	{
		if(isChange)
		{
			// At 5 units per second, direction goes from 1 to -1 in 0.4 s, passing 0 at 0.2 s.
			direction=Mathf.MoveTowards(direction,-1,5*Time.deltaTime);
		}
		transform.position+=new Vector3(-1,0,0)*speed*direction*Time.smoothDeltaTime;
	}

	void ChangeIsChagne()
	{
		isChange=true;
	}
	public void Disable()
	{
	    if(gameObject.activeInHierarchy)
	    {
	    	_par.ListBl.Remove(this);
	    	CancelInvoke();
	    	PoolManager.Pools["enemy"].Despawn(transform);
	    }
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			col.GetComponent<PlayerControl>().hit(_par.damage);
	   	} 
	}
}
