/// <summary>
/// 找孙子(门帘)玩法面板：任务进行中打开时显示跳过按钮，看完广告跳过玩法
/// </summary>
public class TC_Game4_TBE_HYS : SkipGamePanel
{
    public AT_IssueTask_TBE_HYS aT_IssueTask_TBE_HYS;

    protected override ATTask SkipTask { get { return aT_IssueTask_TBE_HYS; } }

    protected override bool IsTaskTrigger { get { return aT_IssueTask_TBE_HYS.isTrigger; } }

    protected override void SkipGame()
    {
        aT_IssueTask_TBE_HYS.Skip();
    }
}
