using UnityEngine;

/// <summary>
/// Cross-promotion reward popup, opened when a partner app (0 or 1) that has not paid out yet is
/// installed. Collect grants a random wing and marks that app ("rategalaxy" for 0, "reateninjago"
/// for 1), so it pays once; after both the menu removes the promotion.
/// </summary>
public class RewardedGalaxy : MonoBehaviour
{
    int app;

    public void Init(int app)
    {
        this.app = app;
        gameObject.SetActive(true);
    }

    public void Collect()
    {
        AudioControl.Instance.OnButton(0);
        PlayerPrefs.SetInt(app == 0 ? "rategalaxy" : "reateninjago", 1);
        MenuControl.Instance.CreateRndWing();
        gameObject.SetActive(false);
        MenuControl.Instance.checkGalaxy();
    }
}
