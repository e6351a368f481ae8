/*
 * Clicking achievement item 5 also reveals item 7 in the linked LS task.
 */
using UnityEngine;

public class AT_IssueTask_ZBB_HGSPB : AT_IssueTask
{
    public AT_IssueTask_LS_HGSPB ls_comp;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        if (clickItemIndex == 5)
        {
            ls_comp.ShowItem(7);
        }
    }
}
