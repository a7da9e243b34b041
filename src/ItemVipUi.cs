/*
 * Shows one VIP tier. If this tier is the saved "currentvip", Init shows either a Collect label
 * with the daily gem amount or "Collected", depending on VipUIControl.checkVip. Otherwise it shows
 * a monthly purchase price. Clickme pays the daily gems for the active tier or starts an in-app
 * purchase for any other tier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemVipUi : MonoBehaviour
{
    public Image img;
    public  TextMeshProUGUI TextPrice;
    public VipInfo vipinfo;
    public float price;
    VipUIControl vip;
    public void Init(Sprite spr,VipUIControl v)
    {
        img.sprite = spr;
        vip = v;
        if (PlayerPrefs.GetInt("currentvip") == vipinfo.idVip)
        {
            // Only the active tier moves the shared marker in VipUIControl onto this item.
            v.img.init(this.transform);
            if (v.checkVip(vipinfo))
            {
                TextPrice.text = "<size=25>Collect</size>"+ "\n" + vipinfo.countGemDaily + "<sprite=1>";
            }                
            else
            {
                TextPrice.text = "Collected";
            }               
        }
        else
        {
            TextPrice.text = "<size=25>Purchase</size>" + "\n" + price + "$ <size=20>/month</size>";
        }
    }

    public void Clickme()
    {
        AudioControl.Instance.OnButton(0);
        if (PlayerPrefs.GetInt("currentvip") == vipinfo.idVip)
        {         
            if (vip.checkVip(vipinfo))
            {
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + vipinfo.countGemDaily;
                MenuControl.Instance.ShowNormalItemShop(1, vipinfo.countGemDaily);
                // Saves the claim time as a string, and re-running Init then redraws the label
                // from checkVip.
                PlayerPrefs.SetString("getvipdaily", DateTime.Now.ToString());
                Init(img.sprite, vip);
            }
        }
        else
        {
            // The product id is built as "vippack" + idVip + "1"; for example, idVip 2 gives
            // "vippack21".
            IapControl.Instance.BuyProductID("vippack"+ vipinfo.idVip + "1");
        }
    }

}
