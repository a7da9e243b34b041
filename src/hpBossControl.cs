using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss HP bar (GameManager.bosHp). A boss shows it on entry and freezes time; showing it also
/// shows the boss banner, whose unscaled animation (UIBossnimator.des) restores time.
/// </summary>
public class hpBossControl : MonoBehaviour
{
    public Image bar;
    public Text t;
    public GameObject banner;

    void OnEnable()
    {
        if (banner != null)
            banner.SetActive(true);
    }

    public void Change(float hp, float max)
    {
        bar.fillAmount = hp / max;
        t.text = (int)Mathf.Max(hp, 0) + "/" + (int)max;
    }
}
