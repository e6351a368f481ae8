/// <summary>
/// Item setup skips the base and only passes this task to the linked game component.
/// </summary>
public class AT_IssueTask_PAF_EMS : AT_IssueTask
{

    public TC_Game2_PingAnFu_EMS pinganfuComps;

    protected override void InitATItem()
    {
        pinganfuComps.TiggerTask(this);
    }
}
