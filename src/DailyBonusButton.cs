using UnityEngine;

/// <summary>
/// The daily bonus button on the home screen. Its badge shows while today's bonus can be claimed.
/// </summary>
public class DailyBonusButton : MonoBehaviour
{
    public static DailyBonusButton Instance;
    public GameObject noti;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Check();
    }

    public void Check()
    {
        noti.SetActive(MenuControl.Instance.Dailybonus.CheckDay());
    }
}
