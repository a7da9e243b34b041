using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the in-game sale: as a campaign level starts it offers the missing piece of a set of which
/// the hero wears two of weapon, helmet and armour (PlayerControl.CheckDo), for sets 1-3 (images 0, 4,
/// 8), with a buy button that asks the store for "sale" + slot + set; it then shows a gear piece just
/// bought from a sale pack: its picture, name and count.
/// </summary>
public class SaleInventoryIngame : MonoBehaviour
{
    public static SaleInventoryIngame Instance;
    public GameObject popup;
    public Image img;
    public Text nameText;
    public Text countText;
    public GameObject buyBt;
    string product;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>piece is CheckDo's {set, missing slot}, or null when there is nothing to offer.</summary>
    public void Offer(int[] piece)
    {
        if (piece == null || piece[0] > 2)
            return;
        product = "sale" + new[] { "weapon", "helmet", "armor" }[piece[1]] + (piece[0] + 1);
        Show(piece[1], piece[0] * 4, 1);
        buyBt.SetActive(true);
    }

    public void Buy()
    {
        AudioControl.Instance.OnButton(0);
        IapControl.Instance.BuyProductID(product);
    }

    public void showInventory(GearBase g, int count)
    {
        Show(g.TypeGear, g.indexImage, count);
        buyBt.SetActive(false);
    }

    void Show(int type, int image, int count)
    {
        popup.SetActive(true);
        img.sprite = CreateGearControl.Instance.ImgGear(type, image);
        nameText.text = CreateGearControl.Instance.NameGear(type, image);
        countText.text = "x" + count;
    }

    public void Close()
    {
        popup.SetActive(false);
        AudioControl.Instance.OnButton(0);
    }
}
