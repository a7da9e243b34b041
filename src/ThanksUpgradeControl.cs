 /*
  * Drives one upgrade row: the level saved under the key in nameThinks sets the displayed bonus,
  * the next price and the button sprite. Start loads the level and calls GetValue, which computes
  * Value and goldPrice, fills the texts and pushes the level to a Firebase user property.
  * ClickBuyGold spends gold, or gems when the displayed level is a multiple of five, then saves
  * the new level, reruns GetValue and refreshes the player. It relies on the level and goldPrice
  * fields that GetValue last set. checkLevel rereads the saved level to test whether the gold
  * price is affordable.
  */
 using UnityEngine;
 using UnityEngine.UI;

 public class ThanksUpgradeControl : MonoBehaviour
 {
     /// <summary>
     /// PlayerPrefs key for this row's level, stored as a float.
     /// </summary>
     public string nameThinks;
     /// <summary>
     /// Suffix of the Firebase property Level_Upgrade_ set in GetValue.
     /// </summary>
     public string nameGA;
     public Text currentText, targetText, goldText, levelText;
     public float Value, goldPrice, level;
     public BaseGame baseGame;
     public ParticleSystem p;
     public GameObject AnimEff;

     public Image imgButton;
     public Sprite[] spr;

     void Start()
     {
         level = PlayerPrefs.GetFloat(nameThinks);
         GetValue(level);
     }

     void GetValue(float index)
     {
         // Value is an arithmetic series: each level adds baseUp plus valueUp times its level
         // number. With baseUp 10 and valueUp 2, index 3 gives 30 + 3*4*2/2 = 42.
         Value = (index * baseGame.baseUp + (index * (index + 1) * baseGame.valueUp) / 2f);
         // Levels where index+1 is a multiple of 5 cost gems instead of gold and use the second
         // sprite.
         if ((index + 1) % 5 != 0)
         {
             // The gold price grows with the fourth power of the level. With basePriceUp 100 and
             // valuePriceUp 1, index 0 costs 1*100 + 2*1*1*1 = 102, truncated to an integer.
             goldPrice = (int)((index + 1) * baseGame.basePriceUp + (index + 2) * (index + 1) * (index + 1) * (index + 1) * baseGame.valuePriceUp);
             imgButton.sprite = spr[0];
         }
         else
         {
             // The gem price is 10 per block of five levels, capped at 100: index 4 costs 10,
             // index 14 costs 20, and index 49 or above costs 100.
             if ((int)(index / 5) + 1 >= 10)
             {
                 goldPrice = 100;
             }
             else
             {
                 goldPrice = 10 * ((int)(index / 5) + 1);
             }
             imgButton.sprite = spr[1];
         }



         currentText.text = "+ " + GetString(Mathf.Round(Value));
         // The target equals the next level's Value. With the numbers above, 42 + 10 + 2*4 = 60,
         // which is what index 4 yields.
         targetText.text = "+ " + GetString(Mathf.Round(Value+baseGame.baseUp + baseGame.valueUp *(index+1)));
         goldText.text = GetString(goldPrice);

         // The level text is one-based, so a saved level 0 shows Lv.1.
         levelText.text = "Lv." + (index + 1);


         FireBaseControl.Instance.SetUserProperties($"Level_Upgrade_{nameGA}", $"{string.Empty}{(index + 1)}");
     }

     public bool checkLevel()
     {
         // Uses the gold formula whatever the level and compares it with the saved gold balance.
         level = PlayerPrefs.GetFloat(nameThinks);
         float price = (int)((level+1) * baseGame.basePriceUp + (level + 2) * (level+1) * (level+1) * (level+1) * baseGame.valuePriceUp);
         if(price <= PlayerPrefs.GetFloat("gold"))
         {
           return true;
         }

         return false;
     }


     /// <summary>
     /// Shortens large numbers. Below 10000 the value is truncated to an integer; above that it is
     /// divided and shown with one decimal and a K, M, B or T suffix, so 15300 becomes 15.3K and
     /// 2500000 becomes 2.5M. The decimal separator follows the current culture.
     /// </summary>
     string GetString(float value)
     {
         if (value < 10000)
         {
             return ((int)value).ToString();
         }
         else if (value < 1000000)
         {
             value = value / 1000;
             return value.ToString("F1") + "K";
         }
         else if (value < 1000000000)
         {
             value = value / 1000000;
             return value.ToString("F1") + "M";
         }
         else if (value < 1000000000000)
         {
             value = value / 1000000000;
             return value.ToString("F1") + "B";
         }
         else
         {
             value = value / 1000000000000;
             return value.ToString("F1") + "T";
         }
     }

     /// <summary>
     /// The branch uses the level field, which matches goldPrice only after GetValue has run for
     /// that level.
     /// </summary>
     public void ClickBuyGold()
     {
         if ((level + 1) % 5 == 0)
         {
             // Balances are read from PlayerPrefs, while the deduction goes through MenuControl's
             // Gem and Gold properties.
             if (PlayerPrefs.GetFloat("gem") >= goldPrice)
             {
                 MenuControl.Instance.Gem = MenuControl.Instance.Gem - goldPrice;
                 AudioControl.Instance.OnButton(1);
                 // The level is raised and saved before GetValue, so the texts and the next price
                 // describe the new level.
                 level++;
                 PlayerPrefs.SetFloat(nameThinks, level);
                 GetValue(level);
                 PlayerControl.Instance.GetInforPlayer();
                 PlayerControl.Instance.ChangePush();
                 if (!AnimEff.activeInHierarchy)
                 {
                     AnimEff.SetActive(true);
                 }
                 GAControl.Instance.CheckEventScreenAction("Upgrade Screen Action", "Upgrade Gem Attack", "Success", 0L);
             }
             else
             {
                 // An unaffordable purchase calls outOff.InitGameObj with 2 on the gem path and 1
                 // on the gold path.
                 MenuControl.Instance.outOff.InitGameObj(2);
                 GAControl.Instance.CheckEventScreenAction("Upgrade Screen Action", "Upgrade Gem Attack", "Fail", 0L);
             }
         }
         else
         {
             if (PlayerPrefs.GetFloat("gold") >= goldPrice)
             {
                 MenuControl.Instance.Gold = PlayerPrefs.GetFloat("gold") - goldPrice;
                 AudioControl.Instance.OnButton(1);
                 level++;
                 PlayerPrefs.SetFloat(nameThinks, level);
                 GetValue(level);
                 PlayerControl.Instance.GetInforPlayer();
                 PlayerControl.Instance.ChangePush();
                 if (!AnimEff.activeInHierarchy)
                 {
                     AnimEff.SetActive(true);
                 }
                 GAControl.Instance.CheckEventScreenAction("Upgrade Screen Action", "Upgrade Gold Attack", "Success", 0L);
             }
             else
             {
                 MenuControl.Instance.outOff.InitGameObj(1);
                 GAControl.Instance.CheckEventScreenAction("Upgrade Screen Action", "Upgrade Gold Attack", "Fail", 0L);
             }
         }
     }

     void checkChange(int l)
     {
         l++;
         switch (l)
         {
             case 5:
                 if (nameThinks == "attacks")
                 {
                     PlayerPrefs.SetInt("indexweapon", 1);
                     PlayerControl.Instance.changeKiem(1);
                 }
                 else if(nameThinks == "shields")
                 {
                     PlayerPrefs.SetInt("indexbody", 1);
                     PlayerControl.Instance.Des();
                     MenuControl.Instance.CreatePlayer(1);
                 }
                 else if(nameThinks == "healths")
                 {
                     PlayerPrefs.SetInt("indexhelmet", 1);
                     PlayerControl.Instance.changeMu(1);
                 }
                 break;
             case 15:
                 if (nameThinks == "attacks")
                 {
                     PlayerPrefs.SetInt("indexweapon", 2);
                     PlayerControl.Instance.changeKiem(2);
                 }
                 else if (nameThinks == "shields")
                 {
                     PlayerPrefs.SetInt("indexbody", 2);
                     PlayerControl.Instance.Des();
                     MenuControl.Instance.CreatePlayer(2);
                 }
                 else if (nameThinks == "healths")
                 {
                     PlayerPrefs.SetInt("indexhelmet", 2);
                     PlayerControl.Instance.changeMu(2);
                 }
                 break;
             case 30:
                 if (nameThinks == "attacks")
                 {
                     PlayerPrefs.SetInt("indexweapon", 3);
                     PlayerControl.Instance.changeKiem(3);
                 }
                 else if (nameThinks == "shields")
                 {
                     PlayerPrefs.SetInt("indexbody", 3);
                     PlayerControl.Instance.Des();
                     MenuControl.Instance.CreatePlayer(3);
                 }
                 else if (nameThinks == "healths")
                 {
                     PlayerPrefs.SetInt("indexhelmet", 3);
                     PlayerControl.Instance.changeMu(3);
                 }
                 break;
         }
     }
 }
