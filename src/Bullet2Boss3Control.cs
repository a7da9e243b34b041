/*
 * Fires one projectile at the player from a set angle. Init points it by the given angle and
 * places it 15 units along its own right from the player. Update moves it back along that line.
 * Touching the player deals the stored damage without ending the projectile. After delayTime it
 * leaves an effect and returns to the "enemy" pool.
 */
using UnityEngine;
using PathologicalGames;

public class Bullet2Boss3Control : MonoBehaviour
{
    public float speed;
    public float delayTime;
    float damage;
	// Use this for initialization
	public void Init(float angles,float _damage)
	{
		transform.eulerAngles=new Vector3(0,0,angles);
		Invoke("DisableObj",delayTime);
		// The rotation is set first so transform.right already reflects the angle; for angles 0
		// the shot starts 15 units to the player's +x side and travels in -x.
		transform.position=PlayerControl.Instance.transform.position+transform.right*15;
		damage=_damage;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position-=transform.right*speed*Time.smoothDeltaTime;
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			PlayerControl.Instance.hit(damage);
	   	}
	}
	public void DisableObj()
	{
		// The check stops a second call from despawning an object that is already back in the
		// pool.
		if(gameObject.activeInHierarchy)
		{
	         PoolManager.Pools["effect"].Spawn("EffDesBulletB1").position=transform.position-transform.right*0.3f;
		     PoolManager.Pools["enemy"].Despawn(transform);
		     CancelInvoke();
	    }
	}
}
