/// <summary>
/// 景泰蓝第一步（制胎）小游戏面板：完成后记入任务 tcOver[0]，关闭面板，发布员夸奖并提示下一步
/// </summary>
public class TC_Game2_JTLPT_BJ : JtlStagePanel
{
    protected override void StageOver()
    {
        StepOver(0);
    }
}
