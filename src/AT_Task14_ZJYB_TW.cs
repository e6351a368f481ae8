/*
 * Issue task in which items 0 and 4 are always collected together, and which calls ShowAT(3) on
 * the linked paixu component once the task is taken.
 */
using UnityEngine;

public class AT_Task14_ZJYB_TW : AT_IssueTask
{
    private bool isHide;

    public AT_Task6_OXJYD_TW paixu;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Clicking either 0 or 4 passes 4 and then 0 to the base; isHide keeps those inner calls
        // from recursing again.
        if (clickItemIndex == 0 || clickItemIndex == 4)
        {
            if (!isHide)
            {
                isHide = true;
                ClickAchieveItem(4);
                ClickAchieveItem(0);
                isHide = false;
                return;
            }
        }
        base.ClickAchieveItem(clickItemIndex);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        paixu.ShowAT(3);
    }
}
