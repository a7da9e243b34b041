using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD announcer (InitUIPlayerControl.textAnim): 0 victory, 1 killed, 2 time out.
/// </summary>
public class textAnimControl : MonoBehaviour
{
    public Text txt;

    public void init(int index)
    {
        gameObject.SetActive(true);
        txt.text = index == 0 ? "VICTORY!" : index == 1 ? "YOU DIED!" : "TIME OUT!";
    }
}
