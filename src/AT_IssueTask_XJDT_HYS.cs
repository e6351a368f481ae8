/*
 * Gates the task on aTBaseMananger.isAcieveFinish[9]. Until that entry is true, closCloth is
 * shown, every task element is hidden, only the trigger chat text is set, and base.InitTask is
 * skipped. Once it is true, base init runs, element 2 is shown and chatElement becomes clickable.
 * Among the items, only element 2 completes the task and reveals bu; any other opens a fail window
 * with an empty message.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_XJDT_HYS : AT_IssueTask
{
    [Space(20)]
    public ATBaseMananger aTBaseMananger;
    public GameObject closCloth;
    public GameObject openCloth;
    public GameObject bu;
    public ChatElement chatElement;

    public override void InitTask()
    {
        // Index 9 is read from the shared manager's finished flags; this task's items stay hidden
        // until it is set.
        if (!aTBaseMananger.isAcieveFinish[9])
        {
            HCUtils.Show(closCloth);
            HCUtils.Hide(openCloth);
            for (int i = 0; i < ATelements.Count; i++)
            {
                HCUtils.Hide(ATelements[i].gameObject);
            }
            triggerEle.chatStr = "谁的琴啊，挡道我做生意了。";
        }
        else
        {
            base.InitTask();
            HCUtils.Show(ATelements[2].gameObject);
            chatElement.chatStr = "不喜欢蓝色和青色";
            chatElement.ElementContent.SetBoxState(true);
        }
        // bu stays hidden in both branches until element 2 is clicked.
        HCUtils.Hide(bu);
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            // The collect box must accept the task before the items are armed; otherwise
            // FailToCLick runs.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                 {
                     isChatAni = false;
                 }
                    , true, chatOffset);


                InitATItem();
            }
            else
            {
                FailToCLick();
                return;
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (clickItemIndex == 2)
        {
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);

            if (isEleShowEffect)
                ATelements[clickItemIndex].ShowEffect();

            HCUtils.Show(bu);
            CompleteTask(Vector3.zero);
        }
        else
        {
            ATelements[clickItemIndex].transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            // The fail window's close action is TaskManualFail, so a wrong pick ends the task.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, "", achievementID);
        }

        // All boxes go off after either outcome, which allows a single pick.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
