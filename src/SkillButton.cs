/*
 * At Start, shows the ObjCheck marker when any skill in skillUI passes Check, meaning it is
 * unlocked, below level 20 and affordable; CheckMe hides it.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillButton : MonoBehaviour
{
    public GameObject ObjCheck;
    public SkillUIControl skillUI;

    public void Start()
    {
        for (int i = 0; i < skillUI.skillObj.Length; i++)
        {
            if (skillUI.skillObj[i].Check())
            {
                ObjCheck.SetActive(true);
                break;
            }
        }
    }
    public void CheckMe()
    {
        ObjCheck.SetActive(false);
    }
}
