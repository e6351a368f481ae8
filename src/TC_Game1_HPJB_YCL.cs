/// <summary>
/// 上菜玩法弹窗，玩法由 AT_IssueTask_HPJB_YCL 驱动
/// </summary>
public class TC_Game1_HPJB_YCL : BaseGamePanel
{
}
