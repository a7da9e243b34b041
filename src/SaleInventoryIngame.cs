using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that shows a gear piece just bought from a sale pack: its picture, name and count.
/// </summary>
public class SaleInventoryIngame : MonoBehaviour
{
    public static SaleInventoryIngame Instance;
    public GameObject popup;
    public Image img;
    public Text nameText;
    public Text countText;

    void Awake()
    {
        Instance = this;
    }

    public void showInventory(GearBase g, int count)
    {
        CreateGearControl c = CreateGearControl.Instance;
        popup.SetActive(true);
        img.sprite = new[] { c.ListImgWeapon, c.ListImgHelmet, c.ListImgBody, c.ListImgRing, c.ListImgWing }[g.TypeGear][g.indexImage];
        nameText.text = new[] { c.ListNameWeapon, c.ListNameHelmet, c.ListNameBody, c.ListNameRing, c.ListNameWing }[g.TypeGear][g.indexImage];
        countText.text = "x" + count;
    }

    public void Close()
    {
        popup.SetActive(false);
        AudioControl.Instance.OnButton(0);
    }
}
