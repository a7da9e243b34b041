/*
 * One slot on the spin wheel. Start takes its icon from spn.Itemspr[idItem] and builds a label
 * from a reward name and "+count", so spn, idItem and count must be set before Start runs. HitMe
 * shows the reward popup and adds count to the matching resource.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemSpin : MonoBehaviour
{
    public Image img;
    public Text t;
    public int count;
    public int idItem;
    public SpinControl spn;
    void Start()
    {
        // idItem indexes the sprite array directly, so Itemspr needs an entry for every id used.
        img.sprite = spn.Itemspr[idItem];
        switch (idItem)
        {
            case 0:           
                t.text = "Gems" + "\n+" + count;
                break;
            case 1:
                t.text = "Stamina" + "\n+" + count;
                break;
            case 2:
                t.text = "Attack Power" + "\n+" + count;
                break;
            case 3:
                t.text = "Armor Power"+ "\n+" + count;
                break;
            case 4:
                t.text = "Health Power" + "\n+" + count;
                break;
            case 5:
                t.text = "Auto Play" + "\n+" + count;
                break;
        }
    }

    public void HitMe()
    {
        // Spin ids begin at gems, while the popup ids used by the daily bonus begin at coins (0
        // coins, 1 gems through 6 auto play), so idItem + 1 lines them up.
        MenuControl.Instance.ShowNormalItemShop(idItem+1, count);
        // HitMe grants on every call, because no flag is read or written here. An idItem outside 0
        // to 5 still shows the popup but grants nothing.
        switch (idItem)
        {
            case 0:
                MenuControl.Instance.Gem = PlayerPrefs.GetFloat("gem") + count;
                break;
            case 1:
                StaminaControl.Instance.changeStamina(count, true);
                break;
            case 2:
                PlayerPrefs.SetInt("powerupAttack", PlayerPrefs.GetInt("powerupAttack") + count);
                break;
            case 3:
                PlayerPrefs.SetInt("powerupDefense", PlayerPrefs.GetInt("powerupDefense") + count);
                break;
            case 4:
                PlayerPrefs.SetInt("powerupHealths", PlayerPrefs.GetInt("powerupHealths") + count);
                break;
            case 5:
                PlayerPrefs.SetInt("autoplay", PlayerPrefs.GetInt("autoplay") + count);
                break;
        }
    }
}
