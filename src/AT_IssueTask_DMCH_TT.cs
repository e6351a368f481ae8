using UnityEngine;

/// <summary>
/// 插秧任务：接下任务后入口可点，打开1号插秧小游戏面板，由面板完成或失败任务
/// </summary>
public class AT_IssueTask_DMCH_TT : AT_IssueTask
{
    [Space(20)]
    public ElementContent entryButton;

    private void Start()
    {
        // The entry stays disabled until items are initialised on acceptance.
        entryButton.SetBoxState(false);
        entryButton.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        entryButton.SetBoxState(true);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // The entry is disabled again on completion or close, so panel 1 cannot be reopened.
        entryButton.SetBoxState(false);
    }

    public override void CloseTask()
    {
        base.CloseTask();
        entryButton.SetBoxState(false);
    }
}
