using UnityEngine;

/// <summary>
/// 密码锁任务：接取后点击 ele_EZJZW 打开 GameTC3（Game3_EZJZW_Control_TW），解开后完成
/// </summary>
public class AT_Task5_EZJZW_TW : AT_IssueTask
{
    public ElementContent ele_EZJZW;
    public override void Awake()
    {
        base.Awake();
        ele_EZJZW.SetL_ClickAction(EnterScene);
    }

    private void EnterScene()
    {
        // Clicks before acceptance or after the end are ignored, so panel 3 opens only while the
        // task runs.
        if (isTaskTrigger && !isTaskEnd)
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        }
    }
}
