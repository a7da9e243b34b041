/*
 * Parents a VIP badge under a given transform and shows the stored VIP end date.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class imgVipControl : MonoBehaviour
{
    public Text t;
    public void init(Transform trs)
    {
        transform.parent = trs;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        DateTime d = new DateTime();
        // Parses the saved timeendvip string with Convert.ToDateTime; the date is shown as
        // day/month/year.
        d = Convert.ToDateTime(PlayerPrefs.GetString("timeendvip"));
        t.text = "Purchase\nExpired " + d.Day + "/" + d.Month + "/" + d.Year;
    }
    public void Out()
    {
        gameObject.SetActive(false);
    }
}
