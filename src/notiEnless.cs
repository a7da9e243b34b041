using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-line notice, hidden again after timeShow seconds or by its button. Also used by the
/// gameplay HUD, so it needs nothing from the menu.
/// </summary>
public class notiEnless : MonoBehaviour
{
    public Text txt;
    public float timeShow = 2;

    public void Init(int msg)
    {
        gameObject.SetActive(true);
        switch (msg)
        {
            case 3: txt.text = "You have no Power Attack!"; break;
            case 4: txt.text = "You have no Power Defense!"; break;
            case 5: txt.text = "You have no Power Healths!"; break;
            case 6: txt.text = "You have no Auto Play!"; break;
            case 8: txt.text = "Only today's bonus can be collected, once a day!"; break;
            case 9: txt.text = "Coming soon!"; break;
            case 12: txt.text = "Tower unlocks at level 10!"; break;
            case 15: txt.text = "Wings unlock at level 15!"; break;
        }
        CancelInvoke();
        Invoke("Deactive", timeShow);
    }

    public void Deactive()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}
