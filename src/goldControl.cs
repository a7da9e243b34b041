using UnityEngine;

/// <summary>
/// A dropped coin (tag "gold"); the hero's touch adds its value to the level's gold.
/// </summary>
public class goldControl : MonoBehaviour
{
    public int value;

    public void Des()
    {
        if (gameObject.activeInHierarchy)
        {
            GameManager.Instance.gold += value;
            GameManager.Instance.CreateTextGold(value, transform.position);
            PoolPlayer.Instance.DesObj(transform);
        }
    }
}
