/*
 * Base for the step panels of one task. isInOpen follows open and close, and Z_GameOver calls the
 * subclass's StageOver unless the task has already failed. StepOver records a finished step before
 * closing and calling ReShow on the task.
 */
using System;
using UnityEngine;

/// <summary>
/// 景泰蓝各步小游戏面板的基类：记录面板是否打开，任务超时后完成不再生效
/// </summary>
public abstract class JtlStagePanel : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;
    [HideInInspector]
    public bool isInOpen;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // Set after the base call and cleared after the base close, so it is true only between a
        // completed open and the next close.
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
        StageOver();
    }

    /// <summary>
    /// 本步完成（任务未超时）
    /// </summary>
    protected abstract void StageOver();

    /// <summary>
    /// 前两步完成：记入任务 tcOver[step]，关闭面板，发布员夸奖并提示下一步
    /// </summary>
    protected void StepOver(int step)
    {
        aT_IssueTask_JTL_BJ.tcOver[step] = true;
        CloseWindow();
        aT_IssueTask_JTL_BJ.ReShow(step);
    }
}
