using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gear slot of the end panel: a piece picked up this level (icon and name), the empty frame
/// after the last one (nextEmpty), or hidden.
/// </summary>
public class UIGearEndGame : MonoBehaviour
{
    public Image img;
    public Text t;
    public Sprite emptySpr;

    public void Init(GearBase g, bool nextEmpty)
    {
        gameObject.SetActive(g != null || nextEmpty);
        if (g == null)
        {
            img.sprite = emptySpr;
            t.text = string.Empty;
            return;
        }
        CreateGearControl c = CreateGearControl.Instance;
        img.sprite = new[] { c.ListImgWeapon, c.ListImgHelmet, c.ListImgBody, c.ListImgRing, c.ListImgWing }[g.TypeGear][g.indexImage];
        t.text = new[] { c.ListNameWeapon, c.ListNameHelmet, c.ListNameBody, c.ListNameRing, c.ListNameWing }[g.TypeGear][g.indexImage];
    }
}
