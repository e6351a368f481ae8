using UnityEngine;

/// <summary>
/// 内蒙找物任务：点击物品只计数，物品(AT_TaskItem_NMG)回调 CheckResult 时集齐才完成任务
/// </summary>
public class AT_BaseTask_MGW_NMG : AT_TaskBase
{
    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_NMG)ATelements[i]).InitData(this);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (!isTaskTrigger)
        {
            // The first click triggers the task only if the collect box accepts it. If refused,
            // the item stays clickable.
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                TriggerTask();
                AddTaskInfo();
            }
            else
                FailToCLick();
        }
        else
        {
            // After triggering, each click disables the item and counts it. Completion is left to
            // CheckResult.
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        }
    }

    public void CheckResult()
    {
        // The setCount != 0 check stops an empty task from completing and from indexing element
        // -1. The completion effect anchors at the last element's chat position.
        if (isTaskTrigger && !isTaskEnd && nowCount == setCount && setCount != 0)
        {
            isTaskEnd = true;
            CompleteTask(ATelements[setCount - 1].ChatPos.position);
        }
    }
}
