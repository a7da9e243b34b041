/*
 * Shows a purchasable character pack panel. Init picks a pack by index and shows its sprite, its
 * character model and a store price, with a local price as fallback. Next and Previous cycle the
 * index with wraparound. Try and buy hand the chosen pack to the menu or the store. Disable closes
 * the panel and opens another menu popup. Dragging rotates the model preview.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class HotPackMenuControl : MonoBehaviour
{
    public Image img;
    public Text price;
    /// <summary>
    /// Selected pack, from 0 to listspr.Length - 1. It indexes listspr, Char and listprice in
    /// parallel, and values 0 to 3 map to store product IDs.
    /// </summary>
    int index;
    public string[] listprice;
    public Sprite[] listspr;
    public GameObject[] Char;
    public Transform trs;
    bool isDrag;
    Vector3 LastPos;
    /// <summary>
    /// Set only by Init. It decides whether Disable runs the more-game checks before the daily
    /// bonus.
    /// </summary>
    bool mgame = false;
    public void Init(int indexType, bool moreGame = false)
    {
        mgame = moreGame;
        index = indexType;
        img.sprite = listspr[index];
        for (int i = 0; i < Char.Length; i++)
        {
            if (i == index)
            {
                Char[i].SetActive(true);
            }
            else
            {
                Char[i].SetActive(false);
            }
        }
        // An index beyond 3 leaves n null, so it always gets the fallback price.
        string n = null;
        switch (index)
        {
            case 0:
                n = IapControl.Instance.getPrice("setdestroyer1");
                break;
            case 1:
                n = IapControl.Instance.getPrice("setgreen1");
                break;
            case 2:
                n = IapControl.Instance.getPrice("setpurple1");
                break;
            case 3:
                n = IapControl.Instance.getPrice("setblue1");
                break;
        }
        // Fallback when no store price comes back: a listprice entry of 4.99 shows as 4.99$.
        if (n == null)
        {
            n = listprice[index] + "$";
        }
        price.text = n;
    }
    public void Disable()
    {
        MenuControl.indexGeartry = 100;
        // Unity performs Destroy at the end of the frame, so the calls below still run.
        Destroy(gameObject);
        if (mgame)
        {
            // Both checks are compared to 1000. Any other CheckFailApp result shows
            // moreGameGalaxy. Otherwise CheckApp results 0 or 1 open the reward popup, other
            // non-1000 values show nothing, and 1000 falls through to the daily bonus.
            int check = MenuControl.Instance.CheckFailApp();
            if (check != 1000)
            {
                MenuControl.Instance.moreGameGalaxy.SetActive(true);
            }
            else
            {
                check = MenuControl.Instance.CheckApp();
                if (check != 1000)
                {
                    switch (check)
                    {
                        case 0:
                            MenuControl.Instance.rewaredGalaxy.Init(0);
                            break;
                        case 1:
                            MenuControl.Instance.rewaredGalaxy.Init(1);
                            break;
                    }
                }
                else
                {
                    MenuControl.Instance.callDailyBonus();
                }
            }
        }
        else
        {
            MenuControl.Instance.callDailyBonus();
        }
    }
    public void buy()
    {
        // Indexes 0 to 3 close the panels and start the matching purchase. Any other index only
        // closes this panel.
        switch (index)
        {
            case 0:
                MenuControl.Instance.CloseAllPanel();
                IapControl.Instance.BuyProductID("setdestroyer1");
                break;
            case 1:
                MenuControl.Instance.CloseAllPanel();
                IapControl.Instance.BuyProductID("setgreen1");
                break;
            case 2:
                MenuControl.Instance.CloseAllPanel();
                IapControl.Instance.BuyProductID("setpurple1");
                break;
            case 3:
                MenuControl.Instance.CloseAllPanel();
                IapControl.Instance.BuyProductID("setblue1");
                break;
        }
        MenuControl.indexGeartry = 100;
        Destroy(gameObject);
    }

    public void Try()
    {
        // The menu reads this index when opening the try view.
        MenuControl.indexGeartry = index;
        MenuControl.Instance.Tryopen();
    }
    public void Next()
    {
        index++;
        if (index >= listspr.Length)
        {
            index = 0;
        }
        // Init is called without moreGame, so paging resets mgame to false.
        Init(index);
    }
    public void Previous()
    {
        index--;
        if (index < 0)
        {
            index = listspr.Length - 1;
        }
        Init(index);
    }
    void Update()
    {
        if (isDrag)
        {
            // Y rotation follows the horizontal mouse delta: moving from x=200 to x=210 subtracts
            // 10 degrees.
            trs.transform.eulerAngles += new Vector3(0, -Input.mousePosition.x + LastPos.x, 0);
            LastPos = Input.mousePosition;
        }
    }
    public void OnDragM()
    {
        isDrag = true;
        // Seeding LastPos here keeps the first dragged Update from jumping.
        LastPos = Input.mousePosition;
    }
    public void OutDragM()
    {
        isDrag = false;
    }
}
