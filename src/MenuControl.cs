/*
 * Runs the main menu scene. It loads gold, gem and stamina from PlayerPrefs into properties whose
 * setters refresh every bound Text, spawns the player character, and on Start opens at most one
 * pending screen or popup, chosen from static flags set before the scene loaded. Most panel
 * buttons call CloseAllPanel first, which hides every panel it knows and the Black backdrop before
 * the chosen panel and backdrop are shown. Escape in Update closes the top-most open element in a
 * fixed priority order, or toggles the quit prompt. Reward popups fill the itemShop slots from
 * item indexes or GearBase objects. The VIP purchase handlers store the tier, grant gear, show the
 * popup and rebuild the character.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuControl : MonoBehaviour
{
    public Camera came;
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the menu from their own Start, which Unity
    /// runs after every Awake.
    /// </summary>
    public static MenuControl Instance;

    /// <summary>
    /// Reset to 0 on every Start of this menu.
    /// </summary>
    public static int wincount;
    /// <summary>
    /// 100 is the "nothing pending" value. Start opens the hot sale menu with this index whenever
    /// it holds anything else.
    /// </summary>
    public static int indexGeartry = 100;
    public GameObject UpgradePanel;
    public GameObject SkillPanel;
    public GameObject infoPanel;
    public GameObject storePanel;
    public GameObject settingpanel;
    public GameObject TowerPanel;
    public GameObject sllv2;
    public StoreControl sto;
    public GameObject sllv;
    public GameObject Black;
    public GameObject UIInventory;
    public Transform pos;
    public Transform bg;
    public GameObject EffXoay;
    public ParticleSystem particleXoay;
    /// <summary>
    /// 4 is the "nothing pending" value. Start opens the shop at this index and then sets it back
    /// to 4.
    /// </summary>
    public static int openShop = 4;
    /// <summary>
    /// These static flags keep their values across scene loads. Start reads them in order, clears
    /// the first one that is set and opens the matching screen.
    /// </summary>
    public static bool openUpgrade;
    public static bool slm;
    public static bool openskill;
    public static bool openinventory;
    /// <summary>
    /// Static, so it stays true for the rest of the process. This keeps the random hot sale popup
    /// in Start to at most one showing per run.
    /// </summary>
    static bool isFirst;
    public PopUpSlLevelControl popup;
    public SettingMenu settingMenu;
    public OutOffGoldControl outOff;
    public GetoShopMenu getToShop;
    public NotiModeControl notiMode;
    public GameObject quitObj;
    public notiEnless notiEndless;
    public ProfileControl profil;

    public Transform Cv1;
    public Transform Cv2;
    public Transform Cv3;

    public BaseGame[] baseGame;

    public GameObject ratenow;

    public GameObject rewaredObj;
    public DailyBonusControl Dailybonus;
    /// <summary>
    /// Sprites for the reward popup, indexed by item code 0 to 9 in the ShowNormalItemShop,
    /// ShowAllNormalItem and ShowAll switches.
    /// </summary>
    public Sprite[] spriteItem;
    /// <summary>
    /// Reward popup slots, filled from index 0 upward. The ShowAll methods need at least as many
    /// slots as items passed in.
    /// </summary>
    public itemRewardShop[] itemShop;
    public SpinControl spin;
    /// <summary>
    /// Backing values for the Gold, Gem and Stamina properties. Assign through the properties so
    /// the saved value and the Text labels stay in step.
    /// </summary>
    float gold;
    float gem;
    float stamina;
    public VipUIControl vipUI;
    public infoGroundControl infogroud;
    /// <summary>
    /// Every label here is rewritten whenever Gold is set.
    /// </summary>
    public Text[] TextGold;
    public Text[] TextGem;
    public Text[] TextStamina;
    public SelectLevelControl Slmap;
    bool isDrag;
    Vector3 LastPos;
    public GameObject moreGameGalaxy;
    public GameObject iconGalaxy;
    public RewardedGalaxy rewaredGalaxy;
    public Image twerBt;
    public GearUIControl gearUI;
    public Sprite[] sprTower;
    /// <summary>
    /// The setter writes the new value to the "gold" PlayerPrefs key and reformats it through
    /// GetString into each TextGold label.
    /// </summary>
    public float Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
            PlayerPrefs.SetFloat("gold", gold);
            for (int i = 0; i < TextGold.Length; i++)
            {
                TextGold[i].text = GetString(gold);
            }
        }
    }
    /// <summary>
    /// Works like Gold, using the "gem" key and the TextGem labels.
    /// </summary>
    public float Gem
    {
        get
        {
            return gem;
        }

        set
        {
            gem = value;
            PlayerPrefs.SetFloat("gem", gem);
            for (int i = 0; i < TextGem.Length; i++)
            {
                TextGem[i].text = GetString(gem);
            }
        }
    }
    /// <summary>
    /// Unlike Gold and Gem, the setter only refreshes the TextStamina labels. Start reads the
    /// "stamina" key, but this setter writes nothing back.
    /// </summary>
    public float Stamina
    {
        get
        {
            return stamina;
        }

        set
        {
            stamina = value;
            for (int i = 0; i < TextStamina.Length; i++)
            {
                TextStamina[i].text = GetString(stamina);
            }
        }
    }
    /// <summary>
    /// Formats a count with a K, M, B or T suffix and one decimal. For example, 12345 becomes
    /// "12.3K" and 2500000 becomes "2.5M". Values below 10000, negatives included, are truncated to
    /// a whole number, so 9999.7 shows as "9999".
    /// </summary>
    string GetString(float value)
    {
        if (value < 10000) return ((int)value).ToString();

        if (value < 1000000)
        {
            // Dividing the parameter copy changes only the local value, not the caller's field.
            value = value / 1000;
            return value.ToString("F1") + "K";
        }

        if(value < 1000000000)
        {
            value = value / 1000000;
            return value.ToString("F1") + "M";
        }

        if (value < 1000000000000)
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
    void Awake()
    {
        Instance = this;


    }
    /// <summary>
    /// Menu layout. It shows Cv1, moves pos's parent to x = -4 and the backdrop bg into view, and
    /// places the character at pos. PlayerControl.Instance must already exist, because this call
    /// does no null check.
    /// </summary>
    public void ShowCharMenu()
    {
        Cv1.gameObject.SetActive(true);
        pos.parent.localPosition = new Vector3(-4, -1.77f, 1.48f);
        PlayerControl.Instance.transform.position = pos.position;
        bg.gameObject.SetActive(true);
    }
    /// <summary>
    /// Inventory layout. It hides Cv1 and bg and shifts pos's parent to x = -2.7 so the character
    /// moves beside the inventory UI. CloseAllPanel calls ShowCharMenu to undo this.
    /// </summary>
    public void ShowCharInventory()
    {
        Cv1.gameObject.SetActive(false);
        pos.parent.localPosition = new Vector3(-2.7f, -1.77f, 1.48f);
        if (PlayerControl.Instance != null) PlayerControl.Instance.transform.position = pos.position;
        bg.gameObject.SetActive(false);
    }

    public void checkGalaxy()
    {
        // The Galaxy icon and both Galaxy objects are destroyed only when both prefs are 1. If
        // either is still 0, they stay.
        if (PlayerPrefs.GetInt("rategalaxy") == 1 && PlayerPrefs.GetInt("reateninjago") == 1)
        {
            Destroy(iconGalaxy);
            if (moreGameGalaxy!=null) Destroy(moreGameGalaxy);
            if (rewaredGalaxy != null) Destroy(rewaredGalaxy.gameObject);
        }    
    }
    public void OpenGalaxy()
    {
        Debug.LogError("IMO-OpenMoreGame");
        if (moreGameGalaxy != null) moreGameGalaxy.SetActive(false);
    }
    /// <summary>
    /// Asks the Android package manager, through the Java bridge, for a launch intent for the given
    /// package. A null intent, or an exception that is logged and swallowed, returns false.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
     {
       AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
       AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
       AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        Debug.Log(" ********LaunchOtherApp ");

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }


        if (launchIntent == null)
            return false;
        else
            return true;
    }


    // Use this for initialization
    void Start()
    {
        isDrag = false;
        // Set back to normal speed, since the menu can be entered from a scene that changed the
        // time scale.
        Time.timeScale = 1;
        wincount = 0;
        PlayerPrefs.SetInt("unlockleveleasy", 30);
        // The size is scaled by the aspect ratio so the visible width stays fixed. For example, a
        // 1080×1920 screen gives 4.4444447 × 1920 / 1080 ≈ 7.90. Multiplying by the float first
        // keeps the int division from truncating.
        came.orthographicSize = 4.4444447f * Screen.height / Screen.width;
        // Loading goes through the setters, so the labels are filled at once. The Gold and Gem
        // setters also write the same value straight back.
        Gold = PlayerPrefs.GetFloat("gold");
        Gem = PlayerPrefs.GetFloat("gem");
        Stamina = PlayerPrefs.GetFloat("stamina");
        // The character must exist before ShowCharMenu moves it to pos.
        CreatePlayer(PlayerPrefs.GetInt("indexbody"));
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.menu;
        ShowCharMenu();

        checkGalaxy();
        // The tower button sprite uses the same level-10 threshold that EndLessMode checks before
        // opening TowerPanel.
        if (PlayerPrefs.GetInt("levelnv") >= 10)
        {
            twerBt.sprite = sprTower[0];
        }
        else
        {
            twerBt.sprite = sprTower[1];
        }

        // Only the first matching branch in this chain runs, so at most one startup screen or
        // popup appears per menu load. First run shows the tutorial and overwrites the loaded gold
        // with 100.
        if (PlayerPrefs.GetInt("ftur") == 0)
        {
            Instantiate(Resources.Load("tutorial"), Cv3).GetComponent<TutorialMenu>().Init(true);
            Gold = 100;
            PlayerPrefs.SetInt("ftur", 1);
            PlayerPrefs.SetInt("tur", 2);
            isFirst = true;
        }
        else if (indexGeartry != 100)
        {
            Instantiate(Resources.Load("HotSaleMenu"), Cv3).GetComponent<HotPackMenuControl>().Init(indexGeartry, true);
        }
        else if (openUpgrade)
        {
            openUpgrade = false;
            UpgreadBt(true);
        }
        else if (openinventory)
        {
            openinventory = false;
            InventoryBt(true);
        }
        else if (openskill)
        {
            openskill = false;
            SkillBt(true);
        }
        else if (openShop != 4)
        {
            OpenShop(openShop);
            openShop = 4;
        }
        else if (slm)
        {
            slm = false;
            Campain(true);
        }
        else if (PlayerPrefs.GetInt("rate") == 0 && PlayerPrefs.GetInt("countrate") <= 0 && PlayerPrefs.GetInt("unlocklevelnormal") >= 10)
        {
            ratenow.SetActive(true);
            PlayerPrefs.SetInt("countrate", 5);
        }
        else
        {
            PlayerPrefs.SetInt("countrate", PlayerPrefs.GetInt("countrate") - 1);

            // A tur value of 1 or less is raised to 2 and the hot sale is marked as already shown
            // for this run, so no popup is shown here.
            if (PlayerPrefs.GetInt("tur") <= 1)
            {
                PlayerPrefs.SetInt("tur", 2);
                isFirst = true;
            }
            else if (!isFirst)
            {
                isFirst = true;
                Instantiate(Resources.Load("HotSaleMenu"), Cv3).GetComponent<HotPackMenuControl>().Init(UnityEngine.Random.Range(0, 4), true);
            }
        }
        AudioControl.Instance.OpenMusic(0);

        // An else-if chain, so at most one skill unlock is recorded per Start. A player already at
        // level 30 has the five properties sent over five menu loads. Each pref is set to 1 so its
        // property is reported once.
        if (PlayerPrefs.GetInt("ulskill2") == 0 && PlayerPrefs.GetInt("levelnv") >= 6)
        {
            PlayerPrefs.SetInt("ulskill2", 1);
            FireBaseControl.Instance.SetUserProperties("Level_EnchantHand_Skill", "1");
        }
        else if (PlayerPrefs.GetInt("ulPassiveskill1") == 0 && PlayerPrefs.GetInt("levelnv") >= 10)
        {
            PlayerPrefs.SetInt("ulPassiveskill1", 1);
            FireBaseControl.Instance.SetUserProperties("Level_GoldGain_Skill", "1");
        }
        else if (PlayerPrefs.GetInt("ulskill3") == 0 && PlayerPrefs.GetInt("levelnv") >= 12)
        {
            PlayerPrefs.SetInt("ulskill3", 1);
            FireBaseControl.Instance.SetUserProperties("Level_RollingSmash_Skill", "1");
        }
        else if (PlayerPrefs.GetInt("ulPassiveskill2") == 0 && PlayerPrefs.GetInt("levelnv") >= 20)
        {
            PlayerPrefs.SetInt("ulPassiveskill2", 1);
            FireBaseControl.Instance.SetUserProperties("Level_MaxHp_Skill", "1");
        }
        else if (PlayerPrefs.GetInt("ulPassiveskill3") == 0 && PlayerPrefs.GetInt("levelnv") >= 30)
        {
            PlayerPrefs.SetInt("ulPassiveskill3", 1);
            FireBaseControl.Instance.SetUserProperties("Level_Crit_Skill", "1");
        }
    }

    public void callDailyBonus()
    {
        Dailybonus.checkStart();
    }
    public void ActiveDailyBonus()
    {
        AudioControl.Instance.OnButton(0);
        Dailybonus.Active();
    }
    void Update()
    {
        if(isDrag)
        {
            // Turns the character about Y by the horizontal mouse movement since the last frame.
            // Moving right gives a negative yaw. LastPos is updated each frame so the delta never
            // builds up.
            PlayerControl.Instance.transform.eulerAngles += new Vector3(0, -Input.mousePosition.x + LastPos.x, 0);
            LastPos = Input.mousePosition;
        }    
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does nothing while a tutorial is on screen.
            if (TutorialMenu.Instance != null) return;
            // Checked from the top-most overlay down. Only the first open element is closed per
            // key press, so nested popups close one press at a time.
            if (rewaredObj.activeInHierarchy)
            {
                Collect();
            }
            else if (outOff.gameObject.activeInHierarchy)
            {
                outOff.NotNow();
            }
            else if (notiMode.gameObject.activeInHierarchy)
            {
                notiMode.Deactive();
            }
            else if(Slmap.popUp.activeInHierarchy)
            {
                Slmap.ClosePopUp();
            }
            else if(Slmap.gameObject.activeInHierarchy)
            {
                Slmap.deActive();
            }
            else if(sllv2.activeInHierarchy)
            {
                sllv2.SetActive(false);
            }   
            else if (TowerPanel.activeInHierarchy)
            {
                TowerPanel.SetActive(false);
            }
            else if (UIInventory.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (storePanel.gameObject.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (UpgradePanel.gameObject.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (SkillPanel.gameObject.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (infoPanel.gameObject.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (settingpanel.gameObject.activeInHierarchy)
            {
                CloseAllPanel();
            }
            else if (spin.gameObject.activeInHierarchy && spin)
            {
                spin.close();
            }
            else if (vipUI.gameObject.activeInHierarchy)
            {
                vipUI.gameObject.SetActive(false);
            }
            else if (Dailybonus.gameObject.activeInHierarchy)
            {
                Dailybonus.gameObject.SetActive(false);
            }
            else if (getToShop.gameObject.activeInHierarchy)
            {
                getToShop.Close();
            }
            else
            {
                // activeCount is only a found flag, and each loop stops at the first active child.
                int activeCount = 0;

                for (int i = 0; i < Cv2.childCount; i++)
                {
                    if (Cv2.GetChild(i).gameObject.activeInHierarchy)
                    {
                        activeCount++;
                        break;
                    }
                }

                for (int i = 0; i < Cv3.childCount; i++)
                {
                    if (Cv3.GetChild(i).gameObject.activeInHierarchy)
                    {
                        activeCount++;
                        break;
                    }
                }

                // The quit prompt toggles only when nothing listed above is open and no child of
                // Cv2 or Cv3 is active.
                if (activeCount == 0)
                    quitObj.SetActive(!quitObj.activeInHierarchy);
            }
        }
    }
    /// <summary>
    /// Seeds LastPos at the drag start so the first Update of the drag doesn't turn the character
    /// by the whole distance from an old pointer position.
    /// </summary>
    public void OnDragM()
    {
        isDrag = true;
        LastPos = Input.mousePosition;
    }
    public void OutDragM()
    {
        isDrag = false;
    }
    public void notNowQuit()
    {
        quitObj.SetActive(false);
    }
    public void okeQuit()
    {
        Application.Quit();
    }
    public void CreatePlayer(int index)
    {
        // The pooled object is looked up by name, so indexbody 2 asks for "Player2".
        var pl = PoolPlayer.Instance.CreatePlayer("Player" + index);
        // Wing defaults to 100 when no indexwing pref exists. The character is placed at pos plus
        // (0, 0, -2), then moved onto pos itself below.
        pl.GetComponent<PlayerControl>().Init(PlayerPrefs.GetInt("indexweapon"), PlayerPrefs.GetInt("indexhelmet"), PlayerPrefs.GetInt("indexwing", 100), pos.position + new Vector3(0, 0, -2), true);
        // The equipped weapon's image index and GearBase are copied onto the character only when
        // the stored weapon index isn't 100.
        if (PlayerPrefs.GetInt("indexweapon") != 100)
        {
            GearBase gear = CreateGearControl.Instance.GetWeaponChar();
            pl.GetComponent<PlayerControl>().indexKiem = gear.indexImage;
            pl.GetComponent<PlayerControl>().wp = gear;
        }
        // Detached from the pool hierarchy before being placed at pos in world space.
        pl.parent = null;
        pl.position = pos.position;
        PlayerControl.Instance.createshadow();
    }
    /// <summary>
    /// Does nothing if the panel is already open, so the button can't re-log or re-close. Passing
    /// isMenu = true, as Start does, skips the analytics event.
    /// </summary>
    public void UpgreadBt(bool isMenu)
    {
        if (!UpgradePanel.gameObject.activeInHierarchy)
        {
            CloseAllPanel();
            UpgradePanel.SetActive(true);
            Black.SetActive(true);
            AudioControl.Instance.OnButton(0);
            if (!isMenu) GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Upgrade Button", string.Empty, 0);
        }
    }
    /// <summary>
    /// Same guard as UpgreadBt, but the analytics event is logged whatever isMenu is.
    /// </summary>
    public void SkillBt(bool isMenu)
    {
        if (!SkillPanel.gameObject.activeInHierarchy)
        {
            CloseAllPanel();
            SkillPanel.SetActive(true);
            Black.SetActive(true);
            AudioControl.Instance.OnButton(0);
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Skill Button", string.Empty, 0);
        }
    }

    public void storeBt()
    {
        if (!storePanel.gameObject.activeInHierarchy)
        {
            CloseAllPanel();
            storePanel.SetActive(true);
            Black.SetActive(true);
            AudioControl.Instance.OnButton(0);
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Store Button", string.Empty, 0);
        }

    }
    public void infoBt()
    {
        if (!infoPanel.gameObject.activeInHierarchy)
        {
            CloseAllPanel();
            infoPanel.SetActive(true);
            Black.SetActive(true);
            AudioControl.Instance.OnButton(0);
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Profile Button", string.Empty, 0);
        }

    }
    public void settingBt()
    {
        if (!settingpanel.gameObject.activeInHierarchy)
        {
            CloseAllPanel();
            settingpanel.SetActive(true);
            Black.SetActive(true);
            AudioControl.Instance.OnButton(0);
            GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Setting Button", string.Empty, 0);
        }
    }
    /// <summary>
    /// Switches the character to the inventory layout and starts gearUI with 0. The inventory
    /// tutorial appears only when ftur is exactly 3, which then moves to 4 so it shows once.
    /// </summary>
    public void InventoryBt(bool isMenu)
    {
        ShowCharInventory();

        gearUI.Init(0);
        if(PlayerPrefs.GetInt("ftur")==3)
        {
            Instantiate(Resources.Load("tutorial"), Cv3).GetComponent<TutorialMenu>().Init(false);
            PlayerPrefs.SetInt("ftur", 4);
        }    
    }  
    /// <summary>
    /// Same layout as InventoryBt but starts gearUI with 1, with no tutorial step. isMenu is not
    /// read.
    /// </summary>
    public void CustomerBt(bool isMenu)
    {
        ShowCharInventory();
        gearUI.Init(1);
    }
    /// <summary>
    /// Hides the Black backdrop and every known panel. An analytics cancel event is logged only for
    /// the skill, upgrade, profile and store panels, and only if they were actually open.
    /// </summary>
    public void CloseAllPanel()
    {

        Black.SetActive(false);
        if (SkillPanel.gameObject.activeInHierarchy)
        {
            SkillPanel.SetActive(false);
            GAControl.Instance.CheckEventScreenAction("Skill Screen Action", "Cancel Skill", string.Empty, 0);
        }
        if (spin.gameObject.activeInHierarchy) spin.close();
        if (rewaredObj.activeInHierarchy) rewaredObj.SetActive(false);
        if (Dailybonus.gameObject.activeInHierarchy) Dailybonus.gameObject.SetActive(false);
        if (UIInventory.activeInHierarchy)
        {
            // Restores the menu layout that ShowCharInventory changed, before the inventory itself
            // is hidden.
            ShowCharMenu();
            UIInventory.SetActive(false);
        }
        if (UpgradePanel.gameObject.activeInHierarchy)
        {
            UpgradePanel.SetActive(false);
            GAControl.Instance.CheckEventScreenAction("Upgrade Screen Action", "Cancel Upgrade", string.Empty, 0);
        }

        if (infoPanel.gameObject.activeInHierarchy)
        {
            infoPanel.SetActive(false);
            GAControl.Instance.CheckEventScreenAction("Profile Screen Action", "Cancel Profile", string.Empty, 0);
        }
        if (storePanel.gameObject.activeInHierarchy)
        {
            storePanel.SetActive(false);
            GAControl.Instance.CheckEventScreenAction("Store Screen Action", "Cancel Store", string.Empty, 0);
        }
        if (settingpanel.gameObject.activeInHierarchy)
        {
            settingpanel.SetActive(false);
        }
        if (sllv.gameObject.activeInHierarchy)
        {
            sllv.SetActive(false);
        }
        if (TowerPanel.activeInHierarchy)
        {
            TowerPanel.SetActive(false);
        }
        if (sllv2.activeInHierarchy)
        {
            sllv2.SetActive(false);
        }
    }
    public void OnspinBt()
    {
        spin.Init();
        AudioControl.Instance.OnButton(0);
    }
    /// <summary>
    /// Sets the game type to campaign before showing the level select panel sllv. Passing isMenu =
    /// true, as Start does, skips the analytics event.
    /// </summary>
    public void Campain(bool isMenu)
    {
        CloseAllPanel();
        GameStatesControl.Instance.gameType = GameStatesControl.GameType.campaign;
        sllv.SetActive(true);
        AudioControl.Instance.OnButton(0);
        if (!isMenu) GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Campaign Button", string.Empty, 0);
    }
    public void EndLessMode()
    {
        AudioControl.Instance.OnButton(0);
        // Tower mode opens from level 10. Below that, notiEndless is shown with 12. The analytics
        // event is logged in both cases.
        if (PlayerPrefs.GetInt("levelnv")>= 10)
        {
            TowerPanel.SetActive(true);
        }    
        else
        {
            notiEndless.Init(12);
        }    
        GAControl.Instance.CheckEventScreenAction("Home Screen Action", "Tower Button", string.Empty, 0);
    }
   
    /// <summary>
    /// Existing panels are closed only in campaign game type, and close = true skips that step. The
    /// store is shown if hidden, and sto.OpenPanel always receives the index, even when the store
    /// is already open.
    /// </summary>
    public void OpenShop(int index, bool close = false)
    {
        if (GameStatesControl.Instance.gameType == GameStatesControl.GameType.campaign && !close)
        {
            CloseAllPanel();
        }
        if(!storePanel.gameObject.activeInHierarchy)
        {
            storePanel.gameObject.SetActive(true);
            Black.SetActive(true);
        }    

        AudioControl.Instance.OnButton(0);
        sto.OpenPanel(index);
    }
    /// <summary>
    /// By C# overload rules, a call with one argument picks this overload over the one with an
    /// optional parameter. Apart from having no close flag, it works the same way.
    /// </summary>
    public void OpenShop(int index)
    {
        if (GameStatesControl.Instance.gameType == GameStatesControl.GameType.campaign)
        {
            CloseAllPanel();
        }
        if (!storePanel.gameObject.activeInHierarchy)
        {
            storePanel.gameObject.SetActive(true);
            Black.SetActive(true);
        }

        AudioControl.Instance.OnButton(0);
        sto.OpenPanel(index);
    }
    public void TopButton(string category)
    {
        // The category becomes part of the event action, for example "Shop" logs "Shop Button".
        GAControl.Instance.CheckEventScreenAction("Home Screen Action", category+" Button", string.Empty, 0);
    }

    /// <summary>
    /// Opens a hot sale menu at a random index from 0 to 3, passing false as its second argument,
    /// where Start passes true.
    /// </summary>
    public void ShowInven()
    {
        Instantiate(Resources.Load("HotSaleMenu"), Cv3).GetComponent<HotPackMenuControl>().Init(UnityEngine.Random.Range(0, 4), false);
    }

    public void Rate()
    {
        ratenow.SetActive(true);
    }

    /// <summary>
    /// Fills only slot 0 and hides every other slot. Codes 3, 4 and 5 share the "Boost Item" label
    /// and differ only in sprite. A code outside 0 to 9 matches no case and leaves slot 0 as it
    /// was.
    /// </summary>
    public void ShowNormalItemShop(int indexitem, float count)
    {
        rewaredObj.SetActive(true);

        switch (indexitem)
        {
            case 0:
                itemShop[0].Init(spriteItem[0], "Coins", count);
                break;
            case 1:
                itemShop[0].Init(spriteItem[1], "Gems", count);
                break;
            case 2:
                itemShop[0].Init(spriteItem[2], "Stamina", count);
                break;
            case 3:
                itemShop[0].Init(spriteItem[3], "Boost Item", count);
                break;
            case 4:
                itemShop[0].Init(spriteItem[4], "Boost Item", count);
                break;
            case 5:
                itemShop[0].Init(spriteItem[5], "Boost Item", count);
                break;
            case 6:
                itemShop[0].Init(spriteItem[6], "Auto Item", count);
                break;
            case 7:
                itemShop[0].Init(spriteItem[7], "Vip Blue", count);
                break;
            case 8:
                itemShop[0].Init(spriteItem[8], "Vip Yellow", count);
                break;
            case 9:
                itemShop[0].Init(spriteItem[9], "Vip Red", count);
                break;
        }

        for (int i = 1; i < itemShop.Length; i++)
        {
            if (itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the image and name lists by TypeGear: 0 weapon, 1 helmet, 2 body, 3 ring, 4 wing. Each
    /// list is indexed by the gear's indexImage. As in ShowNormalItemShop, only slot 0 is used.
    /// </summary>
    public void showInventory(GearBase g, float count)
    {
        rewaredObj.SetActive(true);

        switch (g.TypeGear)
        {
            case 0:
                itemShop[0].Init(CreateGearControl.Instance.ListImgWeapon[g.indexImage], CreateGearControl.Instance.ListNameWeapon[g.indexImage], count);
                break;
            case 1:
                itemShop[0].Init(CreateGearControl.Instance.ListImgHelmet[g.indexImage], CreateGearControl.Instance.ListNameHelmet[g.indexImage], count);
                break;
            case 2:
                itemShop[0].Init(CreateGearControl.Instance.ListImgBody[g.indexImage], CreateGearControl.Instance.ListNameBody[g.indexImage], count);
                break;
            case 3:
                itemShop[0].Init(CreateGearControl.Instance.ListImgRing[g.indexImage], CreateGearControl.Instance.ListNameRing[g.indexImage], count);
                break;
            case 4:
                itemShop[0].Init(CreateGearControl.Instance.ListImgWing[g.indexImage], CreateGearControl.Instance.ListNameWing[g.indexImage], count);
                break;
        }
        for (int i = 1; i < itemShop.Length; i++)
        {
            if (itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts item i into slot i, showing any slot an earlier popup hid, then hides the slots past
    /// the last item. indexIte and countItem must be the same length and no longer than itemShop.
    /// </summary>
    public void ShowAllNormalItem(int[] indexIte , float[] countItem)
    {
        rewaredObj.SetActive(true);

        for (int i = 0;i < indexIte.Length;i++)
        {
            if (!itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(true);
            switch (indexIte[i])
            {
                case 0:
                    itemShop[i].Init(spriteItem[0], "Coins", countItem[i]);
                    break;
                case 1:
                    itemShop[i].Init(spriteItem[1], "Gems", countItem[i]);
                    break;
                case 2:
                    itemShop[i].Init(spriteItem[2], "Stamina", countItem[i]);
                    break;
                case 3:
                    itemShop[i].Init(spriteItem[3], "Boost Item", countItem[i]);
                    break;
                case 4:
                    itemShop[i].Init(spriteItem[4], "Boost Item", countItem[i]);
                    break;
                case 5:
                    itemShop[i].Init(spriteItem[5], "Boost Item", countItem[i]);
                    break;
                case 6:
                    itemShop[i].Init(spriteItem[6], "Auto Item", countItem[i]);
                    break;
                case 7:
                    itemShop[i].Init(spriteItem[7], "Vip Blue", countItem[i]);
                    break;
                case 8:
                    itemShop[i].Init(spriteItem[8], "Vip Yellow", countItem[i]);
                    break;
                case 9:
                    itemShop[i].Init(spriteItem[9], "Vip Red", countItem[i]);
                    break;
            }
        }
        for (int i = indexIte.Length; i < itemShop.Length; i++)
        {
            if (itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Like ShowAllNormalItem, this reactivates the slots that an earlier shorter popup hid.
    /// </summary>
    public void ShowAllInventory(GearBase[] g , float[] count)
    {
        rewaredObj.SetActive(true);
        for (int i = 0; i < g.Length; i++)
        {
            if (!itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(true);
            switch (g[i].TypeGear)
            {
                case 0:
                    itemShop[i].Init(CreateGearControl.Instance.ListImgWeapon[g[i].indexImage], CreateGearControl.Instance.ListNameWeapon[g[i].indexImage], count[i]);
                    break;
                case 1:
                    itemShop[i].Init(CreateGearControl.Instance.ListImgHelmet[g[i].indexImage], CreateGearControl.Instance.ListNameHelmet[g[i].indexImage], count[i]);
                    break;
                case 2:
                    itemShop[i].Init(CreateGearControl.Instance.ListImgBody[g[i].indexImage], CreateGearControl.Instance.ListNameBody[g[i].indexImage], count[i]);
                    break;
                case 3:
                    itemShop[i].Init(CreateGearControl.Instance.ListImgRing[g[i].indexImage], CreateGearControl.Instance.ListNameRing[g[i].indexImage], count[i]);
                    break;
                case 4:
                    itemShop[i].Init(CreateGearControl.Instance.ListImgWing[g[i].indexImage], CreateGearControl.Instance.ListNameWing[g[i].indexImage], count[i]);
                    break;
            }
        }
        for (int i = g.Length; i < itemShop.Length; i++)
        {
            if (itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Normal items take the first slots and gear follows them. count covers both in one sequence,
    /// so gear i reads count[i + indexIte.Length]. For example, one item and one gear fill slot 0
    /// with count[0] and slot 1 with count[1], and slots 2 and up are hidden.
    /// </summary>
    public void ShowAll(int[] indexIte, GearBase[] g, float[] count)
    {
        rewaredObj.SetActive(true);

        for (int i = 0; i < indexIte.Length; i++)
        {
            if (!itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(true);
            switch (indexIte[i])
            {
                case 0:
                    itemShop[i].Init(spriteItem[0], "Coins", count[i]);
                    break;
                case 1:
                    itemShop[i].Init(spriteItem[1], "Gems", count[i]);
                    break;
                case 2:
                    itemShop[i].Init(spriteItem[2], "Stamina", count[i]);
                    break;
                case 3:
                    itemShop[i].Init(spriteItem[3], "Boost Item", count[i]);
                    break;
                case 4:
                    itemShop[i].Init(spriteItem[4], "Boost Item", count[i]);
                    break;
                case 5:
                    itemShop[i].Init(spriteItem[5], "Boost Item", count[i]);
                    break;
                case 6:
                    itemShop[i].Init(spriteItem[6], "Auto Item", count[i]);
                    break;
                case 7:
                    itemShop[i].Init(spriteItem[7], "Vip Blue", count[i]);
                    break;
                case 8:
                    itemShop[i].Init(spriteItem[8], "Vip Yellow", count[i]);
                    break;
                case 9:
                    itemShop[i].Init(spriteItem[9], "Vip Red", count[i]);
                    break;
            }
        }

        for (int i = 0; i < g.Length; i++)
        {
            if (!itemShop[i + indexIte.Length].gameObject.activeInHierarchy) itemShop[i + indexIte.Length].gameObject.SetActive(true);
            switch (g[i].TypeGear)
            {
                case 0:
                    itemShop[i + indexIte.Length].Init(CreateGearControl.Instance.ListImgWeapon[g[i].indexImage], CreateGearControl.Instance.ListNameWeapon[g[i].indexImage], count[i + indexIte.Length]);
                    break;
                case 1:
                    itemShop[i + indexIte.Length].Init(CreateGearControl.Instance.ListImgHelmet[g[i].indexImage], CreateGearControl.Instance.ListNameHelmet[g[i].indexImage], count[i + indexIte.Length]);
                    break;
                case 2:
                    itemShop[i + indexIte.Length].Init(CreateGearControl.Instance.ListImgBody[g[i].indexImage], CreateGearControl.Instance.ListNameBody[g[i].indexImage], count[i + indexIte.Length]);
                    break;
                case 3:
                    itemShop[i + indexIte.Length].Init(CreateGearControl.Instance.ListImgRing[g[i].indexImage], CreateGearControl.Instance.ListNameRing[g[i].indexImage], count[i + indexIte.Length]);
                    break;
                case 4:
                    itemShop[i + indexIte.Length].Init(CreateGearControl.Instance.ListImgWing[g[i].indexImage], CreateGearControl.Instance.ListNameWing[g[i].indexImage], count[i + indexIte.Length]);
                    break;
            }
        }

        for (int i = g.Length + indexIte.Length; i < itemShop.Length; i++)
        {
            if (itemShop[i].gameObject.activeInHierarchy) itemShop[i].gameObject.SetActive(false);
        }
    }

    public void Collect()
    {
        rewaredObj.SetActive(false);
    }

    /// <summary>
    /// VIP tier 1 purchase. It stores the tier and an expiry 30 days from now as DateTime.ToString
    /// text in the current culture's format. It grants one gear whose first argument is 0 to 3
    /// (Random.Range's upper bound is exclusive) and shows the VIP sprite with that gear.
    /// </summary>
    public void EndIapVip1()
    {
        PlayerPrefs.SetInt("currentvip", 1);
        PlayerPrefs.SetString("timeendvip", (DateTime.Now + new TimeSpan(30, 0, 0, 0)).ToString());
        vipUI.Init();
        GearBase[] g = new GearBase[1];
        int ra2 = UnityEngine.Random.Range(0, 4);
        g[0] = CreateGearControl.Instance.CreateGear(ra2, UnityEngine.Random.Range(0, 4), 101);
        AddGearControl.AddGear(g[0]);
        ShowAll(new int[1] { 7 }, g, new float[2] { 1, 1 });
        infogroud.change();
        // The current character is removed and rebuilt after vipCur is reloaded from
        // "Database/vip/vip1", so the new one is built with the new tier already loaded.
        PlayerControl.Instance.Des();
        GameStatesControl.Instance.vipCur = Resources.Load("Database/vip/vip" + PlayerPrefs.GetInt("currentvip")) as VipInfo;
        CreatePlayer(PlayerPrefs.GetInt("indexbody"));
    }
    /// <summary>
    /// Same as EndIapVip1 for tier 2. The gear's first argument is 4 to 7 and the popup shows item
    /// code 8.
    /// </summary>
    public void EndIapVip2()
    {
        PlayerPrefs.SetInt("currentvip", 2);
        PlayerPrefs.SetString("timeendvip", (DateTime.Now + new TimeSpan(30, 0, 0, 0)).ToString());
        vipUI.Init();
        GearBase[] g = new GearBase[1];
        int ra2 = UnityEngine.Random.Range(4, 8);
        g[0] = CreateGearControl.Instance.CreateGear(ra2, UnityEngine.Random.Range(0, 4), 101);
        AddGearControl.AddGear(g[0]);
        ShowAll(new int[1] { 8 }, g, new float[2] { 1, 1 });
        infogroud.change();
        PlayerControl.Instance.Des();
        GameStatesControl.Instance.vipCur = Resources.Load("Database/vip/vip" + PlayerPrefs.GetInt("currentvip")) as VipInfo;
        CreatePlayer(PlayerPrefs.GetInt("indexbody"));
    }
    /// <summary>
    /// Same as EndIapVip1 for tier 3. The gear's first argument is 8 to 11 and the popup shows item
    /// code 9.
    /// </summary>
    public void EndIapVip3()
    {
        PlayerPrefs.SetInt("currentvip", 3);
        PlayerPrefs.SetString("timeendvip", (DateTime.Now + new TimeSpan(30, 0, 0, 0)).ToString());
        vipUI.Init();
        GearBase[] g = new GearBase[1];
        int ra2 = UnityEngine.Random.Range(8, 12);
        g[0] = CreateGearControl.Instance.CreateGear(ra2, UnityEngine.Random.Range(0, 4), 101);
        AddGearControl.AddGear(g[0]);
        ShowAll(new int[1] { 9 }, g, new float[2] { 1, 1 });
        infogroud.change();
        PlayerControl.Instance.Des();
        GameStatesControl.Instance.vipCur = Resources.Load("Database/vip/vip" + PlayerPrefs.GetInt("currentvip")) as VipInfo;
        CreatePlayer(PlayerPrefs.GetInt("indexbody"));
    }

    public void EndSaleGem1()
    {
        // Adds to the saved value rather than the field. The setter then saves the sum and
        // refreshes the labels before the reward popup shows 50 gems.
        Gem = PlayerPrefs.GetFloat("gem") + 50;
        ShowNormalItemShop(1, 50);
    }

    /// <summary>
    /// Sets the game type to trymode and stores "GamePlayTry" as the next scene name.
    /// </summary>
    public void Tryopen()
    {
        LoadingControl.Instance.CallNext();
        PlayerPrefs.SetString("nextscenes", "GamePlayTry");
        GameStatesControl.Instance.gameType = GameStatesControl.GameType.trymode;
        AudioControl.Instance.OnButton(0);
    }

    /// <summary>
    /// Returns 0 for the first app if its pref is 0 and it is installed. Otherwise it returns 1 for
    /// the second app under the same test, and 1000 when neither matches. Each check asks the
    /// Android package manager again.
    /// </summary>
    public int CheckApp()
    {
        if (PlayerPrefs.GetInt("rategalaxy") == 0 && Instance.IsAppInstalled("com.phoenix.galaxy.shooter.sky.strike.force.attack.reloaded")) return 0;
        if (PlayerPrefs.GetInt("reateninjago") == 0 && Instance.IsAppInstalled("le.ninja.go.legend.story.school.kingdom")) return 1;
        return 1000;
    }
    /// <summary>
    /// Mirrors CheckApp but matches an app whose pref is 0 and which is not installed. 1000 still
    /// means neither matched.
    /// </summary>
    public int CheckFailApp()
    {
        if (PlayerPrefs.GetInt("rategalaxy") == 0 && (!Instance.IsAppInstalled("com.phoenix.galaxy.shooter.sky.strike.force.attack.reloaded"))) return 0;
        if (PlayerPrefs.GetInt("reateninjago") == 0 && (!Instance.IsAppInstalled("le.ninja.go.legend.story.school.kingdom"))) return 1;
        return 1000;
    }

    /// <summary>
    /// Adds gear built from a random first argument of 0 to 2 and the fixed values 4 and 101.
    /// </summary>
    public void CreateRndWing()
    {
        AddGearControl.AddGear(CreateGearControl.Instance.CreateGear(UnityEngine.Random.Range(0, 3), 4, 101));
    }
    /// <summary>
    /// Hides the more-games object each time this component is enabled, so it starts hidden on
    /// every menu load.
    /// </summary>
    private void OnEnable()
    {
        moreGameGalaxy.SetActive(false);
    }
    
}
