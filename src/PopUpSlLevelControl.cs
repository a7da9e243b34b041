/*
 * Fills and drives the pre-fight popup for a chosen level. activeObj shows the panel, picks the
 * background and label from the mode, shows rewards and earned stars, then clears every power-up
 * choice. Each power-up button toggles its choice, which needs a stored count above zero, lights
 * its highlight, sets its PowerUpControl flag and appends a description line to ListText. ShowList
 * redraws the text slots from ListText, and removeText drops one line when a choice is cleared.
 * activeObj must run before any other call, since it creates ListText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpSlLevelControl : MonoBehaviour
{
    public Image imgPop;

    public Text txtLevel;
    public Text goldreward;
    public Text expreward;
    public GameObject[] starMission;
    public Text[] textMission;
    public Sprite[] spr;
    public Text[] textItemPowerUp;
    public Text[] textCountItem;
    public GameObject[] ImgEff;
    /// <summary>
    /// Description lines of the selected power-ups in the order chosen; slot i of textItemPowerUp
    /// shows entry i. Each activeObj call replaces it with a new empty list.
    /// </summary>
    private List<string> ListText;

    public Image imageFight;
    public Sprite[] sprFight;

    public void activeObj(int index, string mode)
    {
        ListText = new List<string>();
        gameObject.SetActive(true);
        // Shifts the level number per difficulty so the reward formulas keep growing across modes:
        // normal 0, hard 30, god 60. Tower uses 0, and an unknown mode keeps 0 and the current
        // sprite.
        int levelOffset = 0;
        switch (mode)
        {
            case "normal":
                levelOffset = 0;
                imgPop.sprite = spr[0];
                break;
            case "hard":
                levelOffset = 30;
                imgPop.sprite = spr[1];
                break;
            case "god":
                levelOffset = 60;
                imgPop.sprite = spr[2];
                break;
            case "tower":
                levelOffset = 0;
                imgPop.sprite = spr[3];
                break;
            default:
                break;
        }
        if (mode != "tower")
        {
            // index is 1-based and grouped ten to a chapter: index 15 gives (14/10+1)-(14%10+1),
            // shown as LEVEL 2-5.
            txtLevel.text = "LEVEL " + ((index - 1) / 10 + 1) + "-" + ((index - 1) % 10 + 1);
            goldreward.gameObject.SetActive(true);
            expreward.gameObject.SetActive(true);
            // Gold grows linearly and EXP quadratically with the shifted level: hard index 5 gives
            // 35, so 100+10*35 = 450 gold and 100+5*35*35 = 6225 EXP.
            goldreward.text = "+ " + (100 + 10 * (levelOffset + index)).ToString() + " GOLD";
            expreward.text = "+ " + (100 + 5 * (levelOffset + index) * (levelOffset + index)) + " EXP";
            // Saved star keys are numbered 1 to 3, such as countStarmaphard5-1, and map to slots 0
            // to 2. A stored 1 shows the star and turns its mission text yellow.
            for (int j = 1; j < 4; j++)
            {
                if (PlayerPrefs.GetInt("countStarmap" + mode + index + "-" + j) == 1)
                {
                    starMission[j - 1].SetActive(true);
                    textMission[j - 1].color = Color.yellow;
                }
                else
                {
                    starMission[j - 1].SetActive(false);
                    textMission[j - 1].color = Color.white;
                }
            }


            // Only missions two and three are given text here; the first keeps the text it already
            // holds.
            textMission[1].text = "Clear level within 120s.";
            textMission[2].text = "Damage taken less than 15% max HP.";

            imageFight.sprite = sprFight[0];
        }
        else
        {
            // Tower index is 0-based, so index 0 shows as TOWER 1 and also indexes itemTowers
            // directly.
            txtLevel.text = "TOWER " + (index + 1);
            // Tower hides the reward texts.
            goldreward.gameObject.SetActive(false);
            expreward.gameObject.SetActive(false);
            for (int j = 0; j < 3; j++)
            {
                // Tower stars are read from the in-memory tower list rather than PlayerPrefs, one
                // entry per star slot.
                if (TowerBase.Instance.listItemTower.itemTowers[index].star[j] == 1)
                {
                    starMission[j].SetActive(true);
                    textMission[j].color = Color.yellow;
                }
                else
                {
                    starMission[j].SetActive(false);
                    textMission[j].color = Color.white;
                }
            }
            textMission[1].text = "Damage taken less than 15% max HP.";
            textMission[2].text = "Damage taken less than 5% max HP.";

            imageFight.sprite = sprFight[1];
        }
        PowerUpControl.AutoPlay = true;

        // Clears every choice, so each opening starts with none selected and the count labels are
        // reread from PlayerPrefs.
        ResetItem1();
        ResetItem2();
        ResetItem3();
        ResetItem4();
    }

    /// <summary>
    /// Clears choices without hiding the panel; Close calls this and then deactivates it.
    /// </summary>
    public void CanClePopUp()
    {
        ResetItem1();
        ResetItem2();
        ResetItem3();
        ResetItem4();
    }

    public void ClickPowerUpButton()
    {
        // Only forwards a screen-action event to GAControl; it selects nothing.
        GAControl.Instance.CheckEventScreenAction("Select Level PopUp Action", "PowerUp Button", string.Empty, 0);
    }

    /// <summary>
    /// Each ResetItem hides its highlight and shows the owned count, or + when none is owned. It
    /// also clears its PowerUpControl flag, removes its line from ListText and redraws the list.
    /// </summary>
    private void ResetItem1()
    {
        ImgEff[0].SetActive(false);
        textCountItem[0].text = PlayerPrefs.GetInt("powerupAttack") != 0 ? PlayerPrefs.GetInt("powerupAttack").ToString() : "+";
        removeText("damage");
        PowerUpControl.powerUpAttack = false;
        ShowList();
    }

    private void ResetItem2()
    {
        ImgEff[1].SetActive(false);
        textCountItem[1].text = PlayerPrefs.GetInt("powerupDefense") != 0 ? PlayerPrefs.GetInt("powerupDefense").ToString() : "+";
        removeText("defense");
        PowerUpControl.powerUpDefense = false;
        ShowList();
    }
    private void ResetItem3()
    {
        ImgEff[2].SetActive(false);
        textCountItem[2].text = PlayerPrefs.GetInt("powerupHealths") != 0 ? PlayerPrefs.GetInt("powerupHealths").ToString() : "+";
        PowerUpControl.powerUpHealths = false;
        removeText("max");
        ShowList();
    }
    private void ResetItem4()
    {
        ImgEff[3].SetActive(false);
        textCountItem[3].text = PlayerPrefs.GetInt("autoplay") != 0 ? PlayerPrefs.GetInt("autoplay").ToString() : "+";
        PowerUpControl.AutoPlay = false;
        removeText("Auto");
        ShowList();
    }
    /// <summary>
    /// Clicking a highlighted power-up deselects it. Otherwise it is selected only when at least
    /// one is owned; if not, a notice is shown.
    /// </summary>
    public void OnPOwerAttack()
    {
        if (ImgEff[0].activeInHierarchy)
        {
            ResetItem1();
            return;
        }
        
        if (PlayerPrefs.GetInt("powerupAttack") > 0)
        {
            ImgEff[0].SetActive(true);
            // The line is added once, on the first hidden slot found; the break stops further
            // adds.
            for (int j = 0; j < textItemPowerUp.Length; j++)
                if (!textItemPowerUp[j].gameObject.activeInHierarchy)
                {
                    ListText.Add("* Increase 20% damage.");
                    ShowList();
                    PowerUpControl.powerUpAttack = true;
                    break;
                }
        }
        else
        {
            // The MenuControl notice is used when that instance exists, otherwise the
            // InitUIPlayerControl one. Each power-up passes its own code, here 3.
            if (MenuControl.Instance != null)
                MenuControl.Instance.notiEndless.Init(3);
            else
                InitUIPlayerControl.Instance.notisl.Init(3);
        }
    }

    /// <summary>
    /// Same toggle as OnPOwerAttack, for defense, with notice code 4.
    /// </summary>
    public void OnPOwerDefense()
    {
        if (ImgEff[1].activeInHierarchy)
        {
            ResetItem2();
            return;
        }
        
        if (PlayerPrefs.GetInt("powerupDefense") > 0)
        {
            ImgEff[1].SetActive(true);
            for (int j = 0; j < textItemPowerUp.Length; j++)
                if (!textItemPowerUp[j].gameObject.activeInHierarchy)
                {
                    ListText.Add("* Increase 30% defense.");
                    ShowList();
                    PowerUpControl.powerUpDefense = true;
                    break;
                }
        }
        else
        {
            if (MenuControl.Instance != null)
                MenuControl.Instance.notiEndless.Init(4);
            else
                InitUIPlayerControl.Instance.notisl.Init(4);
        }
    }

    /// <summary>
    /// Same toggle for max HP, with notice code 5.
    /// </summary>
    public void OnPOwerHealths()
    {
        if (ImgEff[2].activeInHierarchy)
        {
            ResetItem3();
            return;
        }

        if (PlayerPrefs.GetInt("powerupHealths") > 0)
        {
            ImgEff[2].SetActive(true);
            for (int j = 0; j < textItemPowerUp.Length; j++)
                if (!textItemPowerUp[j].gameObject.activeInHierarchy)
                {
                    PowerUpControl.powerUpHealths = true;
                    ListText.Add("* Increase 30% max Hp.");
                    ShowList();
                    break;
                }
        }
        else
        {
            if (MenuControl.Instance != null)
                MenuControl.Instance.notiEndless.Init(5);
            else
                InitUIPlayerControl.Instance.notisl.Init(5);
        } }
    /// <summary>
    /// Same toggle for auto play, with notice code 6.
    /// </summary>
    public void OnPOwerAutoplay()
    {
        if (ImgEff[3].activeInHierarchy)
        {
            ResetItem4();
            return;
        }

        if (PlayerPrefs.GetInt("autoplay") > 0)
        {
            ImgEff[3].SetActive(true);
            for (int j = 0; j < textItemPowerUp.Length; j++)
                if (!textItemPowerUp[j].gameObject.activeInHierarchy)
                {
                    PowerUpControl.AutoPlay = true;
                    ListText.Add("* Auto Attack.");
                    ShowList();
                    break;
                }
        }
        else
        {
            if (MenuControl.Instance != null)
                MenuControl.Instance.notiEndless.Init(6);
            else
                InitUIPlayerControl.Instance.notisl.Init(6);
        }
    }
    /// <summary>
    /// The argument is a substring, not a position: damage, defense, max and Auto each match one of
    /// the four description lines. Only the first match is removed and its slot hidden; the
    /// caller's ShowList then moves later lines up.
    /// </summary>
    public void removeText(string index)
    {
        for (int i = 0; i < ListText.Count; i++)
            if (ListText[i].Contains(index))
            {
                ListText.RemoveAt(i);
                textItemPowerUp[i].gameObject.SetActive(false);
                return;
            }
    }
    void ShowList()
    {
        // Shows one slot per ListText entry from the top and hides and blanks the rest, so lines
        // stay packed without gaps.
        for (int i = 0; i < textItemPowerUp.Length; i++)
        {
            if (i < ListText.Count)
            {
                textItemPowerUp[i].gameObject.SetActive(true);
                textItemPowerUp[i].text = ListText[i];
            }
            else
            {
                textItemPowerUp[i].gameObject.SetActive(false);
                textItemPowerUp[i].text = string.Empty;
            } 
        }
    }

    /// <summary>
    /// Clears choices before hiding, so no PowerUpControl flag stays set once the popup is closed.
    /// </summary>
    public void Close()
    {
        CanClePopUp();
        gameObject.SetActive(false);
    }
}
