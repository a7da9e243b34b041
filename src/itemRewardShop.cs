/*
 * Fills one reward row with an icon, a name and an amount shortened by GetString.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemRewardShop : MonoBehaviour
{
    public Image img;
    public Text nameItem;
    public Text countText;

    public void Init(Sprite spr,string name,float count)
    {
        img.sprite = spr;
        nameItem.text = name;
        countText.text = GetString(count);
    }

    /// <summary>
    /// Below 10000 the value keeps up to two decimals, unlike the daily bonus formatter, which
    /// rounds to an int. Above that it prints one decimal and a K, M, B or T suffix, so 2500000
    /// gives "2.5M".
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000)
        {
            return System.Math.Round(value, 2).ToString();
        }
        else if (value < 1000000)
        {
            value /= 1000;
            return value.ToString("F1") + "K";
        }
        else if (value < 1000000000)
        {
            value /= 1000000f;
            return value.ToString("F1") + "M";
        }
        else if (value < 1000000000000)
        {
            value /= 1000000000f;
            return value.ToString("F1") + "B";
        }
        else
        {
            value /= 1000000000000f;
            return value.ToString("F1") + "T";
        }
    }
}
