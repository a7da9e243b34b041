using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Afterimage of the hero: shows the pose it is given, frozen, fades out over timeLife seconds and
/// then returns the pooled "Player_Clone" object it belongs to.
/// </summary>
public class ClonePlayerControl : MonoBehaviour
{
    public Animator anim;
    public Renderer rend;
    public float timeLife = 0.3f;
    private MaterialPropertyBlock block;
    private Transform pooled;

    public void Init(string stateName, float normalizedTime)
    {
        anim.Play(stateName, 0, normalizedTime);
        anim.speed = 0;
        // The script may sit below the spawned object; the object to return is the one right under
        // the pool.
        pooled = transform;
        while (pooled.parent.GetComponent<SpawnPool>() == null)
            pooled = pooled.parent;
        if (block == null)
            block = new MaterialPropertyBlock();
        StopCoroutine("Fade");
        StartCoroutine("Fade");
    }
    IEnumerator Fade()
    {
        for (float t = 0; t < timeLife; t += Time.deltaTime)
        {
            block.SetColor("_Color", new Color(1f, 1f, 1f, 1f - t / timeLife));
            rend.SetPropertyBlock(block);
            yield return null;
        }
        PoolPlayer.Instance.DesObj(pooled);
    }
}
