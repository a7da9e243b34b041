using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cooldown overlay on a skill or dash button (InitUIPlayerControl.GraySkill): the grey fill and the
/// seconds left run down in game time, then the overlay hides.
/// </summary>
public class GraySkillControl : MonoBehaviour
{
    public Image img;
    public Text t;
    float timeTotal, timeLeft;

    public void CallActive(float seconds)
    {
        // No cooldown (skill countdown not bought yet) leaves the button clear.
        if (seconds <= 0)
            return;
        timeTotal = seconds;
        timeLeft = seconds;
        gameObject.SetActive(true);
        Show();
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
            gameObject.SetActive(false);
        else
            Show();
    }

    void Show()
    {
        img.fillAmount = timeLeft / timeTotal;
        t.text = string.Empty + Mathf.CeilToInt(timeLeft);
    }
}
