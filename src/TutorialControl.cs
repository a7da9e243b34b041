using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial level: hint steps 0-20 shown in txt, advanced by tapping (Next) or by the game: the
/// hero reaching the "moveTur" mark (Skip8), tutorial waves 0 and 1 cleared (Skip14, Skip16) and
/// his death in the last, too strong wave (Skip19). Steps 10, 15 and 17 start waves 0-2 in play
/// state. The last tap goes to the menu.
/// </summary>
public class TutorialControl : MonoBehaviour
{
    public static TutorialControl Instance;
    public Text txt;
    int step;
    static readonly string[] hints =
    {
        "Welcome, warrior! Tap to go on.",
        "Hold LEFT or RIGHT to run.",
        "Press JUMP to jump.",
        "Press DASH to rush past danger.",
        "Press ATTACK to swing your sword.",
        "Keep attacking to chain a combo.",
        "The three SKILL buttons unleash great power, then need time to recharge.",
        "Run right!",
        "Enemies ahead! Tap to go on.",
        "Defeat them with your sword and skills.",
        "Defeat the enemy!",
        "DASH through their attacks.",
        "Long combos raise your critical chance.",
        "Finish them!",
        "Well done! Tap to go on.",
        "More are coming! Defeat them!",
        "Great! Tap to go on.",
        "A mighty foe approaches...",
        "Fight as long as you can!",
        "Even heroes fall. Upgrade your gear and skills to grow stronger!",
        "Your adventure begins now! Tap to go on."
    };

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Show(0);
    }

    /// <summary>
    /// Tap: the next hint, unless the next step waits for the game (8, 14, 16, 19); the last tap
    /// ends the tutorial.
    /// </summary>
    public void Next()
    {
        if (step == hints.Length - 1)
        {
            End();
            return;
        }
        if (step + 1 != 8 && step + 1 != 14 && step + 1 != 16 && step + 1 != 19)
            Show(step + 1);
    }

    public void Skip8()
    {
        Show(8);
    }

    public void Skip14()
    {
        Show(14);
    }

    public void Skip16()
    {
        Show(16);
    }

    public void Skip19()
    {
        Show(19);
    }

    void Show(int s)
    {
        step = s;
        txt.text = hints[s];
        if (s == 10 || s == 15 || s == 17)
        {
            GameStatesControl.Instance.gameState = GameStatesControl.GameState.playing;
            WaveManager.Instance.CreateMap();
        }
    }

    void End()
    {
        GameStatesControl.Instance.gameType = GameStatesControl.GameType.campaign;
        PlayerPrefs.SetString("nextscenes", "Menu");
        LoadingControl.Instance.CallNext();
    }
}
