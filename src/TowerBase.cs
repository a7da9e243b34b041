using UnityEngine;

/// <summary>
/// The tower panel of the menu: each time it opens it reads the stars of every stage, saved as the
/// campaign's are with "tower" as the mode and the stage number from 1 ("countStarmaptower" + stage
/// + "-" + 1..3); a stage button opens the level popup in tower mode and readies the run: its Play
/// (SelectLevelControl.Play) loads "GamePlayTower", where GameManager loads that stage's map.
/// "selectmap" stays the campaign's.
/// </summary>
public class TowerBase : MonoBehaviour
{
    public static TowerBase Instance;
    /// <summary>The stage last picked (from 0), kept across the scene load as MenuControl.indexGeartry is.</summary>
    public static int indexTower;
    public ListItemTower listItemTower;

    void Awake()
    {
        Instance = this;
    }
    void OnEnable()
    {
        for (int i = 0; i < listItemTower.itemTowers.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                listItemTower.itemTowers[i].star[j] = PlayerPrefs.GetInt("countStarmaptower" + (i + 1) + "-" + (j + 1));
            }
        }
    }
    /// <summary>
    /// Button of stage index (from 0).
    /// </summary>
    public void ClickTower(int index)
    {
        AudioControl.Instance.OnButton(0);
        GameStatesControl.Instance.gameType = GameStatesControl.GameType.tower;
        indexTower = index;
        PlayerPrefs.SetString("nextscenes", "GamePlayTower");
        MenuControl.Instance.popup.activeObj(index, "tower");
    }
}
