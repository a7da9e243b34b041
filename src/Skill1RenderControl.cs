/*
 * Pooled sword-skill visual. CallGround(index) spawns an "EffSwordSkill1" effect at
 * ListSword[index]'s x and this object's height and depth, shakes the camera, plays attack sound 8
 * and counts one hit. DeActive returns the object to PoolPlayer.
 */
using UnityEngine;

public class Skill1RenderControl : MonoBehaviour
{
    public Transform[] ListSword;



    void DeActive()
    {
        if (gameObject.activeInHierarchy)
        {
            PoolPlayer.Instance.DesObj(transform);
        }
    }
    void CallGround(int index)
    {



        Transform eff = PoolPlayer.Instance.CreatePlayer("EffSwordSkill1");
        eff.position = new Vector3(ListSword[index].position.x, transform.position.y, transform.position.z);
        CameraControl.Instance.Shake(0.3f);
        AudioControl.Instance.OpenPlayerAttack(8);
        InitUIPlayerControl.Instance.hitTextControl.Hit(1);
    }
}
