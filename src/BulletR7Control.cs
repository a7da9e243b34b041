/*
 * A rock thrown by an E7Control. It is launched along the spawner's right at a random integer
 * speed, faces its velocity each frame, and breaks on the player or ground. On breaking it spawns
 * an effect, leaves the owner's bl list and despawns.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BulletR7Control : MonoBehaviour
{
    List<Transform> trs;
    public E7Control edame;
    public Rigidbody rbody;
    void Awake()
    {
        trs=new List<Transform>();
    }
    public void Init(Transform trs,E7Control ebase)
    {
    	transform.right=trs.right;
    	transform.position=trs.position;
    	// The integer overload of Random.Range excludes the upper bound, so the speed is 8 to 14.
    	rbody.velocity=transform.right*Random.Range(8,15);
    	edame=ebase;
    }
    void Update()
    {
    	transform.right=rbody.velocity;
    }
    void OnTriggerEnter(Collider col)
    {
    	if(col.gameObject.tag=="Player")
    	{
    		PlayerControl.Instance.hit(edame.damage);
    		// Damage is applied before DisableAll, and the active check there prevents a second
    		// despawn.
    		DisableAll();
    	}
    	if(col.gameObject.tag=="ground"){
    		DisableAll();
    		
    	}
    }
    public void DisableAll()
    {
    	if(gameObject.activeInHierarchy)
    	{
    	    PoolManager.Pools["effect"].Spawn("effBreakRock").position=transform.position;
    	    edame.bl.Remove(this);
    	    PoolManager.Pools["enemy"].Despawn(transform);
    	}
    }
}
