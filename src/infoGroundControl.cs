/*
 * Header panel showing the player's level, name, experience bar and VIP icon from saved
 * PlayerPrefs values, plus attack, defense and health from PlayerControl. ClickMe toggles it open
 * and closed with animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class infoGroundControl : MonoBehaviour
{
    public Text lvText;
    public Text nameText;
    public Text perText;
    public Text atk;
    public Text def;
    public Text hp;
    public Image bar;
    int level;

    bool isShow;

    public Animator animator;
    public Transform trsImg;
    /// <summary>
    /// Spawned VIP icon, kept so that change can destroy it before spawning the next one.
    /// </summary>
    GameObject imgVip;
    // Start is called before the first frame update
    void Start()
    {
        change();
    }

    public void change()
    {
        level = PlayerPrefs.GetInt("levelnv");
        lvText.text = "Lv " + level;
        nameText.text = PlayerPrefs.GetString("name");
        // Fill is exp over round(4 × (((level + 1)^4.4 + 5) / 5)). Example: level 1 gives 2^4.4 ≈
        // 21.1, (21.1 + 5) / 5 ≈ 5.22, times 4 ≈ 20.9, rounded to 21; exp 10.5 then fills half and
        // shows "50.00%".
        bar.fillAmount = PlayerPrefs.GetFloat("exp") / Mathf.Round(4 * ((Mathf.Pow((level + 1), 4.4f) + 5) / 5));
        perText.text = (bar.fillAmount * 100).ToString("F") + "%";
        // Resets the toggle so the next ClickMe plays the opening animation.
        isShow = false;
        if (imgVip != null)
        {
            Destroy(imgVip);
        }
        // A "currentvip" of 0 or less shows no icon. Otherwise the prefab named "Icon_vip" plus
        // that number is loaded from Resources and centred under trsImg.
        if (PlayerPrefs.GetInt("currentvip") > 0)
        {
            imgVip = Instantiate(Resources.Load("Icon_vip" + PlayerPrefs.GetInt("currentvip")), trsImg) as GameObject;
            imgVip.transform.localPosition = Vector3.zero;
        }
    }
    public void ChangeText()
    {
        // Without a PlayerControl instance, the stat texts are blanked.
        if (PlayerControl.Instance != null)
        {
            atk.text = GetString(PlayerControl.Instance.OriDamage);
            def.text = GetString(PlayerControl.Instance.shield);
            hp.text = GetString(PlayerControl.Instance.hp);
        }
        else
        {
            atk.text = string.Empty;
            def.text = string.Empty;
            hp.text = string.Empty;
        }

    }
    public void ClickMe()
    {
        if (isShow == false)
        {
            isShow = true;
            animator.Play("infoOpen");
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Info Ground", "open", 0);
        }
        else
        {
            isShow = false;
            animator.Play("infoClose");
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Info Ground", "close", 0);
        }
    }
    /// <summary>
    /// Same thresholds as the gear panel's formatter, but values below 10000 keep two decimals.
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000)
            return value.ToString("F");
        else if (value < 1000000)
        {
            value /= 1000;
            return value.ToString("F1") + "K";
        }
        else if (value < 1000000000)
        {
            value /= 1000000;
            return value.ToString("F1") + "M";
        }
        else if (value < 1000000000000)
        {
            value /= 1000000000;
            return value.ToString("F1") + "B";
        }
        else
        {
            value /= 1000000000000;
            return value.ToString("F1") + "T";
        }
    }
}
