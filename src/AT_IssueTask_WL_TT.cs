/*
 * Makes collection order-sensitive: items must be clicked by index 0, 1, 2 and so on. A right
 * click advances clickIdx and goes to the base handling. A wrong one opens the fail window, whose
 * callback sets an order hint and fails the task.
 */
using UnityEngine;

public class AT_IssueTask_WL_TT : AT_IssueTask
{
    int clickIdx;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if(clickItemIndex == clickIdx)
        {
            clickIdx++;
            base.ClickAchieveItem(clickItemIndex);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                taskFailChatStr = "注意收龙珠的顺序。";
                TaskManualFail();
            }, "注意收龙珠的顺序。", achievementID);
        }
    }
}
