/*
 * Drives one slot of a daily bonus calendar. Init draws the slot from its day number compared with
 * the current day and from a saved "CollectDay"+indexTime flag. CollectedItem grants the reward
 * once. CollectRewarded shows a rewarded ad, and its callback EndAds grants double. Both grant
 * paths read TypeItem and count, which must be set before Init or a click, and both finish the
 * same way: they write the flag, show the collected mark and call DailyBonusButton.Instance.Check.
 * Claims are accepted only when indexTime equals DailyBonusControl.Instance.indextime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyBonusControl : MonoBehaviour
{
    public Text TimeText;
    public Text NameItemText;
    public Text CountItem;
    public Image ImgItem;
    public Image khung;
    public Image collectedImg;
    /// <summary>
    /// itemSpr is indexed by TypeItem for reached days and by TypeItem + 19 for future days, so
    /// types 0 to 18 need 38 sprites. In khungSpr, index 0 is the frame for reached days and index
    /// 1 for future days. In collectedSpr, index 0 marks a past day whose flag is still 0 and index
    /// 1 marks a collected day.
    /// </summary>
    public Sprite[] itemSpr;
    public Sprite[] khungSpr;
    public Sprite[] collectedSpr;

    /// <summary>
    /// TypeItem picks the reward kind, from 0 to 18, for both the name text and the grant switches;
    /// a value outside that range leaves the name text as it was and grants nothing. indexTime is
    /// the day number of this slot.
    /// </summary>
    public int TypeItem, indexTime;

    /// <summary>
    /// Amount for resource rewards, doubled by EndAds. For gear rewards (types 7 to 18) one piece
    /// is created per free claim, and count only goes to showInventory.
    /// </summary>
    public int count;

    /// <summary>
    /// Overlay that holds the collected mark; it is active for past days and for the current day
    /// once it has been claimed.
    /// </summary>
    public GameObject CollectItem;

    /// <summary>
    /// TimeCurr is the current day number, and the three branches below split on it. Because
    /// indexTime and TypeItem are only read here, they must be assigned before this call.
    /// </summary>
    public void Init(int TimeCurr)
    {
        TimeText.text = "DAY " + indexTime;
        switch (TypeItem)
        {
            case 0:
                NameItemText.text = "Coins";              
                break;
            case 1:
                NameItemText.text = "Gems";
                break;
            case 2:
                NameItemText.text = "Stamina";
                break;
            case 3:
                NameItemText.text = "Power Attack";
                break;
            case 4:
                NameItemText.text = "Power Defense";
                break;
            case 5:
                NameItemText.text = "Power Healths";
                break;
            case 6:
                NameItemText.text = "Auto Play";
                break;
            case 7:
                NameItemText.text = "Rare Sword";
                break;
            case 8:
                NameItemText.text = "Rare Helmet";
                break;
            case 9:
                NameItemText.text = "Rare Armor";
                break;
            case 10:
                NameItemText.text = "Rare Ring";
                break;
            case 11:
                NameItemText.text = "Epic Sword";
                break;
            case 12:
                NameItemText.text = "Epic Helmet";
                break;
            case 13:
                NameItemText.text = "Epic Armor";
                break;
            case 14:
                NameItemText.text = "Epic Ring";
                break;
            case 15:
                NameItemText.text = "Legend Sword";
                break;
            case 16:
                NameItemText.text = "Legend Helmet";
                break;
            case 17:
                NameItemText.text = "Legend Armor";
                break;
            case 18:
                NameItemText.text = "Legend Ring";
                break;
        }
        // GetString shortens large amounts with a suffix; appending string.Empty leaves the text
        // unchanged.
        CountItem.text = GetString(count) + string.Empty;

        // Example with TimeCurr = 3: days 1 and 2 take this branch, day 3 takes the next one, and
        // days 4 and later take the last one.
        if (indexTime < TimeCurr)
        {
            khung.sprite = khungSpr[0];
            ImgItem.sprite = itemSpr[TypeItem];
            CollectItem.SetActive(true);
            // PlayerPrefs.GetInt returns 0 for a missing key, so a day that was never claimed
            // reads as unclaimed here.
            if (PlayerPrefs.GetInt("CollectDay" + indexTime) == 0)
            {
                collectedImg.sprite = collectedSpr[0];
                collectedImg.SetNativeSize();
            }
            else
            {
                collectedImg.sprite = collectedSpr[1];
                collectedImg.SetNativeSize();
            }
        }
        else if (indexTime == TimeCurr)
        {
            khung.sprite = khungSpr[0];
            ImgItem.sprite = itemSpr[TypeItem];
            // On the current day the overlay appears only after a claim, which leaves the slot
            // free to be clicked before then.
            if (PlayerPrefs.GetInt("CollectDay" + indexTime) != 0)
            {
                CollectItem.SetActive(true);
                collectedImg.sprite = collectedSpr[1];
                collectedImg.SetNativeSize();
            }
            else
            {
                CollectItem.SetActive(false);
            }
        }
        else
        {
            khung.sprite = khungSpr[1];
            // The offset of 19 equals the number of reward types, so future-day icons come right
            // after the reached-day icons in itemSpr.
            ImgItem.sprite = itemSpr[TypeItem + 19];
            CollectItem.SetActive(false);
        }
    }

    /// <summary>
    /// Free claim. Any day other than DailyBonusControl.Instance.indextime shows notice 8 instead.
    /// The current day, once claimed, only plays the button sound.
    /// </summary>
    public void CollectedItem()
    {
        if (indexTime == DailyBonusControl.Instance.indextime)
        {
            GearBase gb = null;
            AudioControl.Instance.OnButton(0);
            // This flag check is what keeps the same day from paying out twice.
            if (PlayerPrefs.GetInt("CollectDay" + indexTime) == 0)
            {
                switch (TypeItem)
                {
                    case 0:
                        // The new total is the stored PlayerPrefs value plus count, not the
                        // current property value plus count.
                        MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + count;
                        MenuControl.Instance.ShowNormalItemShop(0, count);
                        break;
                    case 1:
                        MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + count;
                        MenuControl.Instance.ShowNormalItemShop(1, count);
                        break;
                    case 2:
                        StaminaControl.Instance.changeStamina(count, true);
                        MenuControl.Instance.ShowNormalItemShop(2, count);
                        break;
                    case 3:
                        PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + count);
                        MenuControl.Instance.ShowNormalItemShop(3, count);
                        break;
                    case 4:
                        PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + count);
                        MenuControl.Instance.ShowNormalItemShop(4, count);
                        break;
                    case 5:
                        PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") + count);
                        MenuControl.Instance.ShowNormalItemShop(5, count);
                        break;
                    case 6:
                        PlayerPrefs.SetInt("autoplay", PlayerPrefs.GetInt("autoplay") + count);
                        MenuControl.Instance.ShowNormalItemShop(6, count);
                        break;
                    case 7:
                        // For gear, the first CreateGear argument is a random int from a tier
                        // range (Random.Range's int max is exclusive, giving 0–3 for cases 7–10,
                        // 4–7 for 11–14 and 8–11 for 15–18). The second argument, 0 to 3, follows
                        // the item's position inside its tier. Every case passes 101 as the third
                        // argument.
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 0, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 8:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 1, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 9:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 2, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 10:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 3, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 11:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 0, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 12:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 1, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 13:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 2, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 14:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 3, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 15:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 0, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 16:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 1, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 17:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 2, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                    case 18:
                        gb = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 3, 101);
                        AddGearControl.AddGear(gb);
                        MenuControl.Instance.showInventory(gb, count);
                        break;
                }
                // The flag is written after the switch, so the day counts as claimed even when
                // TypeItem matched no case.
                PlayerPrefs.SetInt("CollectDay" + indexTime,1);
                CollectItem.SetActive(true);
                collectedImg.sprite = collectedSpr[1];
                collectedImg.SetNativeSize();
                // Runs only after the flag is saved, so Check sees the day as claimed.
                DailyBonusButton.Instance.Check();
            }
        }
        else
        {
            MenuControl.Instance.notiEndless.Init(8);
        }
    }
    /// <summary>
    /// Ad-backed claim for the current day. Unlike CollectedItem, a day already claimed here shows
    /// notice 8. Nothing is granted and no flag is written until the ad system calls EndAds, so the
    /// slot stays claimable until that callback runs.
    /// </summary>
    public void CollectRewarded()
    {
        if (indexTime == DailyBonusControl.Instance.indextime)
        {
            if (PlayerPrefs.GetInt("CollectDay" + indexTime) == 0)
            {
                // EndAds is passed as the reward callback; the second argument is null.
                AdsControl.Instance.ShowReward(EndAds, null);             
                AudioControl.Instance.OnButton(0);
            }
            else
            {
                MenuControl.Instance.notiEndless.Init(8);
            }
        }
        else
        {
            MenuControl.Instance.notiEndless.Init(8);
        }
    }
    /// <summary>
    /// Grants twice the free reward: resources get count * 2, and gear gives two pieces of the same
    /// tier and slot shown together with counts {1, 1}, whatever count is. It checks neither the
    /// day nor the flag again and relies on CollectRewarded having done so.
    /// </summary>
    void EndAds()
    {
        // Only the gear cases fill this array; for types 0 to 6 it stays unused.
        GearBase[] gb = new GearBase[2];
        switch (TypeItem)
        {
            case 0:
                // Example: count = 500 adds 1000 to the stored gold, and the popup shows 1000.
                MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") + count*2;
                MenuControl.Instance.ShowNormalItemShop(0, count *2);
                break;
            case 1:
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + count * 2;
                MenuControl.Instance.ShowNormalItemShop(1, count * 2);
                break;
            case 2:
                StaminaControl.Instance.changeStamina(count * 2, true);
                MenuControl.Instance.ShowNormalItemShop(2, count *2);
                break;
            case 3:
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + count * 2);
                MenuControl.Instance.ShowNormalItemShop(3, count *2);
                break;
            case 4:
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + count * 2);
                MenuControl.Instance.ShowNormalItemShop(4, count * 2);
                break;
            case 5:
                PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") + count * 2);
                MenuControl.Instance.ShowNormalItemShop(5, count * 2);
                break;
            case 6:
                PlayerPrefs.SetInt("autoplay", PlayerPrefs.GetInt("autoplay") + count * 2);
                MenuControl.Instance.ShowNormalItemShop(6, count * 2);
                break;
            case 7:
                // Each piece rolls its own tier value, so the two pieces can differ inside the
                // tier range.
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 0, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 0, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 8:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 1, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 1, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 9:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 2, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 2, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 10:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 3, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(0, 4), 3, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 11:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 0, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 0, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 12:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 1, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 1, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 13:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 2, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 2, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 14:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 3, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(4, 8), 3, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 15:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 0, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 0, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 16:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 1, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 1, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 17:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 2, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 2, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
            case 18:
                gb[0] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 3, 101);
                AddGearControl.AddGear(gb[0]);
                gb[1] = CreateGearControl.Instance.CreateGear(Random.Range(8, 12), 3, 101);
                AddGearControl.AddGear(gb[1]);
                MenuControl.Instance.ShowAllInventory(gb, new float[] { 1, 1 });
                break;
        }
        // Same finishing steps as the free claim, so both claim paths leave the slot in the same
        // state.
        PlayerPrefs.SetInt("CollectDay" + indexTime, 1);
        CollectItem.SetActive(true);
        collectedImg.sprite = collectedSpr[1];
        collectedImg.SetNativeSize();
        DailyBonusButton.Instance.Check();
    }

    /// <summary>
    /// Values below 10000 are rounded to an int. Larger values are divided and printed with one
    /// decimal and a K, M, B or T suffix. Examples: 25000 gives "25.0K" and 1500000 gives "1.5M".
    /// F1 uses the current culture's decimal separator.
    /// </summary>
    string GetString(float value)
    {
        // A value such as 9999.6 passes this test and rounds to "10000" without a suffix.
        if (value < 10000)
        {          
            return Mathf.RoundToInt(value).ToString();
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
