/*
 * Runs the skill upgrade panel. On enable it initialises every SkillObjControl and selects the
 * first. clickinforSkill builds the current and next-level stat text for the chosen skill and
 * passes it to InfoSkillControl, and BuyGold upgrades the selected skill and redraws its info.
 * _indexSelect holds the selection between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillUIControl : MonoBehaviour
{
    public SkillObjControl[] skillObj;
    public InfoSkillControl inforControl;
    public GameObject arrow;
    public GameObject checkObj;
    int _indexSelect;

    void OnEnable()
    {
        _indexSelect = 0;
        for (int i = 0; i < skillObj.Length; i++)
        {
            skillObj[i].Init();
        }
        clickinforSkill(0);
    }

    public void clickinforSkill(int indexSelect)
    {
        string infor, targetText = string.Empty;
        _indexSelect = indexSelect;
        // The current bonus is value[level-1], so level 3 shows value[2], and level 0 shows "+0".
        // The next-level line uses value[level], which exists only below level 20.
        infor = (skillObj[indexSelect].level != 0 ? "+" + skillObj[indexSelect].TextValue + skillObj[indexSelect].value[skillObj[indexSelect].level - 1] : "+0") + "% " + skillObj[indexSelect].ValueOfSkill;
        if (skillObj[indexSelect].level < 20)
        {
            targetText = "\n \n+" + skillObj[indexSelect].TextValue + skillObj[indexSelect].value[skillObj[indexSelect].level] + "% " + skillObj[indexSelect].ValueOfSkill;
            arrow.SetActive(true);
        }
        else
        {
            targetText = string.Empty;
            arrow.SetActive(false);
        }
        if (!(skillObj[indexSelect].isPassive))
        {
            // At level 0 there is no countDown entry for the current level, so the stored cooldown
            // preference is shown instead.
            infor = infor + "\n Cooldown " + (skillObj[indexSelect].level != 0 ? skillObj[indexSelect].countDown[skillObj[indexSelect].level - 1] : PlayerPrefs.GetFloat(skillObj[indexSelect].name + "countdown")) + " s";
            if (skillObj[indexSelect].level < 20)
            {
                targetText = targetText + "\n Cooldown " + skillObj[indexSelect].countDown[skillObj[indexSelect].level] + " s";
            }
            else
            {
                // At max level the whole next-level text is cleared, cooldown included.
                targetText = string.Empty;

            }
        }

        // Locked skills show dieukien instead of stats and pass -1 as the level, with no price.
        if (PlayerPrefs.GetInt("ul" + skillObj[indexSelect].name) == 0)
        {
            arrow.SetActive(false);
            inforControl.ChangeUI(skillObj[indexSelect].ava, skillObj[indexSelect].nameSkill, skillObj[indexSelect].infor, -1, skillObj[indexSelect].dieukien, indexSelect);
        }
        else
        {
            inforControl.ChangeUI(skillObj[indexSelect].ava, skillObj[indexSelect].nameSkill, skillObj[indexSelect].infor,
            skillObj[indexSelect].level - 1, infor, targetText
            , skillObj[indexSelect].CalculatorPrice(skillObj[indexSelect].level, skillObj[indexSelect].FirstGold), indexSelect);
        }

        // Only the selected skill keeps its Eff highlight on.
        for (int i = 0; i < skillObj.Length; i++)
        {
            if (i == indexSelect)
            {
                skillObj[i].Eff.SetActive(true);
            }
            else
            {
                skillObj[i].Eff.SetActive(false);
            }
        }

        GAControl.Instance.CheckEventScreenAction("Skill Screen Action", "Select Skill");
    }
    public void BuyGold()
    {
        if (PlayerPrefs.GetInt("ul" + skillObj[_indexSelect].name) == 0) return;

        // Only a successful purchase refreshes the panel with the new level.
        if (skillObj[_indexSelect].BuyGold())
        {
            AudioControl.Instance.OnButton(1);
            clickinforSkill(_indexSelect);

            AudioControl.Instance.OnButton(0);
        }
    }



}
