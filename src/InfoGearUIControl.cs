/*
 * Fills a gear detail panel from one GearBase and runs the actions offered on it: sell, equip,
 * unequip, upgrade and lock. Init must run first, because it stores the gear in _g and sets
 * priceUpgrade and priceSell, and every button method reads these fields. Sprites, names and
 * property text come from CreateGearControl, and changes are saved through AddGearControl's static
 * methods. The player's equipped slots live on PlayerControl. After each change, GearUIControl
 * reopens the popup for the gear's type and closes its inforGear or inforInChar panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InfoGearUIControl : MonoBehaviour
{
    public Image imgAva;

    public Image lockImg;
    public Text TypeText;
    public Text typeProperties;
    public Text NameGearText;
    public Text levelGearText;

    /// <summary>
    /// One entry per property row. Each row is shown or hidden through its parent object, so every
    /// entry needs a parent.
    /// </summary>
    public Text [] propertiesText;
    public TextMeshProUGUI valueText;
    public TextMeshProUGUI priceUpgradeText;
    public TextMeshProUGUI priceSellText;
    /// <summary>
    /// Gold cost of the next level. Init and both upgrade methods set it; ShowUpgradeText and the
    /// gold checks read it.
    /// </summary>
    private float priceUpgrade;

    /// <summary>
    /// Gem amount Sell adds to the saved gem total; set in Init.
    /// </summary>
    private float priceSell;
    /// <summary>
    /// lockSpr[0] is shown while the gear is locked and lockSpr[1] while it is unlocked. Init and
    /// LockG both use this rule.
    /// </summary>
    public Sprite [] lockSpr;
    /// <summary>
    /// Gear the panel currently shows. Every button method reads it, so Init has to run before any
    /// of them. Sell sets it to null.
    /// </summary>
    private GearBase _g;
    /// <summary>
    /// Shows the panel for g. gChar is the gear equipped in the same slot and is used only for the
    /// comparison when isInChar is false. With isInChar true, the value is shown on its own.
    /// </summary>
    public void Init(GearBase g, GearBase gChar, bool isInChar = false)
    {
        gameObject.SetActive(true);
        this._g = g;
        if (g.isLock == true)
        {
            lockImg.sprite = lockSpr [0];
        } else
        {
            lockImg.sprite = lockSpr [1];
        }

        if (isInChar == false){
            if (gChar != null) {
                // diff is worn value minus shown value. Example: worn 10 + 2 and shown 8 + 1 give diff =
                // 3, shown in red as "(-3.00)". Zero or less means g is at least as good, so |diff|
                // is shown in green.
                float diff = gChar.OriValue + gChar.valueUpgrade - g.OriValue - g.valueUpgrade;
                if (diff <= 0)
                {
                    this.valueText.text = (g.OriValue + g.valueUpgrade).ToString("F") + "   <color=green> (+" + Mathf.Abs(diff).ToString("F") + ")<sprite=6></color>";
                }
                else
                {
                    this.valueText.text = (g.OriValue + g.valueUpgrade).ToString("F") + "   <color=red> (-" + diff.ToString("F") + ")<sprite=7></color>";
                }
            } else
            {
                // With nothing equipped in the slot, the whole value of g is shown as the gain.
                valueText.text = (g.OriValue + g.valueUpgrade).ToString("F") + "   <color=green> (+" + (g.OriValue + g.valueUpgrade) + ")<sprite=6></color>";
            }
        }
        else
        {
            valueText.text = (g.OriValue + g.valueUpgrade).ToString("F");
        }
        // Each case fills the same widgets for one gear type. The cases differ only in the image
        // and name lists, the stat label, the property formatter and the price base: 4 for
        // weapons, 3.2 for helmet and body, 2.8 for ring and wing. A TypeGear outside 0 to 4
        // changes none of these, so the previous gear's sprite, texts and prices stay.
        switch (g.TypeGear)
        {
            case 0: // weapon
                imgAva.sprite = CreateGearControl.Instance.ListImgWeapon[g.indexImage];
                NameGearText.text = CreateGearControl.Instance.ListNameWeapon[g.indexImage];
                typeProperties.text = "Attack";
                int i;
                // Rows whose index is below the count of g.indexProperties are shown and filled;
                // the rest are hidden. Example: 3 rows and 2 properties show rows 0 and 1 and hide
                // row 2. SetActive is called only when the current state differs.
                for (i = 0; i < propertiesText.Length; i++)
                {
                    if (i < g.indexProperties.Count)
                    {
                        if (!propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(true);
                        }
                        propertiesText[i].text = CreateGearControl.Instance.ShowInfoWeaponProperties(g, i);
                    }else
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
                // Both price helpers read _g rather than g, so they must run after _g has been
                // assigned above.
                priceUpgrade = ReturnPriceUpgrade(4);
                priceSell = ReturnPriceSell(4);
                // The rounded TypeRate picks the rarity word: 76 gives Rare, 20 Epic and 4 Legend.
                // indexImage picks the tier: 0 to 3 is I, 4 to 7 is II, and 8 and up is III. Any
                // other rate leaves TypeText as the previous gear left it.
                switch (Mathf.RoundToInt(g.TypeRate))
                {
                    case 76:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Rare I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Rare II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Rare III</color>";
                        }
                        break;
                    case 20:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Epic I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Epic II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Epic III</color>";
                        }
                        break;
                    case 4:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Legend I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Legend II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Legend III</color>";
                        }
                        break;

                }
                break;
            // Same steps as the weapon case, with the helmet lists, ShowInfoHelmetProperties and
            // price base 3.2.
            case 1:// helmet
                imgAva.sprite = CreateGearControl.Instance.ListImgHelmet[g.indexImage];
                NameGearText.text = CreateGearControl.Instance.ListNameHelmet[g.indexImage];
                typeProperties.text = "Health";
                // i was declared in the weapon case. C# switch sections share one scope, so this
                // case and the later ones reuse it and assign it in the loop.
                for (i = 0; i < propertiesText.Length; i++)
                {
                    if (i < g.indexProperties.Count)
                    {
                        if (!propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(true);
                        }
                        propertiesText[i].text = CreateGearControl.Instance.ShowInfoHelmetProperties(g, i);
                    }
                    else
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
                priceUpgrade = ReturnPriceUpgrade(3.2f);
                priceSell = ReturnPriceSell(3.2f);
                switch (Mathf.RoundToInt(g.TypeRate))
                {
                    case 76:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Rare I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Rare II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Rare III</color>";
                        }
                        break;
                    case 20:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Epic I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Epic II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Epic III</color>";
                        }
                        break;
                    case 4:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Legend I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Legend II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Legend III</color>";
                        }
                        break;

                }
                break;
            // Same steps as the weapon case, with the body lists, ShowInfoBodyProperties and price
            // base 3.2.
            case 2: //body
                imgAva.sprite = CreateGearControl.Instance.ListImgBody[g.indexImage];
                NameGearText.text = CreateGearControl.Instance.ListNameBody[g.indexImage];
                typeProperties.text = "Armor";
                for (i = 0; i < propertiesText.Length; i++)
                {
                    if (i < g.indexProperties.Count)
                    {
                        if (!propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(true);
                        }
                        propertiesText[i].text = CreateGearControl.Instance.ShowInfoBodyProperties(g, i);
                    }
                    else
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
                priceUpgrade = ReturnPriceUpgrade(3.2f);
                priceSell = ReturnPriceSell(3.2f);
                switch (Mathf.RoundToInt(g.TypeRate))
                {
                    case 76:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Rare I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Rare II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Rare III</color>";
                        }
                        break;
                    case 20:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Epic I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Epic II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Epic III</color>";
                        }
                        break;
                    case 4:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Legend I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Legend II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Legend III</color>";
                        }
                        break;

                }
                break;
            // Same steps as the weapon case, with the ring lists, ShowInfoRingProperties and price
            // base 2.8.
            case 3: //Ring
                imgAva.sprite = CreateGearControl.Instance.ListImgRing[g.indexImage];
                NameGearText.text = CreateGearControl.Instance.ListNameRing[g.indexImage];
                typeProperties.text = "Crit Damage";
                for (i = 0; i < propertiesText.Length; i++)
                {
                    if (i < g.indexProperties.Count)
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy == false)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(true);
                        }
                        propertiesText[i].text = CreateGearControl.Instance.ShowInfoRingProperties(g, i);
                    }
                    else
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy == true)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
                priceUpgrade = ReturnPriceUpgrade(2.8f);
                priceSell = ReturnPriceSell(2.8f);
                switch (Mathf.RoundToInt(g.TypeRate))
                {
                    case 76:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Rare I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Rare II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Rare III</color>";
                        }
                        break;
                    case 20:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Epic I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Epic II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Epic III</color>";
                        }
                        break;
                    case 4:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Legend I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Legend II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Legend III</color>";
                        }
                        break;

                }
                break;
            // Wing case: same steps, with the wing lists, ShowInfoWingProperties and price base
            // 2.8.
            case 4:
                imgAva.sprite = CreateGearControl.Instance.ListImgWing[g.indexImage];
                NameGearText.text = CreateGearControl.Instance.ListNameWing[g.indexImage];
                typeProperties.text = "Damage";
                for (i = 0; i < propertiesText.Length; i++)
                {
                    if (i < g.indexProperties.Count)
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy == false)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(true);
                        }
                        propertiesText[i].text = CreateGearControl.Instance.ShowInfoWingProperties(g, i);
                    }
                    else
                    {
                        if (propertiesText[i].transform.parent.gameObject.activeInHierarchy == true)
                        {
                            propertiesText[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
                priceUpgrade = ReturnPriceUpgrade(2.8f);
                priceSell = ReturnPriceSell(2.8f);
                switch (Mathf.RoundToInt(g.TypeRate))
                {
                    case 76:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Rare I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Rare II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Rare III</color>";
                        }
                        break;
                    case 20:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Epic I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Epic II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Epic III</color>";
                        }
                        break;
                    case 4:
                        if (g.indexImage < 4)
                        {
                            this.TypeText.text = "<color=#64bc50>Legend I</color>";
                        }
                        else if (g.indexImage < 8)
                        {
                            this.TypeText.text = "<color=#b7b144>Legend II</color>";
                        }
                        else
                        {
                            this.TypeText.text = "<color=#b74444>Legend III</color>";
                        }
                        break;

                }
                break;
        }
        // Both read _g and priceUpgrade, so they run after the switch has set them.
        ShowTextLevel();
        ShowUpgradeText();
        // priceSellText is optional. A panel without it skips the sell price.
        if(priceSellText != null)
        {
            priceSellText.text = "(+" + GetString(priceSell)+ "<sprite=1>)";
        }
        
    }
    /// <summary>
    /// Hides the level badge through its parent at level 0 or below; otherwise shows the number.
    /// </summary>
    void ShowTextLevel()
    {
        if (_g.levelGear <= 0)
        {
            levelGearText.transform.parent.gameObject.SetActive(false);
        }else
        {
            levelGearText.transform.parent.gameObject.SetActive(true);
            levelGearText.text = _g.levelGear.ToString();
        }
    }
    /// <summary>
    /// Level 20 is the cap that Upgrade and UpgradeInchar also enforce, so no cost is shown there.
    /// </summary>
    void ShowUpgradeText()
    {
        if (_g.levelGear >= 20)
        {
            priceUpgradeText.text = "(Max)";
        }
        else
        {
            priceUpgradeText.text = "(-" + GetString(priceUpgrade) + "<sprite=0>)";
        }
    }
    /// <summary>
    /// Hides the panel and plays button sound 0. _g stays set until the next Init.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
        AudioControl.Instance.OnButton(0);
    }
    /// <summary>
    /// Locked gear cannot be sold. The method returns before anything changes.
    /// </summary>
    public void Sell()
    {
        if(_g.isLock == true)
        {
            return;
        }
        // Removal from the saved gear runs before the popup for the gear's type is reopened.
        AddGearControl.RemoveGear(_g);
        // _g.TypeGear is read here, before each case clears _g. priceSell stays in its field, so
        // the reward below keeps its value.
        switch (_g.TypeGear)
        {
            case 0:
                _g = null;
                GearUIControl.Instance.OpenWeaponPopUp();
                break;
            case 1:
                _g = null;
                GearUIControl.Instance.OpenHelmetPopUp();
                break;
            case 2:
                _g = null;
                GearUIControl.Instance.OpenArmorPopUp();
                break;
            case 3:
                _g = null;
                GearUIControl.Instance.OpenRingopUp();
                break;
            case 4:
                _g = null;
                GearUIControl.Instance.OpenWingopUp();
                break;
        }
        // The new total is built from the value saved under "gem" plus priceSell and passed to
        // MenuControl's Gem setter. ShowNormalItemShop gets the amount gained.
        MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + priceSell;
        MenuControl.Instance.ShowNormalItemShop(1, priceSell);
        AudioControl.Instance.OnFxSound(2);
        Close();
    }
    /// <summary>
    /// Unequips the slot of _g's type. The AddGearControl call gets null as the new gear and
    /// PlayerControl's current gear as the old one. Then the PlayerControl slot and the character
    /// image are cleared. The slot's gear is taken from PlayerControl, not from _g.
    /// </summary>
    public void Remove()
    {
        switch (_g.TypeGear)
        {
            case 0: // weapon  
                AddGearControl.EquidWeapon(null, PlayerControl.Instance.wp);
                PlayerControl.Instance.wp = null;
                GearUIControl.Instance.ChangeImge(null, 0);
                GearUIControl.Instance.OpenWeaponPopUp();
                break;
            case 1://Helmet
                AddGearControl.EquidHelmet(null, PlayerControl.Instance.hm);
                PlayerControl.Instance.hm = null;
                GearUIControl.Instance.ChangeImge(null, 1);
                GearUIControl.Instance.OpenHelmetPopUp();
                break;
            case 2://body
                AddGearControl.EquidBody(null, PlayerControl.Instance.am);
                PlayerControl.Instance.am = null;
                GearUIControl.Instance.ChangeImge(null, 2);
                GearUIControl.Instance.OpenArmorPopUp();
                break;
            case 3://ring
                AddGearControl.EquidRing(null, PlayerControl.Instance.rg);
                PlayerControl.Instance.rg = null;
                GearUIControl.Instance.ChangeImge(null, 3);
                GearUIControl.Instance.OpenRingopUp();
                break;
            case 4://wing
                AddGearControl.EquidWing(null, PlayerControl.Instance.wi);
                PlayerControl.Instance.wi = null;
                GearUIControl.Instance.ChangeImge(null, 4);
                GearUIControl.Instance.OpenWingopUp();
                break;
        }
        // Once the slot is cleared, ChangeTextInfo runs, and both GearUIControl's inforGear panel
        // and this panel close.
        GearUIControl.Instance.ChangeTextInfo();
        GearUIControl.Instance.inforGear.Close();
        AudioControl.Instance.OnFxSound(2);
        Close();
    }
    /// <summary>
    /// Equips _g in its type's slot. AddGearControl gets the new gear and the one it replaces,
    /// PlayerControl's slot takes _g, and the character image is updated.
    /// </summary>
    public void Equid()
    {
        switch (_g.TypeGear)
        {
            case 0: // weapon  
                AddGearControl.EquidWeapon(_g, PlayerControl.Instance.wp);
                PlayerControl.Instance.wp = _g;
                GearUIControl.Instance.ChangeImge(_g, 0);
                GearUIControl.Instance.OpenWeaponPopUp();
                break;
            case 1://Helmet
                AddGearControl.EquidHelmet(_g, PlayerControl.Instance.hm);
                PlayerControl.Instance.hm = _g;
                GearUIControl.Instance.ChangeImge(_g, 1);
                GearUIControl.Instance.OpenHelmetPopUp();
                break;
            case 2://body
                AddGearControl.EquidBody(_g, PlayerControl.Instance.am);
                PlayerControl.Instance.am = _g;
                GearUIControl.Instance.ChangeImge(_g, 2);
                GearUIControl.Instance.OpenArmorPopUp();
                break;
            case 3://ring
                AddGearControl.EquidRing(_g, PlayerControl.Instance.rg);
                PlayerControl.Instance.rg = _g;
                GearUIControl.Instance.ChangeImge(_g, 3);
                GearUIControl.Instance.OpenRingopUp();
                break;
            case 4://wing
                // Wings need a saved "levelnv" of at least 15. Below that, a notice is shown and
                // the method returns, which leaves the panel open and nothing equipped.
                if (PlayerPrefs.GetInt("levelnv") < 15)
                {
                    MenuControl.Instance.notiEndless.Init(15);
                    return;
                }
                AddGearControl.EquidWing(_g, PlayerControl.Instance.wi);
                PlayerControl.Instance.wi = _g;
                GearUIControl.Instance.ChangeImge(_g, 4);
                GearUIControl.Instance.OpenWingopUp();
                break;
        }
        // Runs only after a successful equip: it closes the inforInChar panel, refreshes the info
        // text, plays sound 2 and closes this panel.
        GearUIControl.Instance.inforInChar.Close();
        GearUIControl.Instance.ChangeTextInfo();
        AudioControl.Instance.OnFxSound(2);
        Close();
    }
    /// <summary>
    /// Cost is round(basev × 4 × ((n^3.3 + 5) / 5)), where n = indexImage × 3 + levelGear, plus 1,
    /// 2 or 3 for rates 76, 20 and 4. Example: a weapon (basev 4) at rate 76, indexImage 0 and
    /// level 0 gives n = 1, (1 + 5) / 5 = 1.2, and 4 × 4 × 1.2 = 19.2, rounded to 19. Any other
    /// rate returns 0.
    /// </summary>
    float ReturnPriceUpgrade(float basev)
    {
        switch (Mathf.RoundToInt(_g.TypeRate))
        {
            case 76:
                return Mathf.Round(basev * 4 * ((Mathf.Pow((_g.indexImage * 3 + 1) + _g.levelGear * 1, 3.3f) + 5) / 5));
            case 20:
                return Mathf.Round(basev * 4 * ((Mathf.Pow((_g.indexImage * 3 + 2) + _g.levelGear * 1, 3.3f) + 5) / 5));
            case 4:
                return Mathf.Round(basev * 4 * ((Mathf.Pow((_g.indexImage * 3 + 3) + _g.levelGear * 1, 3.3f) + 5) / 5));
            default:
                return 0;
        }
    }
    /// <summary>
    /// basev is not used. The result follows the tier: integer division gives 1 for indexImage 0 to
    /// 3, 2 for 4 to 7 and 3 for 8 to 11.
    /// </summary>
    float ReturnPriceSell(float basev)
    {
        return (_g.indexImage / 4) + 1;
    }
    /// <summary>
    /// Raises _g by one level if it is below 20 and the saved "gold" covers priceUpgrade. Otherwise
    /// it opens the out-of-gold popup. At level 20 nothing happens. The panel is redrawn with the
    /// comparison against equipped gear.
    /// </summary>
    public void Upgrade()
    {
        if (_g.levelGear < 20)
        {
            if(priceUpgrade <= PlayerPrefs.GetFloat("gold"))
            {
                // Gold is charged before the level rises. The new total goes through MenuControl's
                // Gold setter, computed from the saved value.
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") - priceUpgrade;

                _g.levelGear++;
                // UpgradeGear gets the gear after levelGear has already risen.
                AddGearControl.UpgradeGear(_g);
                switch (_g.TypeGear)
                {
                    case 0:
                        // Init redraws the panel against the gear equipped in the same slot and
                        // already computes priceUpgrade at the new level. The next line gives the
                        // same value.
                        Init(_g, PlayerControl.Instance.wp, false);
                        priceUpgrade = ReturnPriceUpgrade(4);
                        GearUIControl.Instance.OpenWeaponPopUp();
                        break;
                    case 1:
                        Init(_g, PlayerControl.Instance.hm, false);
                        priceUpgrade = ReturnPriceUpgrade(3.2f);
                        GearUIControl.Instance.OpenHelmetPopUp();
                        break;
                    case 2:
                        Init(_g, PlayerControl.Instance.am, false);
                        priceUpgrade = ReturnPriceUpgrade(3.2f);
                        GearUIControl.Instance.OpenArmorPopUp();
                        break;
                    case 3:
                        Init(_g, PlayerControl.Instance.rg, false);
                        priceUpgrade = ReturnPriceUpgrade(2.8f);
                        GearUIControl.Instance.OpenRingopUp();
                        break;
                    case 4:
                        Init(_g, PlayerControl.Instance.wi, false);
                        priceUpgrade = ReturnPriceUpgrade(2.8f);
                        GearUIControl.Instance.OpenWingopUp();
                        break;
                }
                AudioControl.Instance.OnButton(1);
                // Only a successful upgrade plays button sound 1 and closes the inforInChar panel.
                GearUIControl.Instance.inforInChar.Close();
            }
            else
            {
                MenuControl.Instance.outOff.InitGameObj(1);
            }
        }
        
          
    }
    /// <summary>
    /// Upgrade for equipped gear. It redraws without a comparison and writes _g back into the
    /// matching PlayerControl slot.
    /// </summary>
    public void UpgradeInchar()
    {
        // As Upgrade: short of gold opens the out-of-gold popup; at level 20 nothing happens.
        if (_g.levelGear < 20)
        {
            if (priceUpgrade <= PlayerPrefs.GetFloat("gold"))
            {
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") - priceUpgrade;

                _g.levelGear++;
                AddGearControl.UpgradeGear(_g);
                // With isInChar true, Init shows the value alone, so null is passed for the
                // comparison gear.
                Init(_g, null, true);
                switch (_g.TypeGear)
                {
                    case 0:
                        priceUpgrade = ReturnPriceUpgrade(4);
                        PlayerControl.Instance.wp = _g;
                        GearUIControl.Instance.OpenWeaponPopUp();
                        break;
                    case 1:
                        priceUpgrade = ReturnPriceUpgrade(3.2f);
                        PlayerControl.Instance.hm = _g;
                        GearUIControl.Instance.OpenHelmetPopUp();
                        break;
                    case 2:
                        priceUpgrade = ReturnPriceUpgrade(3.2f);
                        PlayerControl.Instance.am = _g;
                        GearUIControl.Instance.OpenArmorPopUp();
                        break;
                    case 3:
                        priceUpgrade = ReturnPriceUpgrade(2.8f);
                        PlayerControl.Instance.rg = _g;
                        GearUIControl.Instance.OpenRingopUp();
                        break;
                    case 4:
                        priceUpgrade = ReturnPriceUpgrade(2.8f);
                        PlayerControl.Instance.wi = _g;
                        GearUIControl.Instance.OpenWingopUp();
                        break;
                }
                // Level and cost texts are redrawn from the new level. GearUIControl then gets the
                // upgraded gear through ChangeLvText, and its inforGear panel closes.
                ShowTextLevel();
                ShowUpgradeText();
                GearUIControl.Instance.ChangeLvText(_g);
                GearUIControl.Instance.inforGear.Close();
                AudioControl.Instance.OnButton(1);
                GearUIControl.Instance.ChangeTextInfo();
            }
            else
            {
                MenuControl.Instance.outOff.InitGameObj(1);
            }
        }

    }
    /// <summary>
    /// Toggles the lock flag, sets the icon by the same sprite rule as Init and saves the flag
    /// through AddGearControl.LockGear. Sell checks this flag.
    /// </summary>
    public void LockG()
    {
        _g.isLock = !_g.isLock;
        if (_g.isLock == true)
        {
            lockImg.sprite = lockSpr[0];
        }
        else
        {
            lockImg.sprite = lockSpr[1];
        }
        AddGearControl.LockGear(_g);
        AudioControl.Instance.OnButton(0);
    }
    /// <summary>
    /// Shortens an amount for display. Below 10000 it is truncated to a whole number, so 9999.7
    /// gives "9999". Above that it is divided and shown with one decimal and a suffix: 25300 gives
    /// "25.3K" and 1500000 gives "1.5M", then B and T.
    /// </summary>
    private string GetString(float value)
    {
        if (value < 10000)
            return ((int)value).ToString();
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
