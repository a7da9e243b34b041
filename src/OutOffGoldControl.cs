using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Not-enough-currency popup: kind 1 gold, 2 gems, 3 stamina. GoShop opens the store tab that
/// sells it (5 Gold, 2 Gem, 3 Stamina).
/// </summary>
public class OutOffGoldControl : MonoBehaviour
{
    public Text txt;
    int kind;

    public void InitGameObj(int kind)
    {
        this.kind = kind;
        gameObject.SetActive(true);
        txt.text = "Not enough " + (kind == 1 ? "Coins" : kind == 2 ? "Gems" : "Stamina") + "!";
    }

    public void GoShop()
    {
        gameObject.SetActive(false);
        MenuControl.Instance.OpenShop(kind == 1 ? 5 : kind == 2 ? 2 : 3);
    }

    public void NotNow()
    {
        AudioControl.Instance.OnButton(0);
        gameObject.SetActive(false);
    }
}
