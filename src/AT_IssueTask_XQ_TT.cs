/*
 * Ties a task to game panel 0, which entryButton opens. Starting the item phase hands this task to
 * tc_comp. Completing the task disables that panel's close button, and TaskGot enables it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_XQ_TT : AT_IssueTask
{
    public ElementContent entryButton;
    public TC_Game0_XiuQiu_TT tc_comp;
    private void Start()
    {
        entryButton.SetL_ClickAction(()=> {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }
    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerTask(this);
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        tc_comp.obj_Close.GetComponent<Button>().interactable = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.obj_Close.GetComponent<Button>().interactable = true;
    }
}
