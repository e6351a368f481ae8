using System;
using UnityEngine;

/// <summary>
/// 景泰蓝第二步（掐丝）小游戏面板：完成后记入任务 tcOver[1]，关闭面板，发布员夸奖并提示下一步
/// </summary>
public class TC_Game2_JTLHZ_BJ : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;
    [HideInInspector]
    public bool isInOpen;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        isInOpen = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
    }

    public void Z_GameOver()
    {
        if (aT_IssueTask_JTL_BJ.taskIsFail)
        {
            return;
        }
        aT_IssueTask_JTL_BJ.tcOver[1] = true;
        CloseWindow();
        aT_IssueTask_JTL_BJ.ReShow(1);
    }
}
