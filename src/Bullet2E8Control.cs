/*
 * A pooled attack placed and aimed from a spawner transform, with motion driven by the
 * "bullet2E8Run" animation. It stays listed in its E8Control's ListBl2 until DisableObj removes
 * it, spawns a break effect at each active child point, resets the animation and despawns.
 * Touching the player deals the owner's damage from this position.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class Bullet2E8Control : MonoBehaviour
{
	E8Control E;
	public Animator anim;
	public GameObject[] PosBlChil;
	public void Init(Transform trs,E8Control e)
	{
		transform.right=trs.right;
		transform.position=trs.position;
		E=e;
		anim.Play("bullet2E8Run",0,0);
	}
	public void DisableObj()
	{
		if(gameObject.activeInHierarchy)
		{
		   // The owner's list must drop this instance before despawning, or it would keep a
		   // reference to a pooled object.
		   E.ListBl2.Remove(this);
		   for(int i=0;i<PosBlChil.Length;i++)
		   {
		   	   if(PosBlChil[i].activeInHierarchy)
		   	   PoolManager.Pools["effect"].Spawn("EffBl2DesE8").position=PosBlChil[i].transform.position;
		   }
		   anim.Play("bullet2E8Idle",0,0);
		   Despawm();
		}
	}
	/// <summary>
	/// Calling Despawm directly skips the list removal and effects that DisableObj performs.
	/// </summary>
	public void Despawm()
	{
		if(gameObject.activeInHierarchy)
		{
		  CancelInvoke();
		  PoolManager.Pools["enemy"].Despawn(transform);
        }
    }
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			PlayerControl.Instance.hit(E.damage,true, transform.position);
	   	}
	}
}
