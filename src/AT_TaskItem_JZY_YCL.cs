/// <summary>
/// 鱼饵：接取任务后才显示出来
/// </summary>
public class AT_TaskItem_JZY_YCL : AT_TaskItem
{
    public void IsActive()
    {
        HCUtils.Show(MainObj);
    }
}
