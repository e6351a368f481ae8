/*
 * Runs a single-choice task with a target count of 1. Element 4 is the only right answer: it
 * updates the chat and the collect box count, then completes the task. Any other element opens the
 * fail window, which ends in TaskManualFail.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MZLT_HYS : AT_IssueTask
{
    public override void InitTask()
    {
        base.InitTask();
        setCount = 1;
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (clickItemIndex == 4)
        {
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);

            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);

            if (isEleShowEffect)
                ATelements[clickItemIndex].ShowEffect();

            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

            CompleteTask(Vector3.zero);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> 
            {
                TaskManualFail();
            }
            , "蒙丹的骆驼和他脸型很像", achievementID);
        }

        // Every box is switched off on either outcome, so only one pick is allowed.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
