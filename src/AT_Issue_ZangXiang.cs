//成就：藏香大地

using UnityEngine.UI;

public class AT_Issue_ZangXiang : AT_IssueTask
{
    public ElementContent[] entrys;
    public TC_Game1_ZX_LS tc_comp;
    private bool isOver;
    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < entrys.Length; i++)
        {
            entrys[i].SetL_ClickAction(delegate ()
            {
                if (isOver) return;
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
            });
        }
        tc_comp.InitTC(this);
    }

    /// <summary>
    /// isOver stops entries from reopening panel 1 after completion or close.
    /// </summary>
    public override void CompleteTask(UnityEngine.Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }

    //有时间外部调用
    public override void CloseTask()
    {
        // The panel's CloseWindow fails the task when it is not complete, and its fail "close"
        // button fails it once more, so CloseTask can come back here: the task ends only once.
        if (isOver) return;
        base.CloseTask();
        isOver = true;
        tc_comp.CloseWindow();
    }
}
