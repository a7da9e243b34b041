using System;
using UnityEngine;

/// <summary>
/// Kept across scenes: the kind of run being played, the state it is in and the player's VIP tier.
/// </summary>
public class GameStatesControl : MonoBehaviour
{
    public enum GameType { campaign, tutorial, trymode, tower, endless, dong }
    public enum GameState { menu, playing, tutorial, win, gameover }

    public static GameStatesControl Instance;
    public GameType gameType { get; set; }
    public GameState gameState { get; set; }
    public VipInfo vipCur { get; set; }

    private void Awake()
    {
        Instance = this;
        // The menu swaps this asset when a VIP pack is bought; tier 0 is "no VIP", as a tier is again
        // once its "timeendvip" has passed.
        if (PlayerPrefs.GetInt("currentvip") > 0 && DateTime.Now > Convert.ToDateTime(PlayerPrefs.GetString("timeendvip")))
            PlayerPrefs.SetInt("currentvip", 0);
        vipCur = Resources.Load("Database/vip/vip" + PlayerPrefs.GetInt("currentvip")) as VipInfo;
    }
}
