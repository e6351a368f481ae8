/*
 * Issue task that links ele_SJGL to mini-game panel 1 and keeps the game controller's isGameOver
 * and isCanCLose flags in step with the task's life cycle.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task1_SJGL_TW : AT_IssueTask
{
    public ElementContent ele_SJGL;
    public Game1_SJGL_Control_TW gameTC;
    public override void Awake()
    {
        base.Awake();
        ele_SJGL.SetL_ClickAction(EnterScene);
    }
    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        // Items become clickable and the game restarts only when the base call actually triggered
        // the task.
        if (!isTaskTrigger) return;
        gameTC.SetItemClickState(true);
        gameTC.isGameOver = false;
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        gameTC.isGameOver = true;
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        gameTC.isGameOver = true;
        // After completion the controller may not close; TaskGot allows closing again.
        gameTC.isCanCLose = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        gameTC.isCanCLose = true;
    }

    /// <summary>
    /// 进入场景
    /// </summary>
    private void EnterScene()
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
    }
}
