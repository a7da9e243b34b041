using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu tutorial on the root of the Resources prefab "tutorial". The first run walks through
/// Upgrade (ftur 2) and ends by opening the inventory (ftur 3), which brings the second part,
/// Init(false), on how to equip gear. Next is the click on the highlighted button of each step.
/// Instance stays set while a part is on screen; each part destroys itself at its end.
/// </summary>
public class TutorialMenu : MonoBehaviour
{
    public static TutorialMenu Instance;
    public Text hint;
    int step;

    void Awake()
    {
        Instance = this;
    }

    public void Init(bool firstRun)
    {
        step = firstRun ? 1 : 4;
        ShowHint();
    }

    void ShowHint()
    {
        switch (step)
        {
            case 1: hint.text = "You got 100 gold! Tap UPGRADE to make your hero stronger."; break;
            case 2: hint.text = "Spend gold here to raise attack, defense and health. Tap to go on."; break;
            case 3: hint.text = "Tap INVENTORY to see your gear."; break;
            case 4: hint.text = "Tap a piece of gear, then EQUIP to wear it."; break;
        }
    }

    public void Next()
    {
        switch (step)
        {
            case 1:
                MenuControl.Instance.UpgreadBt(false);
                PlayerPrefs.SetInt("ftur", 2);
                break;
            case 2:
                MenuControl.Instance.CloseAllPanel();
                PlayerPrefs.SetInt("ftur", 3);
                break;
            case 3:
                // The inventory sees ftur 3 and starts the second part.
                Destroy(gameObject);
                MenuControl.Instance.InventoryBt(false);
                return;
            default:
                Destroy(gameObject);
                return;
        }
        step++;
        ShowHint();
    }
}
