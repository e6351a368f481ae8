/// <summary>
/// Runs the base item setup, then hands this task to the linked window game, which completes or
/// fails it.
/// </summary>
public class AT_IssueTask_XJJZ_EMS : AT_IssueTask
{
    public TC_Game0_XinJinJieZhi_EMS xinjinComp;

    protected override void InitATItem()
    {
        base.InitATItem();
        xinjinComp.StartTask(this);
    }
}
