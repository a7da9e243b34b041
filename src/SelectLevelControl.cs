/*
 * Drives the level-select screen, which shows one world of ten level tiles at a time for one
 * difficulty mode. On enable it parses the saved "selectmap" preference into a mode and a world
 * index from 0 to 2, then builds the screen with ChangeAll. The arrow buttons call Next and
 * Previous, which go through ChangeWorld. The mode tabs call OpenMode, which goes through
 * ChangeMode after any unlock check. These three builders share modemap and indexSlmap; each
 * re-initialises the tiles, moves the selection effect to the tile matching "selectmap", refreshes
 * the background and the world's star total, and highlights the active mode tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelControl : MonoBehaviour
{

    /// <summary>
    /// Static reference assigned in Awake; a later Awake on another instance replaces it.
    /// </summary>
    public static SelectLevelControl Instance;
    public Sprite[] icSpr;
    public string[] nameString;
    public GameObject ListMode;
    public GameObject next, previous;
    public bgUiSlmapControl bgimg;
    /// <summary>
    /// Current difficulty string ("easy", "normal", "hard" or "god"), parsed in OnEnable or set by
    /// ChangeMode and ChangeAll.
    /// </summary>
    private string modemap;
    /// <summary>
    /// Current world index, kept in 0 to 2 by OnEnable, Next and Previous; each world covers ten
    /// consecutive levels.
    /// </summary>
    private int indexSlmap;
    public StartUiControl startStarUi;
    public GameObject popUp;
    /// <summary>
    /// Mode tab images, indexed easy 0, normal 1, hard 2, god 3 by the highlight loops in the
    /// builders.
    /// </summary>
    public Image[] ListModeObj;

    /// <summary>
    /// Level tiles; tile i of world w stands for level w*10+i+1.
    /// </summary>
    public levelControl[] lvControl;
    void Awake()
    {
        Instance = this;


    }
    private void OnEnable()
    {

        // The key holds "map" + mode + level number, the same format the builders compare against,
        // so removing the prefix length leaves the number: "mapnormal14" loses 9 characters and
        // leaves 14, "mapeasy3" loses 7 and leaves 3.
        string selectedMap = PlayerPrefs.GetString("selectmap");
        if (selectedMap.Contains("easy"))
        {
            indexSlmap = System.Convert.ToInt32(selectedMap.Remove(0, 7));
            modemap = "easy";

        }
        else if (selectedMap.Contains("normal"))
        {
            indexSlmap = System.Convert.ToInt32(selectedMap.Remove(0, 9));
            modemap = "normal";

        }
        else if (selectedMap.Contains("hard"))
        {
            indexSlmap = System.Convert.ToInt32(selectedMap.Remove(0, 7));
            modemap = "hard";

        }
        else if (selectedMap.Contains("god"))
        {
            indexSlmap = System.Convert.ToInt32(selectedMap.Remove(0, 6));
            modemap = "god";

        }
        // Integer division turns a 1-based level into a world of ten: levels 1 to 10 give 0, 11 to
        // 20 give 1, 21 to 30 give 2; higher results are clamped to 2 below, and 0 or less to 0.
        indexSlmap = (indexSlmap - 1) / 10;
        // The arrows reflect the clamped world: the previous arrow hides on the first world and
        // the next arrow on the last.
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);
            next.SetActive(true);
        }
        else if (indexSlmap >= 2)
        {
            indexSlmap = 2;
            next.SetActive(false);
            previous.SetActive(true);
        }
        else
        {
            previous.SetActive(true);
            next.SetActive(true);
        }
        ChangeAll(modemap, indexSlmap);
    }
    /// <summary>
    /// Steps one world forward and clamps at 2; reaching world 2 hides the next arrow, while world
    /// 1 shows both. The mode is kept and ChangeWorld rebuilds the tiles.
    /// </summary>
    public void Next()
    {
        indexSlmap++;
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);
        }
        else if (indexSlmap >= 2)
        {
            indexSlmap = 2;
            next.SetActive(false);
        }
        else
        {
            previous.SetActive(true);
            next.SetActive(true);
        }

        AudioControl.Instance.OnButton(0);

        ChangeWorld(indexSlmap);

        GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "Scroll World", string.Empty);
    }
    /// <summary>
    /// Mirror of Next: steps back, clamps at 0 and hides the previous arrow there.
    /// </summary>
    public void Previous()
    {
        indexSlmap--;
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);
        }
        else if (indexSlmap >= 2)
        {
            indexSlmap = 2;
            next.SetActive(false);
        }
        else
        {
            previous.SetActive(true);
            next.SetActive(true);
        }
        AudioControl.Instance.OnButton(0);

        ChangeWorld(indexSlmap);

        GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "Scroll World", string.Empty);
    }
    /// <summary>
    /// Rebuilds the tiles for the given world, then calls bgimg.Change again with isPlayAnim after
    /// ChangeWorld's own call without it. It does not clamp the index or update the arrow buttons.
    /// </summary>
    public void openWorld(int index, bool isPlayAnim = false)
    {

        ChangeWorld(index);

        bgimg.Change(index, isPlayAnim);
        AudioControl.Instance.OnButton(0);
    }
    /// <summary>
    /// Easy and normal always switch. Hard and god switch only when their unlock preference is at
    /// least 1, otherwise notiMode shows notice 0 or 1. Hell always shows notice 2 and any other
    /// string notice 3. Only a successful switch plays the button sound.
    /// </summary>
    public void OpenMode(string _modemap)
    {

        switch (_modemap)
        {
            case "easy":
                ChangeMode(_modemap);
                AudioControl.Instance.OnButton(0);

                GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Beginer Mode");
                break;
            case "normal":

                ChangeMode(_modemap);
                AudioControl.Instance.OnButton(0);

                GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Normal Mode");
                break;
            case "hard":

                if (PlayerPrefs.GetInt("unlocklevelhard") >= 1)
                {

                    ChangeMode(_modemap);
                    AudioControl.Instance.OnButton(0);

                    GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Extreme Mode - success");
                }
                else
                {

                    MenuControl.Instance.notiMode.Init(0);

                    GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Extreme Mode - fail");
                }
                break;
            case "god":
                if (PlayerPrefs.GetInt("unlocklevelgod") >= 1)
                {

                    ChangeMode(_modemap);
                    AudioControl.Instance.OnButton(0);

                    GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Nightmare Mode - success");
                }
                else
                {

                    MenuControl.Instance.notiMode.Init(1);

                    GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Nightmare Mode - fail");
                }
                break;
            case "hell":

                MenuControl.Instance.notiMode.Init(2);

                GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "OpenMode Button", "Hellgate Mode - fail");
                break;
            default:

                MenuControl.Instance.notiMode.Init(3);

                break;
        }
    }
    /// <summary>
    /// Sums the stored stars of the world's ten levels: for mode "hard" and world 2 it reads
    /// countStarhard21 through countStarhard30, with missing keys read as 0 by PlayerPrefs.GetInt.
    /// </summary>
    void ChangeUiStart(string mode, int index)
    {
        int count = 0;
        for (int i = 0; i < 10; i++)
        {
            count = count + PlayerPrefs.GetInt("countStar" + mode + (index * 10 + 1 + i));
        }
        startStarUi.Change(mode, index, count);
    }

    /// <summary>
    /// Both branches below start the level the same way: with at least 10 stamina they spend 10 and
    /// call LoadingControl.CallNext, otherwise they open outOff with 3. isStamima only decides
    /// whether the analytics event is sent.
    /// </summary>
    public void Play(bool isStamima)
    {
        // When the selected map differs from the one recorded under "lose3times", "countlose" is
        // reset to 0 and the new map recorded, tying that counter to one map.
        if (PlayerPrefs.GetString("lose3times") != PlayerPrefs.GetString("selectmap"))
        {
            PlayerPrefs.SetInt("countlose", 0);
            PlayerPrefs.SetString("lose3times", PlayerPrefs.GetString("selectmap"));

            if (StaminaControl.Instance.CheckStamina(10))
            {
                StaminaControl.Instance.changeStamina(-10);
                LoadingControl.Instance.CallNext();

                AudioControl.Instance.OnButton(0);

                if (isStamima)
                {
                    GAControl.Instance.CheckEventScreenAction("Select Level PopUp Action", "Play Game - None");
                }
            }
            else
            {

                MenuControl.Instance.outOff.InitGameObj(3);
            }
        }
        else
        {

            if (StaminaControl.Instance.CheckStamina(10))
            {
                StaminaControl.Instance.changeStamina(-10);
                LoadingControl.Instance.CallNext();

                AudioControl.Instance.OnButton(0);
                if (isStamima)
                {
                    GAControl.Instance.CheckEventScreenAction("Select Level PopUp Action", "Play Game - None");
                }
            }
            else
            {

                MenuControl.Instance.outOff.InitGameObj(3);
            }


        }


    }



    /// <summary>
    /// Switches difficulty while keeping the current world. Tiles are re-initialised with the mode
    /// only; then the background, star total and tab highlight follow the new mode.
    /// </summary>
    void ChangeMode(string _modemap)
    {
        // The selection effect is hidden first so it stays hidden when no tile on this screen
        // matches the saved selection.
        if (MenuControl.Instance.EffXoay.activeInHierarchy)
        {
            MenuControl.Instance.EffXoay.SetActive(false);
        }
        modemap = _modemap;

        for (int i = 0; i < lvControl.Length; i++)
        {
            lvControl[i].Init(_modemap);
            // For world 1 and tile index 2 this compares against "map" + mode + 13, the same
            // format OnEnable parses.
            if (PlayerPrefs.GetString("selectmap") == "map" + _modemap + (indexSlmap * 10 + i + 1))
            {

                MenuControl.Instance.EffXoay.SetActive(true);
                MenuControl.Instance.EffXoay.transform.parent = lvControl[i].transform;
                // The particles are stopped before the effect is reparented under the tile and
                // centred, then restarted at the new spot.
                MenuControl.Instance.particleXoay.Stop();
                MenuControl.Instance.EffXoay.transform.localPosition = Vector2.zero;

                MenuControl.Instance.particleXoay.Play();
            }

        }

        bgimg.Change(indexSlmap);
        ChangeUiStart(modemap, indexSlmap);


        int indexView = 0;

        // indexView is offset by one when matched to tab indices: easy lights tab 0, normal tab 1,
        // hard tab 2, god tab 3, and an unmatched mode stays 0 and lights tab 1. The chosen tab is
        // scaled to 1.1 at full opacity; the rest are reset to 1 at 0.8 alpha.
        if (modemap.Contains("easy"))
        {
            indexView = -1;
        }
        else if (modemap.Contains("normal"))
        {
            indexView = 0;
        }
        else if (modemap.Contains("hard"))
        {
            indexView = 1;
        }
        else if (modemap.Contains("god"))
        {
            indexView = 2;
        }

        for (int i = 0; i < ListModeObj.Length; i++)
        {

            if (i == indexView + 1)
            {
                ListModeObj[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                ListModeObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 0.8f);
            }
        }

    }


    /// <summary>
    /// Switches world while keeping modemap. Each tile receives its level number index*10+i+1, so
    /// world 2 tile 0 gets level 21. The rest repeats ChangeMode's selection-effect, background,
    /// star and tab steps.
    /// </summary>
    void ChangeWorld(int _index)
    {
        if (MenuControl.Instance.EffXoay.activeInHierarchy)
        {
            MenuControl.Instance.EffXoay.SetActive(false);
        }
        indexSlmap = _index;


        for (int i = 0; i < lvControl.Length; i++)
        {
            lvControl[i].Init(_index * 10 + i + 1);
            if (PlayerPrefs.GetString("selectmap") == "map" + modemap + (_index * 10 + i + 1))
            {

                MenuControl.Instance.EffXoay.SetActive(true);
                MenuControl.Instance.EffXoay.transform.parent = lvControl[i].transform;
                MenuControl.Instance.particleXoay.Stop();
                MenuControl.Instance.EffXoay.transform.localPosition = Vector2.zero;

                MenuControl.Instance.particleXoay.Play();
            }

        }

        bgimg.Change(_index);
        ChangeUiStart(modemap, indexSlmap);



        int indexView = 0;

        if (modemap.Contains("easy"))
        {
            indexView = -1;
        }
        else if (modemap.Contains("normal"))
        {
            indexView = 0;
        }
        else if (modemap.Contains("hard"))
        {
            indexView = 1;
        }
        else if (modemap.Contains("god"))
        {
            indexView = 2;
        }

        for (int i = 0; i < ListModeObj.Length; i++)
        {

            if (i == indexView + 1)
            {
                ListModeObj[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                ListModeObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 0.8f);
            }
        }
    }


    /// <summary>
    /// Sets mode and world together and passes both to each tile, so the first build from OnEnable
    /// reflects the saved selection.
    /// </summary>
    void ChangeAll(string _modemap, int _index)
    {
        if (MenuControl.Instance.EffXoay.activeInHierarchy)
        {
            MenuControl.Instance.EffXoay.SetActive(false);
        }
        modemap = _modemap;
        indexSlmap = _index;
        
        for (int i = 0; i < lvControl.Length; i++)
        {
            lvControl[i].Init(_modemap, _index * 10 + i + 1);
            if (PlayerPrefs.GetString("selectmap") == "map" + _modemap + (_index * 10 + i + 1))
            {

                MenuControl.Instance.EffXoay.SetActive(true);
                MenuControl.Instance.EffXoay.transform.parent = lvControl[i].transform;
                MenuControl.Instance.particleXoay.Stop();
                MenuControl.Instance.EffXoay.transform.localPosition = Vector2.zero;

                MenuControl.Instance.particleXoay.Play();
            }

        }

        bgimg.Change(_index);
        ChangeUiStart(modemap, indexSlmap);


        int indexView = 0;

        if (modemap.Contains("easy"))
        {
            indexView = -1;
        }
        else if (modemap.Contains("normal"))
        {
            indexView = 0;
        }
        else if (modemap.Contains("hard"))
        {
            indexView = 1;
        }
        else if (modemap.Contains("god"))
        {
            indexView = 2;
        }

        for (int i = 0; i < ListModeObj.Length; i++)
        {

            if (i == indexView + 1)
            {
                ListModeObj[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                ListModeObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
                ListModeObj[i].color = new Color(1f, 1f, 1f, 0.8f);
            }
        }
    }
    /// <summary>
    /// The ad is requested only while the panel is still active; otherwise the call only plays the
    /// sound, resets the state to menu, hides the panel and logs the event.
    /// </summary>
    public void deActive()
    {
        if (gameObject.activeInHierarchy)
        {
            AdsControl.Instance.ShowAdUnit();
        }
        AudioControl.Instance.OnButton(0);
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.menu;
        gameObject.SetActive(false);

        GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "Fight Button", "Back To Home Screen");
    }
    /// <summary>
    /// Hides the popup, lets MenuControl's popup cancel, and turns the selection effect back on.
    /// </summary>
    public void ClosePopUp()
    {
        popUp.SetActive(false);
        MenuControl.Instance.popup.CanClePopUp();
        MenuControl.Instance.EffXoay.SetActive(true);

        GAControl.Instance.CheckEventScreenAction("Select Level PopUp Action", "Cancel PopUp");
    }

}
