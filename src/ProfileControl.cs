/*
 * Refreshes a profile panel each time it is enabled. It reads saved PlayerPrefs values and, when a
 * PlayerControl instance exists, that player's live combat stats. It also offers sharing and a
 * paid rename.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ProfileControl : MonoBehaviour
{
    public Text EXP;
    public Text ATK;
    public Text DEF;
    public Text HP;
    public Text CRIT;
    public Text CRITDAM;
    public Text GAMECOM;
    public Text TIMEPLAY;
    public Text ENEMYKILL;
    public Text ENDLESSMODE;

    public Text NAME;
    public Text TEXTBAR;
    public Text LEVEL;
    public Image BAR;

    void OnEnable()
    {
        int lv = PlayerPrefs.GetInt("levelnv");
        LEVEL.text = string.Empty + lv;
        NAME.text = PlayerPrefs.GetString("name");
        // EXP needed for the next level is round(4*((lv+1)^4.4+5)/5); at level 1 that is
        // round(20.9) = 21. Image clamps fillAmount to 0..1, so the percentage text never goes
        // above 100.
        BAR.fillAmount = PlayerPrefs.GetFloat("exp") / Mathf.Round(4 * ((Mathf.Pow(lv + 1, 4.4f) + 5) / 5));
        EXP.text = (BAR.fillAmount * 100).ToString("F") + "%";
        if (PlayerControl.Instance != null)
        {
            ATK.text = GetString(PlayerControl.Instance.OriDamage);
            DEF.text = GetString(PlayerControl.Instance.shield);
            HP.text = GetString(PlayerControl.Instance.hp);
            CRIT.text = GetString(PlayerControl.Instance.PerScreat + 5) + "%";
        }
        else
        {
            ATK.text = string.Empty;
            DEF.text = string.Empty;
            HP.text = string.Empty;
            CRIT.text = string.Empty;
        }
        CRITDAM.text = PlayerPrefs.GetFloat("MaxCritDamage") + string.Empty;
        // Completion is out of 90 levels. God progress adds the 60 normal and hard levels, and
        // hard progress adds 30, so a saved hard value of 10 gives 40/90 = 44.44%.
        if (PlayerPrefs.GetInt("unlocklevelgod") > 0)
        {
            GAMECOM.text = ((PlayerPrefs.GetInt("unlocklevelgod") + 60f)/90*100).ToString("F") + "%";
        }
        else if (PlayerPrefs.GetInt("unlocklevelhard") > 0)
        {
            GAMECOM.text = ((PlayerPrefs.GetInt("unlocklevelhard") + 30f) / 90 * 100).ToString("F") + "%";
        }
        else
        {
            GAMECOM.text = (PlayerPrefs.GetInt("unlocklevelnormal") / 90f * 100).ToString("F") + "%";
        }
        // Stored seconds are split into hours, minutes and seconds: 3725 shows as 1 : 02 : 05.
        TIMEPLAY.text = (int)(PlayerPrefs.GetFloat("timeplayed") / (3600)) + " : " + ((int)(PlayerPrefs.GetFloat("timeplayed") % 3600 / 60)).ToString("00") + " : " + ((int)(PlayerPrefs.GetFloat("timeplayed") % 3600 % 60)).ToString("00");
        ENEMYKILL.text = string.Empty + PlayerPrefs.GetFloat("enemykilled");
        ENDLESSMODE.text = (int)(PlayerPrefs.GetFloat("timeplayed") / (3600)) + " : " + ((int)(PlayerPrefs.GetFloat("timeplayed") % 3600 / 60)).ToString("00") + " : " + ((int)(PlayerPrefs.GetFloat("timeplayed") % 3600 % 60)).ToString("00");
    }
    public void commingsoon()
    {
        MenuControl.Instance.notiEndless.Init(9);
    }
    /// <summary>
    /// Shortens large numbers. Below 10000 it keeps up to two decimals; above that it uses K, M, B
    /// or T with one decimal, so 2500000 gives 2.5M.
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000) return System.Math.Round(value, 2).ToString();
        if (value < 1000000)
        {
            value /= 1000;
            return value.ToString("F1") + "K";
        }
        if (value < 1000000000)
        {
            value /= 1000000;
            return value.ToString("F1") + "M";
        }
        if (value < 1000000000000)
        {
            value /= 1000000000;
            return value.ToString("F1") + "B";
        }
        value /= 1000000000000;
        return value.ToString("F1") + "T";
    }

    public void Share()
    {
        Fbcontrol.Instance.ShareFb();
    }
    /// <summary>
    /// Opens the rename prefab under Cv3 only when at least 30 gems are held; no gems are taken
    /// here.
    /// </summary>
    public void ChangeName()
    {
        if (MenuControl.Instance.Gem >= 30)
        {
            Instantiate(Resources.Load("NameChange"), MenuControl.Instance.Cv3);
        }
        else
        {
            MenuControl.Instance.outOff.InitGameObj(2);
        }
    }
}
