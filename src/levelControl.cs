/*
 * Draws one level button on a level-select map. The button shows as locked or unlocked against the
 * saved "unlocklevel" value for its mode, and when unlocked it shows a world-stage label and up to
 * three earned stars. All four Init overloads run the same steps and differ only in whether they
 * first overwrite modeMap, index, or both from their arguments. The others keep whatever values
 * the fields already hold. ClickMe checks the unlock again, stores the selected map and the
 * gameplay scene for the index range, moves the menu's highlight effect onto this button, opens
 * the level popup and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
public class levelControl : MonoBehaviour
{
    public Text t;
    public GameObject star;
    public GameObject lockImg;
    public UnityEngine.UI.Image[] StarImg;
    public Sprite[] StarSpr;
    public int index;
    public string modeMap;
    public void Init()
    {
        // Missing keys read as 0, so with nothing saved every index of 1 or more is locked. An
        // index equal to the saved value counts as unlocked.
        if (PlayerPrefs.GetInt("unlocklevel" + modeMap) < index)
        {
            t.gameObject.SetActive(false);
            star.SetActive(false);
            lockImg.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(true);
            star.SetActive(true);
            lockImg.SetActive(false);
            // The label repeats worlds 1–3 every 30 levels. Index 7 gives "1-7", index 10 gives
            // "1-10", index 25 gives "3-5", index 30 gives "3-10", and index 31 gives "1-1".
            if (index % 10 == 0)
                t.text = ((index / 10 % 3) == 0 ? 3 : index / 10 % 3) + "-" + 10;
            else
                t.text = ((((index / 10) + 1) % 3) == 0 ? 3 : ((index / 10) + 1) % 3) + "-" + index % 10;
            // Each of the three star flags counts only when it equals exactly 1. Stars fill from
            // the left whatever flags are set, so flags 1 and 3 give countstar 2: the first two
            // images use StarSpr[0] and the third uses StarSpr[1].
            int countstar=0;
            for (int i = 1; i < 4; i++)
            {
                if (PlayerPrefs.GetInt("countStarmap"+modeMap + index+"-" + i) ==1)
                {
                    countstar++;
                }
            }
            
            for (int i = 0; i < 3; i++)
            {
                if (i<countstar)
                {
                    StarImg[i].sprite = StarSpr[ 0];
                }
                else
                {
                    StarImg[i].sprite = StarSpr[1];
                }
            }
        }
    }

    /// <summary>
    /// Sets the mode from the argument, then runs the same lock, label and star steps using the
    /// index the field already holds.
    /// </summary>
    public void Init(string _modemap)
    {
        modeMap = _modemap;
        if (PlayerPrefs.GetInt("unlocklevel" + modeMap) < index)
        {
            t.gameObject.SetActive(false);
            star.SetActive(false);
            lockImg.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(true);
            star.SetActive(true);
            lockImg.SetActive(false);
            if (index % 10 == 0)
                t.text = ((index / 10 % 3) == 0 ? 3 : index / 10 % 3) + "-" + 10;
            else
                t.text = ((((index / 10) + 1) % 3) == 0 ? 3 : ((index / 10) + 1) % 3) + "-" + index % 10;
            int countstar = 0;
            for (int i = 1; i < 4; i++)
            {
                if (PlayerPrefs.GetInt("countStarmap" + modeMap + index + "-" + i) == 1)
                {
                    countstar++;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (i < countstar)
                {
                    StarImg[i].sprite = StarSpr[0];
                }
                else
                {
                    StarImg[i].sprite = StarSpr[1];
                }
            }
        }
    }
    /// <summary>
    /// Sets the index from the argument and keeps the mode the field already holds.
    /// </summary>
    public void Init(int _index)
    {
        index = _index;
        if (PlayerPrefs.GetInt("unlocklevel" + modeMap) < index)
        {
            t.gameObject.SetActive(false);
            star.SetActive(false);
            lockImg.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(true);
            star.SetActive(true);
            lockImg.SetActive(false);
            if (index % 10 == 0)
                t.text = ((index / 10 % 3) == 0 ? 3 : index / 10 % 3) + "-" + 10;
            else
                t.text = ((((index / 10) + 1) % 3) == 0 ? 3 : ((index / 10) + 1) % 3) + "-" + index % 10;
            int countstar = 0;
            for (int i = 1; i < 4; i++)
            {
                if (PlayerPrefs.GetInt("countStarmap" + modeMap + index + "-" + i) == 1)
                {
                    countstar++;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (i < countstar)
                {
                    StarImg[i].sprite = StarSpr[0];
                }
                else
                {
                    StarImg[i].sprite = StarSpr[1];
                }
            }
        }
    }
    /// <summary>
    /// Sets both mode and index from the arguments before the shared steps.
    /// </summary>
    public void Init(string _modemap,int _index)
    {
        modeMap = _modemap;
        index = _index;
        if (PlayerPrefs.GetInt("unlocklevel" + modeMap) < index)
        {
            t.gameObject.SetActive(false);
            star.SetActive(false);
            lockImg.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(true);
            star.SetActive(true);
            lockImg.SetActive(false);
            if (index % 10 == 0)
                t.text = ((index / 10 % 3) == 0 ? 3 : index / 10 % 3) + "-" + 10;
            else
                t.text = ((((index / 10) + 1) % 3) == 0 ? 3 : ((index / 10) + 1) % 3) + "-" + index % 10;
            int countstar = 0;
            for (int i = 1; i < 4; i++)
            {
                if (PlayerPrefs.GetInt("countStarmap" + modeMap + index + "-" + i) == 1)
                {
                    countstar++;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (i < countstar)
                {
                    StarImg[i].sprite = StarSpr[0];
                }
                else
                {
                    StarImg[i].sprite = StarSpr[1];
                }
            }
        }
    }

    public void ClickMe()
    {
        // The unlock test is repeated here, so clicking a locked button does nothing.
        if (PlayerPrefs.GetInt("unlocklevel" + modeMap) >= index)
        {
            AudioControl.Instance.OnButton(0);
           GameStatesControl.Instance.gameState = GameStatesControl. GameState.playing;
            // With mode "normal" and index 12 the key becomes "mapnormal12", the same form as the
            // "mapnormal1" set for new players in LoadingControl.
            PlayerPrefs.SetString("selectmap", "map" + modeMap+index);
            // Reparenting and then zeroing localPosition centres the effect on this button.
            // Stopping before Play restarts the particles.
            MenuControl.Instance.EffXoay.transform.parent = this.transform;
            MenuControl.Instance.particleXoay.Stop();
            MenuControl.Instance.EffXoay.transform.localPosition = Vector2.zero;
                MenuControl.Instance.particleXoay.Play();
                MenuControl.Instance.popup.activeObj(index, modeMap);
                MenuControl.Instance.EffXoay.SetActive(false);

                // Each block of ten levels maps to its own gameplay scene, so index 15 selects
                // "GamePlay 1". An index outside 1–30 leaves "nextscenes" as it was.
                if (index >= 1 && index <= 10)
                {
                    PlayerPrefs.SetString("nextscenes", "GamePlay");
                }
                else if (index >= 11 && index <= 20)
                {
                    PlayerPrefs.SetString("nextscenes", "GamePlay 1");
                }
                else if (index >= 21 && index <= 30)
                {
                    PlayerPrefs.SetString("nextscenes", "GamePlay 2");
                }

            // Sends a screen-action event through GAControl with an empty label and a value of 0.
            GAControl.Instance.CheckEventScreenAction("Select Level Screen Action", "Select Level", string.Empty, 0L);
            }
        }
    
}
