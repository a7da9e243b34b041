using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A star chest under a world's star bar: shows the world's stars against its threshold and opens
/// once they reach it.
/// </summary>
public class BoxStartControl : MonoBehaviour
{
    public int starNeed;
    public Text t;
    public Image img;
    /// <summary>0 closed, 1 open.</summary>
    public Sprite[] spr;

    public void ChangeMap(string mode, int world, int stars)
    {
        t.text = Mathf.Min(stars, starNeed) + "/" + starNeed;
        img.sprite = spr[stars >= starNeed ? 1 : 0];
    }
}
