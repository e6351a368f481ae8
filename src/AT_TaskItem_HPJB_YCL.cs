/// <summary>
/// 厨师、服务员：由任务脚本让其说话
/// </summary>
public class AT_TaskItem_HPJB_YCL : AT_TaskItem
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
