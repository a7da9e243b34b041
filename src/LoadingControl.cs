/*
 * Shows a loading overlay that freezes game time, survives scene loads as a static singleton, and
 * decides which scene loads next. On Start it sends first-time players to the tutorial scene with
 * starter save data, and everyone else to the menu. The choice is stored under "nextscenes" in
 * PlayerPrefs, and OnChaneLevel later loads the scene named there. CallNext shows the overlay
 * again with a random tip, and OutLoading unfreezes time and hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class LoadingControl : MonoBehaviour
{
    public static LoadingControl Instance;
    public Animator anim;
    public Text txt;
    public string[] ListTip;
    private void Awake()
    {
        Instance = this;
        // Keeping the object alive lets the overlay stay on screen while Application.LoadLevel
        // swaps scenes. Each Awake overwrites Instance.
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        // A time scale of 0 pauses time-scaled updates until OutLoading or ChangeTimeScale sets it
        // again.
        Time.timeScale = 0;
        anim.Play("LoadingIdle", 0, 0);
        // GetInt returns 0 for keys that were never saved, so a fresh install passes both tests.
        // Setting "tur" to 1 below means the tutorial route runs only once.
        if (PlayerPrefs.GetInt("tur") == 0 && PlayerPrefs.GetInt("levelnv") <= 1)
        {
            PlayerPrefs.SetString("nextscenes", "GamePlayTur");
            GameStatesControl.Instance.gameType = GameStatesControl.GameType.tutorial;
            PlayerPrefs.SetInt("tur", 1);
            // The new player's setup: the first normal stage open, skill 1 unlocked, the starting cooldowns.
            PlayerPrefs.SetString("selectmap", "mapnormal1");
            if (PlayerPrefs.GetInt("unlocklevelnormal") < 1)
                PlayerPrefs.SetInt("unlocklevelnormal", 1);
            PlayerPrefs.SetInt("ulskill1", 1);
            for (int i = 1; i <= 3; i++)
                PlayerPrefs.SetFloat("skill" + i + "countdown", 12);
        }
        else
        {
            PlayerPrefs.SetString("nextscenes", "Menu");
            GameStatesControl.Instance.gameType = GameStatesControl.GameType.campaign;
        }
    }
    public void CallNext()
    {
        this.gameObject.SetActive(true);
        anim.Play("LoadingIdle", 0, 0);
        // The int overload of Random.Range excludes its maximum, so any tip index can come up.
        // ListTip must hold at least one entry.
        txt.text = "TIP: " + ListTip[UnityEngine.Random.Range(0, ListTip.Length)];
        Time.timeScale = 0;
    }
    void ChangeTimeScale(int value)
    {
        Time.timeScale = value;
    }
    void OnChaneLevel()
    {
        anim.Play("New Animation", 0, 0);
        Application.LoadLevel(PlayerPrefs.GetString("nextscenes"));
    }
    void OutLoading()
    {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
    }
}
