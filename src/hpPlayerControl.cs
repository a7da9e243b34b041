/*
 * A singleton set in Awake that fills the player HP bar and writes "HP: current/max", showing 0
 * when current is negative.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class hpPlayerControl : MonoBehaviour
{
    public static hpPlayerControl Instance;
    public Text t;
    public Image bar;
    private void Awake()
    {
        Instance = this;
    }
    public void change(float value, float cur, float Ori)
    {
        bar.fillAmount = value;
        t.text = "HP: " + (cur >= 0 ? GetString(cur) :"0") + "/" + GetString(Ori);
    }
    /// <summary>
    /// Values below 10000 are truncated to an integer. Larger values are scaled to one decimal
    /// place with K, M, B or T, so 12345 becomes 12.3K and 2500000 becomes 2.5M.
    /// </summary>
    string GetString(float value)
    {
        if(value < 10000)
        {
            return ((int)value).ToString();
        }
        else if(value < Math.Pow(10, 6))
        {
            value /= 1000;
            return value.ToString("F1") + "K";
        }
        else if(value < Math.Pow(10,9))
        {
            value /= (float)Math.Pow(10, 6);
            return value.ToString("F1") + "M";
        }
        else if(value < Math.Pow(10,12))
        {
            value /= (float)Math.Pow(10, 9);
            return value.ToString("F1") + "B";
        }
        value /= (float)Math.Pow(10, 12);
        return value.ToString("F1") + "T";
    }
}
