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
        img.sprite = CreateGearControl.Instance.ImgGear(g.TypeGear, g.indexImage);
        t.text = CreateGearControl.Instance.NameGear(g.TypeGear, g.indexImage);
    }
}
