using UnityEngine;

/// <summary>
/// MDC 任务的玩法面板(GameTC0)：任务接取后开始，任务进行中显示跳过按钮，看完广告直接完成任务
/// </summary>
public class TC_Game0_GJT_LJS : SkipGamePanel
{
    public AT_IssueTask_MDC_LJS aT_IssueTask_MDC_LJS;

    protected override ATTask SkipTask { get { return aT_IssueTask_MDC_LJS; } }

    protected override bool IsTaskTrigger { get { return aT_IssueTask_MDC_LJS.isTrrggerTask; } }

    public void StartGame()
    {
        HCUtils.Show(skipButton.gameObject);
    }

    protected override void SkipGame()
    {
        for (int i = 0; i < aT_IssueTask_MDC_LJS.ATelements.Count; i++)
        {
            aT_IssueTask_MDC_LJS.ATelements[i].ElementContent.SetBoxState(false);
        }
        aT_IssueTask_MDC_LJS.CompleteTask(Vector3.zero);
    }
}
