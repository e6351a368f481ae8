/*
 * Binds the entry to open game panel 2 in Start and starts the panel's game with this task on item
 * setup. Once the task is got, it sets the panel's iscanCloseWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_Issue_YouSuTong : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game2_YST_LS tc_comp;
    private void Start()
    {
        entry.SetL_ClickAction(delegate ()
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame(this);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.iscanCloseWindow = true;
    }
}
