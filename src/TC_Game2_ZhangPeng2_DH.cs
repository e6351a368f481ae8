using UnityEngine.UI;

/// <summary>
/// 二号帐篷弹窗：蜡烛按钮只在 AT_IssueTask_YGB_DH 任务进行中可点
/// </summary>
public class TC_Game2_ZhangPeng2_DH : BaseGamePanel
{
    public Button lazhuButton;
}
