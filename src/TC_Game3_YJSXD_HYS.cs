/// <summary>
/// 点绿灯玩法面板：任务进行中打开时显示跳过按钮，看完广告跳过玩法
/// </summary>
public class TC_Game3_YJSXD_HYS : SkipGamePanel
{
    public AT_IssueTask_YJSXD_HYS aT_IssueTask_YJSXD_HYS;

    protected override ATTask SkipTask { get { return aT_IssueTask_YJSXD_HYS; } }

    protected override bool IsTaskTrigger { get { return aT_IssueTask_YJSXD_HYS.isTrigger; } }

    protected override void SkipGame()
    {
        aT_IssueTask_YJSXD_HYS.Skip();
    }
}
