using System;
using UnityEngine;

/// <summary>
/// VIP panel: one ItemVipUi card a tier with its sprite. The owned card gets the expiry badge img;
/// without a VIP the badge is hidden.
/// </summary>
public class VipUIControl : MonoBehaviour
{
    public ItemVipUi[] listVip;
    public Sprite[] sprVip;
    public imgVipControl img;

    /// <summary>
    /// Opens the panel and redraws every card, also after a VIP purchase.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("currentvip") == 0)
        {
            img.Out();
        }
        for (int i = 0; i < listVip.Length; i++)
        {
            listVip[i].Init(sprVip[i], this);
        }
    }

    /// <summary>
    /// True when today's gems of this tier can be collected: it is the player's tier, it has not
    /// expired ("timeendvip") and nothing was collected today ("getvipdaily").
    /// </summary>
    public bool checkVip(VipInfo v)
    {
        if (PlayerPrefs.GetInt("currentvip") != v.idVip) return false;
        if (DateTime.Now > Convert.ToDateTime(PlayerPrefs.GetString("timeendvip"))) return false;
        return !PlayerPrefs.HasKey("getvipdaily") || Convert.ToDateTime(PlayerPrefs.GetString("getvipdaily")).Date != DateTime.Now.Date;
    }
}
