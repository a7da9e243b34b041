   /*
    * Shows the PlayerPrefs float named by value in txt, shortened with a K, M, B or T suffix,
    * whenever Change is called.
    */
   using UnityEngine;
   using UnityEngine.UI;

   public class textControl : MonoBehaviour
   {
       public Text txt;
       public string value;
       public void Change()
       {
           txt.text = GetString(PlayerPrefs.GetFloat(value));
       }
       /// <summary>
       /// Values below 10000 are truncated to whole numbers; larger ones are scaled and given one
       /// decimal, so 1234567 shows as 1.2M.
       /// </summary>
       private string GetString(float value)
       {
           if(value < 10000)
           {
               return ((int)value).ToString();
           }else if(value < 1000000)
           {
               value = value / 1000;
               return value.ToString("F1") + "K";
           } else if (value < 1000000000)
           {
               value = value / 1000000;
               return value.ToString("F1") + "M";
           }else if(value < 1000000000000)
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
   }
