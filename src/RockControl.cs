/*
 * A falling rock enemy. Init hangs it kinematic above the given x, marks the ground below with an
 * effect and shakes the camera, then after 1.5 seconds hands it to physics. Touching the ground
 * destroys it; touching the player deals damage first and then destroys it.
 */
using UnityEngine;

public class RockControl : EnemyBase {


    public override void Init(float Pos, int l)
    {
        base.Init(Pos, l);
        rbody.velocity = Vector3.zero;
        rbody.isKinematic = true;
        gameObject.layer = LayerMask.NameToLayer("attackPlDash");
        transform.position = new Vector3(Pos, 5.4f, transform.position.z);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRockInit").position = new Vector3(Pos, -GameManager.Instance.ScreenHeight, 0);
        // Cancels any Startroi still pending from an earlier Init before a new one is scheduled.
        CancelInvoke();
        Invoke("Startroi", 1.5f);
        CameraControl.Instance.Shake(1);
    }
    /// <summary>
    /// Same setup as the other overload, using only Pos.x; Force is passed only to the base Init.
    /// </summary>
    public override void Init(Vector3 Pos, Vector3 Force, int l)
    {
        base.Init(Pos, Force, l);
        rbody.velocity = Vector3.zero;
        rbody.isKinematic = true;
        gameObject.layer = LayerMask.NameToLayer("attackPlDash");
        transform.position = new Vector3(Pos.x, 5.4f, transform.position.z);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRockInit").position = new Vector3(Pos.x, -GameManager.Instance.ScreenHeight, 0);
        CancelInvoke();
        Invoke("Startroi", 1.5f);
        CameraControl.Instance.Shake(1);
    }
    void Startroi()
    {
        rbody.isKinematic = false;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "ground")
        {
            die();
        }
        if (col.gameObject.tag == "Player")
        {
            col.GetComponent<PlayerControl>().hit(damage,true);
            die();
        }
    }
    /// <summary>
    /// die adds a light camera shake; DieCall does the same removal and effect without the shake.
    /// </summary>
    public override void die()
    {
        base.die();
        Des();
        CameraControl.Instance.Shake(0.3f);
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRock").position = transform.position;
    }
    public override void DieCall()
    {
        base.DieCall();
        Des();
        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffRock").position = transform.position;
    }
}
