 /*
  * On start, shows notiObj if any linked upgrade row can afford its next price, checking rows in
  * order and stopping at the first; clicking hides it.
  */
 using UnityEngine;
 using UnityEngine.UI;

 public class UpgradeButton : MonoBehaviour
 {
     public GameObject notiObj;


     public ThanksUpgradeControl[] upgradeItem;

     void Start()
     {
         for (int i = 0; i < upgradeItem.Length; i++)
         {
             if (upgradeItem[i].checkLevel())
             {
                 notiObj.SetActive(true);
                 break;
             }
         }
     }

     public void CLickME()
     {
         notiObj.SetActive(false);
     }
 }
