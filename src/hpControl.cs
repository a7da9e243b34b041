/*
 * Places pooled floating text 3 units toward negative z from a world position, for damage, gold,
 * exp or healing. Init shows "Block!" for values of zero or less. For non-player hits flagged
 * isCreat, it stores any value above GameManager's damageCrital as MaxCritDamage in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class hpControl : MonoBehaviour
{
    public Text t;
    public void Init(bool isCreat, float value, Vector3 Pos,bool isPlayer = false)
    {
        transform.position = Pos + new Vector3(0, 0, -3);
        if (value <= 0)
        {
            t.text = "Block!";
        }
        else
        {
            t.text = string.Empty + value;
        }
        if (!isPlayer)
        {
            if (isCreat && value > GameManager.Instance.damageCrital)
            {
                PlayerPrefs.SetFloat("MaxCritDamage", value);
            }
        }
    }
    public void InitGold(float value,Vector3 Pos)
    {
        transform.position = Pos + new Vector3(0, 0, -3);
        t.text = "+" + value;
    }
    public void InitExp(float value, Vector3 Pos)
    {
        transform.position = Pos + new Vector3(0, 0, -3);
        t.text = "+" + value + " exp";
    }
    public void InitBonusHp(float value, Vector3 Pos)
    {
        transform.position = Pos + new Vector3(0, 0, -3);
        t.text = "+" + value;
    }
    /// <summary>
    /// Hands this popup's transform back to PoolPlayer for reuse.
    /// </summary>
    void des()
    {
        PoolPlayer.Instance.DesObj(transform);
    }
}
