/*
 * Binds the settings panel to PlayerPrefs and AudioControl. On enable it loads the music and
 * effects volumes and two toggles from stored keys; the slider and toggle callbacks push changes
 * back. A login button switches between Fbcontrol login and logout, and its sprite shows imgBt[1]
 * while logged in and imgBt[0] otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingMenu : MonoBehaviour
{
    public Slider Music, Fx;
    public Toggle Efff, Vibra;
    public Image bt;
    public Sprite[] imgBt;


    void OnEnable()
    {
        Music.value = PlayerPrefs.GetFloat("volumnMusic");
        Fx.value = PlayerPrefs.GetFloat("volumnFX");
        // The toggles store 0 for on and 1 for off, so a missing key, which GetInt reads as 0,
        // shows as on.
        Efff.isOn = PlayerPrefs.GetInt("enableEff") == 0 ? true : false;
        Vibra.isOn = PlayerPrefs.GetInt("enableVibra") == 0 ? true : false;

        if (Fbcontrol.Instance.CheckLogin())
        {
            bt.sprite = imgBt[1];
        }
        else
        {
            bt.sprite = imgBt[0];
        }
    }
    /// <summary>
    /// Uses the same sprite choice as OnEnable, so the button can be refreshed while the panel
    /// stays open.
    /// </summary>
    public void changeImg()
    {

        if (Fbcontrol.Instance.CheckLogin())
        {
            bt.sprite = imgBt[1];
        }
        else
        {
            bt.sprite = imgBt[0];
        }
    }
    /// <summary>
    /// Forces the logged-out sprite without checking Fbcontrol.
    /// </summary>
    public void ChangetoLogin()
    {

        bt.sprite = imgBt[0];
    }
    public void OnChangeMusic()
    {
        AudioControl.Instance.ChangeVolumnMusic(Music.value);
    }
    public void OnChangeFX()
    {
        AudioControl.Instance.ChangeVolumnFX(Fx.value);
    }
    public void ChangeEnableEff()
    {
        string key = "enableEff";
        int storedValue;
        if (Efff.isOn)
        {
            storedValue = 0;
        }
        else
        {
            storedValue = 1;
        }
        PlayerPrefs.SetInt(key, storedValue);
    }
    public void ChangeEnableVibra()
    {
        string key = "enableVibra";

        int storedValue;

        if (Vibra.isOn)
        {
            storedValue = 0;
        }
        else
        {
            storedValue = 1;
        }
        PlayerPrefs.SetInt(key, storedValue);

        Debug.Log("x");
    }
    public void commingsoon()
    {
        MenuControl.Instance.notiEndless.Init(9);
    }
    public void Login()
    {

        if (!Fbcontrol.Instance.CheckLogin())
        {
            Fbcontrol.Instance.FbLogin();
        }
        else
        {
            Fbcontrol.Instance.FbLogout();
        }
    }
    public void OpenPolicy()
    {
        Application.OpenURL("https://privacy-policy.example/");
    }
    public void saveGame()
    {

    }
}
