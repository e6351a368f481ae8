/// <summary>
/// 包租婆：任务脚本改写 chatStr 后直接让她说话
/// </summary>
public class AT_TaskItem_HTMY_HYS : AT_TaskItem
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
