   /*
    * Runs the shop screen as a set of tab panels: enabling it closes every panel, updates the
    * remove-ads offer from the saved flag and the store price, then opens the first tab. OpenPanel
    * is the one route for switching tabs. It hides all panels, shows the chosen one, moves the
    * highlight transform Efff under that tab's button and logs an analytics event naming the tab.
    * Instance holds the most recently awakened store.
    */
   using UnityEngine;
   using UnityEngine.UI;

   public class StoreControl : MonoBehaviour
   {
       public GameObject[] panelList;
       public Transform[] ButtonList;
       public Transform Efff;
       public GameObject InfoInShop;

       public static StoreControl Instance;
       public GameObject ImgRed;

       public GameObject removeads;
       public Text textPriceRemoveAds;

       private void Awake()
       {
           Instance = this;
       }

       private void OnEnable()
       {
           CloseAll();
           // PlayerPrefs.GetInt returns 0 for a missing key, so the offer stays visible until the
           // flag is saved as 1.
           if (PlayerPrefs.GetInt("remove_ads") == 1)
           {
               removeads.SetActive(false);
           }
           else
           {
               string price = IapControl.Instance.getPrice("remove_ads1");
               // A null price leaves the label's existing text in place.
               if (price != null)
               {
                   textPriceRemoveAds.text = price;
               }
           }

           OpenPanel(0);
       }

       private void CloseAll()
       {
           // Only panels active in the hierarchy are switched off; the shop-info panel is hidden
           // and MenuControl.Collect runs on every call.
           for (int i = 0; i < panelList.Length; i++)
           {
               if (panelList[i].activeInHierarchy)
               {
                   panelList[i].SetActive(false);
               }
           }
           MenuControl.Instance.Collect();
           InfoInShop.SetActive(false);
       }

       public void RemoveAds()
       {
           IapControl.Instance.BuyProductID("remove_ads1");
       }

       /// <summary>
       /// index must be valid for both panelList and ButtonList, which are paired by position. An
       /// out-of-range index throws after CloseAll has already hidden everything, before any
       /// analytics event.
       /// </summary>
       public void OpenPanel(int index)
       {
           CloseAll();
           MenuControl.Instance.Collect();
           panelList[index].SetActive(true);
           // Reparenting and then zeroing localPosition centres the highlight on the selected
           // tab's button.
           Efff.parent = ButtonList[index];
           Efff.localPosition = Vector3.zero;
           AudioControl.Instance.OnButton(0);
           // Opening tab 5 clears the ImgRed marker.
           if (index == 5)
           {
               if (ImgRed.activeInHierarchy)
               {
                   ImgRed.SetActive(false);
               }
           }
           // Indexes outside 0 to 7 log no event.
           switch (index)
           {
               case 0:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Hot", 0L);
                   break;
               case 1:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Bundle", 0L);
                   break;
               case 2:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Gem", 0L);
                   break;
               case 3:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Stamina", 0L);
                   break;
               case 4:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "PowerUp", 0L);
                   break;
               case 5:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Gold", 0L);
                   break;
               case 6:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Inventory", 0L);
                   break;
               case 7:
                   GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Select Pack", "Wing", 0L);
                   break;
           }
       }
   }
