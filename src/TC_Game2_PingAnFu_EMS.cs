using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 平安符小游戏面板：任务接下后点击平安符，平安符收起，任务完成
/// </summary>
public class TC_Game2_PingAnFu_EMS : BaseGamePanel
{
    [Space(20)]
    public Button pinganfu;

    private AT_IssueTask_PAF_EMS issueTask;
    private bool isOpenTask;

    private void Start()
    {
        pinganfu.onClick.AddListener(() =>
        {
            if (!isOpenTask)
            {
                return;
            }
            isOpenTask = false;
            HCUtils.Hide(pinganfu.gameObject);
            issueTask.CompleteTask(Vector3.zero);
        });
    }

    public void TiggerTask(AT_IssueTask_PAF_EMS task)
    {
        issueTask = task;
        isOpenTask = true;
    }
}
