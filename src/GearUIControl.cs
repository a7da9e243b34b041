using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory panel: the hero's five worn slots (0 weapon, 1 helmet, 2 body, 3 ring, 4 wing),
/// the owned pieces of the open slot that are not worn, and the hero's figures. Picking a piece
/// opens it in inforGear, compared with the worn piece shown in inforInChar.
/// </summary>
public class GearUIControl : MonoBehaviour
{
    public static GearUIControl Instance;
    public InfoGearUIControl inforGear;
    public InfoGearUIControl inforInChar;

    // Per slot: the worn piece's icon, the icon of an empty slot, the worn piece's level.
    public Image[] slotImg;
    public Sprite[] slotEmpty;
    public Text[] slotLv;

    // One cell per listed piece: its icon, and its name under the icon; unused cells are hidden.
    public Image[] itemImg;
    public Text[] itemText;

    // Attack, defence, health, crit chance, crit damage.
    public Text[] infoText;

    // 0 inventory, 1 costume.
    public GameObject[] tabs;

    int slot;
    List<GearBase> shown = new List<GearBase>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the panel on tab 0 (inventory, weapon list) or 1 (costume, wing list).
    /// </summary>
    public void Init(int tab)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == tab);
        }
        for (int i = 0; i < 5; i++)
        {
            SetSlot(Worn(i), i);
        }
        inforGear.gameObject.SetActive(false);
        inforInChar.gameObject.SetActive(false);
        ChangeTextInfo();
        Open(tab == 0 ? 0 : 4);
    }

    public void OpenWeaponPopUp() { Open(0); }
    public void OpenHelmetPopUp() { Open(1); }
    public void OpenArmorPopUp() { Open(2); }
    public void OpenRingopUp() { Open(3); }
    public void OpenWingopUp() { Open(4); }

    /// <summary>
    /// A click on cell index of the list.
    /// </summary>
    public void ClickItem(int index)
    {
        GearBase worn = Worn(slot);
        inforGear.Init(shown[index], worn);
        ShowWorn(worn);
    }

    /// <summary>
    /// A click on a worn slot: lists that slot and shows the worn piece.
    /// </summary>
    public void ClickSlot(int s)
    {
        Open(s);
        inforGear.gameObject.SetActive(false);
        ShowWorn(Worn(s));
    }

    /// <summary>
    /// Shows g (null = empty) in slot s and puts it on the hero's model: weapon, helmet and wing
    /// are swapped, a new body rebuilds the hero; the ring has no model.
    /// </summary>
    public void ChangeImge(GearBase g, int s)
    {
        SetSlot(g, s);
        int index = g != null ? g.indexImage : 100;
        switch (s)
        {
            case 0:
                PlayerControl.Instance.changeKiem(index);
                break;
            case 1:
                PlayerControl.Instance.changeMu(index);
                break;
            case 2:
                PlayerControl.Instance.Des();
                MenuControl.Instance.CreatePlayer(index);
                break;
            case 4:
                PlayerControl.Instance.ChangeWing(index);
                break;
        }
    }

    /// <summary>
    /// Recomputes the hero's figures from the worn gear and shows them.
    /// </summary>
    public void ChangeTextInfo()
    {
        PlayerControl p = PlayerControl.Instance;
        p.GetInforPlayer();
        infoText[0].text = Mathf.Round(p.OriDamage).ToString();
        infoText[1].text = Mathf.Round(p.shield).ToString();
        infoText[2].text = Mathf.Round(p.hp).ToString();
        // Crit chance counts the base 5% as the profile does; a crit deals 2 + CreateDamageSacle.
        infoText[3].text = (p.PerScreat + 5) + "%";
        infoText[4].text = Mathf.Round((2 + p.CreateDamageSacle) * 100) + "%";
    }

    public void ChangeLvText(GearBase g)
    {
        SetSlot(g, g.TypeGear);
    }

    void Open(int s)
    {
        slot = s;
        shown.Clear();
        foreach (GearBase g in AddGearControl.ListOf(s))
        {
            if (!g.isSelect) shown.Add(g);
        }
        for (int i = 0; i < itemImg.Length; i++)
        {
            itemImg[i].gameObject.SetActive(i < shown.Count);
            if (i < shown.Count)
            {
                itemImg[i].sprite = CreateGearControl.Instance.ImgGear(shown[i].TypeGear, shown[i].indexImage);
                itemText[i].text = CreateGearControl.Instance.NameGear(shown[i].TypeGear, shown[i].indexImage) + (shown[i].levelGear > 0 ? " +" + shown[i].levelGear : "");
            }
        }
    }

    void SetSlot(GearBase g, int s)
    {
        slotImg[s].sprite = g != null ? CreateGearControl.Instance.ImgGear(g.TypeGear, g.indexImage) : slotEmpty[s];
        slotLv[s].text = g != null && g.levelGear > 0 ? "+" + g.levelGear : "";
    }

    void ShowWorn(GearBase worn)
    {
        if (worn != null)
            inforInChar.Init(worn, null, true);
        else
            inforInChar.gameObject.SetActive(false);
    }

    GearBase Worn(int s)
    {
        PlayerControl p = PlayerControl.Instance;
        return new[] { p.wp, p.hm, p.am, p.rg, p.wi }[s];
    }
}
