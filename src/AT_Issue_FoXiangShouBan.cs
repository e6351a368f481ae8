//成就：佛像手绑
using UnityEngine;
using UnityEngine.UI;

public class AT_Issue_FoXiangShouBan : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game0_FXSB_LS tc_comp;
    protected override void InitATItem()
    {
        base.InitATItem();
        // Enables the entry box when the items are set up; CompleteTask and TaskTimeOut disable it
        // again.
        entry.SetBoxState(true);
        entry.SetL_ClickAction(delegate ()
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
        // Hands this task to the panel, which later calls CompleteTask on it.
        tc_comp.InitTC(this);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        entry.SetBoxState(false);
    }

    //有时间外部调用
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        // A timeout also closes the code panel before the entry is disabled.
        tc_comp.CloseWindow();
        entry.SetBoxState(false);
    }
}
