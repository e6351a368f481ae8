/// <summary>
/// 小蒙古包内景弹窗：接取 AT_IssueTask_XMGB_NMG 后包内的任务物品才出现
/// </summary>
public class TC_Game3_XiaoMengGuBao_NMG : BaseGamePanel
{
    public void StartGame(AT_IssueTask_XMGB_NMG task)
    {
        for (int i = 0; i < task.ATelements.Count; i++)
        {
            HCUtils.Show(task.ATelements[i].MainObj);
        }
    }
}
