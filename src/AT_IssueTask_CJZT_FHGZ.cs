using UnityEngine;

/// <summary>
/// 0号小游戏面板里的寻物任务：入口随时打开面板，接下任务后物品可收集，看广告可跳过
/// </summary>
public class AT_IssueTask_CJZT_FHGZ : AT_IssueTask
{
    [Space(20)]
    public ElementContent entryButton;

    public bool isTriggerTask
    {
        // This is true only between accepting and finishing the task.
        get { return isTaskTrigger && !isTaskEnd; }
    }

    private void Start()
    {
        entryButton.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    /// <summary>
    /// 跳过：剩下未收集的物品全部收集
    /// </summary>
    public void Skip()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // An enabled collider marks an uncollected item. Each one goes through the normal
            // click path, so counting and completion run as for a tap.
            if (ATelements[i].ElementContent.Box2D.enabled)
            {
                ClickAchieveItem(i);
            }
        }
    }
}
