using System;
using UnityEngine;

/// <summary>
/// Daily bonus calendar. A cycle starts on the day it is first checked and moves one slot per
/// calendar day, so each day's slot can be claimed on that day only. When the day after the last
/// slot comes, or on the first check ever, a new cycle starts today with every "CollectDay" flag
/// cleared. The slots hold indexTime 1..N in order.
/// </summary>
public class DailyBonusControl : MonoBehaviour
{
    public static DailyBonusControl Instance;
    public ItemDailyBonusControl[] listItem;
    public int indextime;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Works out today's slot into indextime and returns true while it is unclaimed. The cycle start
    /// is kept in "startdailybonus" as a DateTime string, like "getvipdaily".
    /// </summary>
    public bool CheckDay()
    {
        int d = listItem.Length;
        if (PlayerPrefs.HasKey("startdailybonus"))
        {
            d = (DateTime.Now.Date - Convert.ToDateTime(PlayerPrefs.GetString("startdailybonus")).Date).Days;
        }
        if (d >= listItem.Length)
        {
            d = 0;
            PlayerPrefs.SetString("startdailybonus", DateTime.Now.ToString());
            for (int i = 0; i < listItem.Length; i++)
            {
                PlayerPrefs.SetInt("CollectDay" + listItem[i].indexTime, 0);
            }
        }
        indextime = d + 1;
        return PlayerPrefs.GetInt("CollectDay" + indextime) == 0;
    }

    /// <summary>
    /// Opens the calendar on its own only when today's bonus is still waiting.
    /// </summary>
    public void checkStart()
    {
        if (CheckDay())
        {
            Active();
        }
    }

    public void Active()
    {
        gameObject.SetActive(true);
        CheckDay();
        for (int i = 0; i < listItem.Length; i++)
        {
            listItem[i].Init(indextime);
        }
    }
}
