/*
 * Uses the base item handling with setCount raised to 5, except that elements 5 and 6 are wrong
 * picks. A wrong pick opens a fail window that ends in TaskManualFail.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YMS_HYS : AT_IssueTask
{
    public override void InitTask()
    {
        base.InitTask();
        // Set after base.InitTask so the base initialisation cannot overwrite it.
        setCount = 5;
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if(clickItemIndex==5|| clickItemIndex == 6)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, "仔细看看，它可不是羊！", achievementID);
            // All boxes go off, so no further picks follow a wrong one.
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
            }
        }
        else
        {
            base.ClickAchieveItem(clickItemIndex);
        }
    }
}
