/// <summary>
/// 景泰蓝第二步（掐丝）小游戏面板：完成后记入任务 tcOver[1]，关闭面板，发布员夸奖并提示下一步
/// </summary>
public class TC_Game2_JTLHZ_BJ : JtlStagePanel
{
    protected override void StageOver()
    {
        StepOver(1);
    }
}
