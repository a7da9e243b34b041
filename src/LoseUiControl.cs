/*
 * Fills the end-of-game result panel with experience, gold, elapsed time and one gear slot per
 * item in GameManager's gbase list. It also offers rewarded ads that multiply the rewards. Init
 * must run first, because it stores the base amounts in _exp and _gold and picks the multiplier
 * that the ad callbacks use. After an ad, the callbacks save only the extra (scale − 1) share,
 * while the panel then shows the full multiplied total. GetString shortens large numbers with
 * K/M/B/T suffixes.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoseUiControl : MonoBehaviour
{
    public Text[] t;
    private int _gold;
    private int _exp;
    public GameObject rewardGold;
    public GameObject rewardExp;
    public UIGearEndGame[] doG;
    public Image btx2gold, btx2exp;
    public Sprite[] spr;
    int scaleGold, scaleExp;
    public void Init(int exp, int gold, int time)
    {
        this.gameObject.SetActive(true);
        t[0].text = GetString(exp);
        if (t[1] != null)
            t[1].text = GetString(gold); 
        _exp = exp;
        _gold = gold;
        // Seconds are zero-padded: 125 s shows "2:05".
        t[2].text = (time) / 60 + ":" + ((time) % 60).ToString("00");
        // Slots before gbase.Count show gear, the slot at index Count gets Init(null, true), and
        // any later slots get Init(null, false). With 2 gears and 4 slots, slots 0 and 1 show
        // gear, slot 2 gets true and slot 3 gets false.
        for (int i = 0; i < doG.Length; i++)
        {
            if (i < GameManager.Instance.gbase.Count)
                doG[i].Init(GameManager.Instance.gbase[i], false);
            else
                if (i == GameManager.Instance.gbase.Count)
                    doG[i].Init(null, true);
                else
                    doG[i].Init(null, false);
        }
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            scaleExp =4;
            scaleGold = 4;
        }
        else
        {
            // The maximum is excluded, so the multiplier is 2, 3 or 4, and both rewards share it.
            // spr[scale - 2] therefore needs at least three sprites.
            scaleExp =Random.Range(2,5);
            scaleGold = scaleExp;
        }
        

        btx2exp.sprite = spr[scaleExp - 2];
        if (btx2gold != null)
            btx2gold.sprite = spr[scaleGold - 2];
        // The saved level is compared with the level recorded in PlayerControl to decide whether
        // to show the level-up panel.
        if (PlayerPrefs.GetInt("levelnv") >PlayerControl.Instance.oldLevel)
        {
            InitUIPlayerControl.Instance.lvUp.ActiveThis();
        }
    }
    public void showAdGold()
    {
        AdsControl.Instance.ShowReward(EndAdsGold);
    }
    void EndAdsGold()
    {
        // With _gold = 50 and scaleGold = 3, stored gold rises by 100 and the panel shows 150.
        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + _gold*(scaleGold-1));
        _gold *= scaleGold;
        if (t[1] != null)
            t[1].text = string.Empty + GetString(_gold);
        if (rewardGold !=null)
        rewardGold.SetActive(false);
    }
    public void showAdExp()
    {
        AdsControl.Instance.ShowReward(EndAdsExp);
    }
    void EndAdsExp()
    {
        // Like the gold callback, only the extra (scale − 1) share of experience is passed on, and
        // the label shows the full multiplied amount.
        GameManager.Instance.ChangeExp(_exp*(scaleExp-1), true);
        _exp *= scaleExp;
        t[0].text = GetString(_exp);
        rewardExp.SetActive(false);
    }
    /// <summary>
    /// Values below 10000 are truncated to whole numbers. Larger values are divided and shown with
    /// one decimal: 25300 gives "25.3K", and 1500000 gives "1.5M".
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000) return ((int)value).ToString();
        else
            if (value < 1000000)
        {
            value /= 1000; return value.ToString("F1") + "K";
        }
        else
            if (value < 1000000000)
        {
            value /= 1000000; return value.ToString("F1") + "M";
        }
        else
            if (value < 1000000000000)
        {
            value /= 1000000000; return value.ToString("F1") + "B";
        }
        else
        {
            value /= 1000000000000; return value.ToString("F1") + "T";
        }
    }
}
