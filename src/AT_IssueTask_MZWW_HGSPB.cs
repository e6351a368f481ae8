/*
 * After normal click handling, stops the clicked element's show and hide loop. Elements without
 * that component make the call throw, and the catch ends the method.
 */
using UnityEngine;

public class AT_IssueTask_MZWW_HGSPB : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        try
        {
            ATelements[clickItemIndex].GetComponent<AT_TaskItem_MZWW_HGSPB>().KillAnimation();
        }
        catch
        {
            return;
        }
    }
}
