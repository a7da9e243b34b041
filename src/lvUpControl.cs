using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-up popup over the end panel (InitUIPlayerControl.lvUp), closed by its button.
/// </summary>
public class lvUpControl : MonoBehaviour
{
    public Text t;

    public void ActiveThis()
    {
        gameObject.SetActive(true);
        t.text = "LEVEL UP! Lv " + PlayerPrefs.GetInt("levelnv");
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
