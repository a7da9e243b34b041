/*
 * A pooled boss attack whose damage data lives in a DamageEnemyControl. Init starts its particles
 * and animation and links the owner. Des fades it out, and deactive returns it to the pool.
 */
using UnityEngine;

using PathologicalGames;

public class BulletBoss2Control : MonoBehaviour
{
   public Animator ani;
   public ParticleSystem _partucle;
   public DamageEnemyControl d;
   public void Init(EnemyBase e)
   {
   	  _partucle.Play();
   	   ani.Play("BulletBoss2",0,0);
   	   // This gives the damage component its owning enemy.
   	   d.EBase=e;
   }
   public void Des()
   {
   	 if(gameObject.activeInHierarchy)
   	 {
   	 	_partucle.Stop();
   	 	ani.Play("bulletBoss2Deactive");
   	 }
   }
   void deactive()
   {
   	 if(gameObject.activeInHierarchy)
   	 {
   	 	PoolManager.Pools["enemy"].Despawn(transform);
   	 }
   }
}
