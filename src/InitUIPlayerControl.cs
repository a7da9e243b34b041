using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gameplay HUD: map title, stage, mission and timer texts, the tower wave banner, cooldown
/// overlays, hit flash, combo counter, announcer, notices and the end panels. The move, attack and
/// skill buttons call the hero's handlers (PlayerControl.OnLeftBt...) directly.
/// </summary>
public class InitUIPlayerControl : MonoBehaviour
{
    public static InitUIPlayerControl Instance;
    public Text titleMap, stageText, missionText, timeText;
    public Text StartTower;
    public GameObject AutoPlayBt;
    public textAnimControl textAnim;
    public Animator mauAnimator;
    public GraySkillControl[] GraySkill;
    public HitTextControl hitTextControl;
    public lvUpControl lvUp;
    public notiEnless notisl;
    /// <summary>The win and the lose panel: exp, gold, time played and the gear picked up, with their ad offers.</summary>
    public LoseUiControl winUi, loseUi;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeTitleMap(string title)
    {
        titleMap.text = title;
    }

    public void ChangeStageText(int stage, int total)
    {
        stageText.text = "Stage " + stage + "/" + total;
    }

    /// <summary>
    /// typeMission 1000 counts any enemy, else the enemy id (E + id).
    /// </summary>
    public void ChangeMissionText(int typeMission, int count, int target)
    {
        missionText.text = "Kill " + (typeMission == 1000 ? "enemies" : "E" + typeMission) + ": " + count + "/" + target;
    }

    /// <summary>
    /// Tower mode: the kills so far.
    /// </summary>
    public void ChangeTextMission(int totalKill)
    {
        missionText.text = "Kill: " + totalKill;
    }

    public void ChangeTextTime(int seconds)
    {
        timeText.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
    }

    public void WinCall()
    {
        if (!GameManager.Instance.EndGame(true))
            return;
        textAnim.gameObject.SetActive(false);
        winUi.Init(GameManager.Instance.exp, GameManager.Instance.gold, (int)GameManager.Instance.timePlay);
    }

    public void LoseCall()
    {
        if (!GameManager.Instance.EndGame(false))
            return;
        textAnim.gameObject.SetActive(false);
        loseUi.Init(GameManager.Instance.exp, GameManager.Instance.gold, (int)GameManager.Instance.timePlay);
    }

    /// <summary>
    /// End-panel buttons: back to the menu through the loader, reopening there 0 level select,
    /// 1 upgrade, 2 inventory or 3 skills.
    /// </summary>
    public void BackMenu(int open)
    {
        MenuControl.slm = open == 0;
        MenuControl.openUpgrade = open == 1;
        MenuControl.openinventory = open == 2;
        MenuControl.openskill = open == 3;
        PlayerPrefs.SetString("nextscenes", "Menu");
        LoadingControl.Instance.CallNext();
    }
}
