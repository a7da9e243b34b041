/*
 * Tracks a running hit combo. Each call adds to the total, shows it, restarts the hit animation
 * and maps the total to a crit bonus tier of 0, 5, 7 or 10. The tier is kept locally and also
 * written to PlayerControl's critalBonus. EndHit clears the combo along with the player's bonus
 * and combo damage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HitTextControl : MonoBehaviour
{
    public TextMeshProUGUI textCrit;
    public Text textBonus;
    public Animator anim;
    private int bonus;
    private int count;
    public void Hit(int _hit)
    {
        count += _hit;
        textCrit.text = count + " hit!";
        anim.Play("HitAnim", 0, 0);
        // Tiers are tested from low to high and each returns once it changes something, so the
        // boundary totals 30, 60 and 90 reach the lower range first. For example, a total of 60
        // with bonus 5 already shown skips the 5% branch and moves to 7.
        if (count <= 30)
        {
            if (textBonus.gameObject.activeInHierarchy || bonus != 0)
            {
                textBonus.text = string.Empty;
                bonus = 0;
                PlayerControl.Instance.critalBonus = 0;
                return;
            }
        }
        if (count <= 60 && count >= 30)
        {
            if (bonus != 5 || !textBonus.gameObject.activeInHierarchy)
            {
                bonus = 5;
                PlayerControl.Instance.critalBonus = 5f;
                textBonus.text = "+ " + bonus + "% crit";
                return;
            }
        }
        if (count <= 90 && count >= 60)
        {
            if (bonus != 7 || !textBonus.gameObject.activeInHierarchy)
            {
                bonus = 7;
                PlayerControl.Instance.critalBonus = 7f;
                textBonus.text = "+ " + bonus + "% crit";
                return;
            }
        }
        if (count >= 90)
        {
            if (bonus != 10 || !textBonus.gameObject.activeInHierarchy)
            {
                bonus = 10;
                PlayerControl.Instance.critalBonus = 10f;
                textBonus.text = "+ " + bonus + "% crit";
            }
        }
    }
    public void EndHit()
    {
        bonus = 0;
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.critalBonus = 0;
        count = 0;
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.currentComboDamage = 0;
    }
}
