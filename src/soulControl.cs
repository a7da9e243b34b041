/*
 * Pooled pickup effect that rises for a random 0.4 to 0.7 s after Init, then homes on the player's
 * center. Touching the Player stops its particles and despawns it into the "effect" pool one
 * second later.
 */
using UnityEngine;
using PathologicalGames;
public class soulControl : MonoBehaviour
{
    bool movetoPlayer;
    public float speed;
    public ParticleSystem _pa;
    public void Init(Transform trs)
    {
        transform.position = trs.position;
        movetoPlayer = false;
        
        _pa.Play();
        // Cancelling pending invokes stops a ChangeMove or Des left from an earlier use of this
        // pooled object from firing.
        CancelInvoke();
        Invoke("ChangeMove", Random.Range(0.4f, 0.7f));
    }
    // Update is called once per frame
    void Update()
    {
        if (movetoPlayer)
        {
            if (PlayerControl.Instance != null)
                transform.position = Vector3.MoveTowards(transform.position, PlayerControl.Instance.center.position, speed * Time.smoothDeltaTime);
        }
        else
        {
            transform.position = transform.position + new Vector3(0, 1, 0) * speed * Time.smoothDeltaTime;
        }
    }
    void ChangeMove()
    {
        movetoPlayer = true;
    }
    public void sTop()
    {
        _pa.Stop();
        Invoke("Des", 1f);
    }
    void Des()
    {
        // The despawn is skipped when the object is already inactive.
        if (gameObject.activeInHierarchy)
        {

            PoolManager.Pools["effect"].Despawn(transform);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            sTop();

        }

    }


}
