/*
 * A melee enemy built on EnemyBase. It runs at the player until within a random attack distance,
 * attacks, then either backs away (1 in 3) or idles (2 in 3). Idle schedules ChangeIsAttack after
 * a random delay, and OutIdle attacks once isAttack is set. The Out* methods choose the next
 * state, while DoUpdate only moves the enemy. Hits with isFall knock it down; positional hits
 * stagger and push it back, except during an attack. CancelInvoke on hit or death drops any
 * pending attack timer.
 */
using UnityEngine;
using PathologicalGames;

public class E10Control : EnemyBase 
{
    public float speed;
    /// <summary>
    /// Both distances are re-rolled per phase: distanceAttack in Init and CallRun, distanceBack in
    /// MoveBack.
    /// </summary>
    float distanceAttack;
    float distanceBack;
    /// <summary>
    /// Each Clamp array is read as [min, max] for Random.Range.
    /// </summary>
    public float[] ClampDistanceAttack;
    public float[] ClampDistanceBack;
    public float[] ClampTimeAttack;
	// Use this for initialization
	public override void Init(float Pos,int l)
	{
		base.Init(Pos,l);
		distanceAttack=Random.Range(ClampDistanceAttack[0],ClampDistanceAttack[1]);
		Transform trs=PoolManager.Pools["effect"].Spawn("EffInit");
		trs.localScale=ScaleInit;
		trs.position=transform.position;
    }
    protected override void DoUpdate()
    {
    	base.DoUpdate();
    	 if(enemyState==EnemyState.run)
		    {
		    	 // Facing y=0 gives right.x = 1, so the step is -x; y=180 gives +x. Because the
		    	 // facing always points at the player, run moves toward them.
		    	 transform.position+=new Vector3(-1,0,0)*speed* transform.right.x*Time.smoothDeltaTime;

		    }
		    else if(enemyState==EnemyState.moveback)
		    {
		    	// While backing away it keeps facing the player, and the +x factor moves it
		    	// opposite the run direction.
		    	if(transform.position.x<PlayerControl.Instance.transform.position.x)
		    	{
		    		transform.eulerAngles=new Vector2(0,180);
		    	}else if(transform.position.x>PlayerControl.Instance.transform.position.x)
		    	{
		    		transform.eulerAngles=new Vector2(0,0);
		    	}
		    	transform.position+=new Vector3(1,0,0)*speed* transform.right.x*Time.smoothDeltaTime;
		    }
    }
    void OutRun()
    {
        if(enemyState==EnemyState.run)
		    {
		    	 if(transform.position.x<PlayerControl.Instance.transform.position.x)
		    	  {
		    		  transform.eulerAngles=new Vector2(0,180);
		    	   }else if(transform.position.x>PlayerControl.Instance.transform.position.x)
		    	   {
		    		  transform.eulerAngles=new Vector2(0,0);
		    	   }

		    	 if(Mathf.Abs(transform.position.x-PlayerControl.Instance.transform.position.x)<=distanceAttack)
		    	 {
		    	 	CallAttack();
		    	 }
		    }
		    else if(enemyState==EnemyState.moveback)
		    {
		    	// Backing away stops when it is distanceBack from the player or 8.4 beyond the
		    	// camera's MaxX or minX. Then Random.Range(0,2) picks Idle or run evenly.
		    	if(Mathf.Abs(transform.position.x-PlayerControl.Instance.transform.position.x)>=distanceBack || transform.position.x>=CameraControl.Instance.MaxX+8.4f || transform.position.x<=CameraControl.Instance.minX-8.4f)
		    	{
		    	  if(Random.Range(0,2)==0)
		    	  Idle();
		    	  else
		    	  CallRun();
		        }
		    }
    }
    void CallRun()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	enemyState=EnemyState.run;
    	animator.Play("Run",0,0);
    	 // A new reach is drawn on each run, so stopping distances vary.
    	 distanceAttack=Random.Range(ClampDistanceAttack[0],ClampDistanceAttack[1]);
    	if(transform.position.x<PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,180);
    	}else if(transform.position.x>PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,0);
    	}
    }
    void OutAttack()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	// 0, 1 or 2 are equally likely, so this backs away one time in three.
    	if(Random.Range(0,3)==0)
		{
			MoveBack();
		}
		else
		{
			Idle();
		}
    }
     void MoveBack()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	 distanceBack=Random.Range(ClampDistanceBack[0],ClampDistanceBack[1]);
    	enemyState=EnemyState.moveback;
    	animator.Play("Run",0,0);
    	if(transform.position.x<PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,180);
    	}else if(transform.position.x>PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,0);
    	}
    }
    void Idle()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	if(transform.position.x<PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,180);
    	}else if(transform.position.x>PlayerControl.Instance.transform.position.x)
    	{
    		transform.eulerAngles=new Vector2(0,0);
    	}
    	enemyState=EnemyState.idle;
    	animator.Play("Idle",0,0);
    	// The random wait sets when ChangeIsAttack fires; any CancelInvoke before then cancels it.
    	Invoke("ChangeIsAttack",Random.Range(ClampTimeAttack[0],ClampTimeAttack[1]));
    }
    void OutIdle()
    {
        if(isAttack)
	    {
			CallAttack();
	    }
    }
    void CallAttack()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	// The range is checked again; if the player moved out of reach, it runs instead, and
    	// isAttack stays set for later.
    	if(Mathf.Abs(transform.position.x-PlayerControl.Instance.transform.position.x)<=distanceAttack)
	    {
		   enemyState=EnemyState.attack;
		   isAttack=false;
		   animator.Play("Skill1",0,0);
        }
        else
        {
        	CallRun();
        }
    }
    public override void hit( float value,bool isFall,bool isCreat)
    {
    	base.hit( value, isFall,isCreat);
    	Transform trs=PoolManager.Pools["effect"].Spawn("EffHit");
        // The effect sits 1.2 up with up to 0.15 jitter on x and y and points away from the
        // player.
        trs.position=transform.position+new Vector3(0,1.2f,0)+new Vector3(Random.Range(-0.15f,0.15f),Random.Range(-0.15f,0.15f));
        trs.right=new Vector3(Mathf.Sign(transform.position.x-PlayerControl.Instance.transform.position.x),0,0);
		// This reads hp as base.hit leaves it.
		if(hp<=0)
		{
			die();
		}else
		if(isFall && enemyState!=EnemyState.die)
    	{
			enemyState=EnemyState.fall;
			animator.Play("Knockdown",0,0);
			rbody.velocity=Vector3.zero;
			CancelInvoke();
        }
    }
    public override void hit(float value,Vector3 PosAttack ,bool isCreat)
    {
    	base.hit( value, PosAttack,isCreat);
    	Transform trs=PoolManager.Pools["effect"].Spawn("EffHit");
        trs.position=transform.position+new Vector3(0,1.2f,0)+new Vector3(Random.Range(-0.15f,0.15f),Random.Range(-0.15f,0.15f));
        trs.right=new Vector3(Mathf.Sign(transform.position.x-PlayerControl.Instance.transform.position.x),0,0);
		if(hp<=0)
		{
			die();
		}else
		if(enemyState==EnemyState.moveback||enemyState==EnemyState.run||enemyState==EnemyState.idle)
    	{
			enemyState=EnemyState.hit;
			animator.Play("Behit",0,0);
			// Knockback is 7 units per second away from the attacker: enemy at x=5 and attack at
			// x=3 give velocity (7,0,0).
			rbody.velocity=new Vector3(Mathf.Sign(transform.position.x-PosAttack.x)*7,0,0);
			CancelInvoke();
        }
    }
    public override void die()
    {
    	base.die();
    	// The "edie" layer separates the corpse from living enemies for physics filtering.
    	gameObject.layer=LayerMask.NameToLayer("edie");
    	// This picks "Die0" or "Die1".
    	animator.Play("Die"+Random.Range(0,2),0,0);
		CancelInvoke();
    }
    public override void DieCall()
    {
    	base.DieCall();
    	gameObject.layer=LayerMask.NameToLayer("edie");
    	animator.Play("Die"+Random.Range(0,2),0,0);
    	CancelInvoke();
    }
    void OutHit()
    {
    	if(enemyState==EnemyState.die)
    	{
    		return;
    	}
    	// The knockback velocity from hit is cleared before choosing the next state.
    	rbody.velocity=Vector3.zero;
    	if(isAttack)
    	{
    		CallAttack();

    	}
    	else
    	{
    		// Without the attack flag, it waits in range or closes the gap.
    		if(Mathf.Abs(transform.position.x-PlayerControl.Instance.transform.position.x)<=distanceAttack)
    		{
    			Idle();
    		}
    		else
    		{
    			CallRun();
    		}
    	}
    }
}
