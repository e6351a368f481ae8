/*
 * Runs a task where the player finds four items. A click on the trigger element starts the task
 * only when the collect box accepts it. The task then builds a progress text, opens a chat bubble
 * and registers the item clicks through InitATItem. Each item click bumps the shared progress and
 * a per-item counter in count_ele, rebuilds the text and refreshes the bubble. The task completes
 * once nowCount reaches a nonzero setCount.
 */
using DG.Tweening;
using UnityEngine;
//黑白面人儿任务-判断使用有没有
public class AT_IssueTask_BJMRL_BJ : AT_IssueTask
{
    /// <summary>
    /// One counter per item, indexed by clickItemIndex (0 to 3). SetStr shows each one as "n/1".
    /// </summary>
    int[] count_ele = new int[4];
    protected override void ClickTriggerEle()
    {
        // isChatAni stays true until the bubble's callback clears it, so clicks during the
        // animation are dropped.
        if (isChatAni)
            return;

        isChatAni = true;
        if (!isTaskTrigger)
        {
            // A false return means the collect box refused the task, and FailToCLick runs instead.
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                // SetStr runs before ShowChat so that the first bubble already shows every count
                // as 0/1.
                SetStr();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, false, ChatOffset.mid);
                //额外注册找完的功能
                InitATItem();
            }
            else
                FailToCLick();
            return;
        }

        // Once the task is running, later trigger clicks only re-show the existing bubble.
        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        // The per-item counter must be bumped before SetStr so the refreshed text includes this
        // click.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        //终止条件
        if (nowCount == setCount && setCount != 0)
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }

    private void SetTaskInfo(int index)
    {
        // There is no bounds check, so a clickItemIndex outside 0 to 3 would throw.
        count_ele[index]++;
    }

    private void SetStr()
    {
        string s = HCUtils.AddRichColor((count_ele[0]) + "/" + 1, "8C1111");
        string w = HCUtils.AddRichColor((count_ele[1]) + "/" + 1, "8C1111");
        string b = HCUtils.AddRichColor((count_ele[2]) + "/" + 1, "8C1111");
        string a = HCUtils.AddRichColor((count_ele[3]) + "/" + 1, "8C1111");

        // The text uses slots in the order 1, 0, 3, 2, not in array order.
        triggerChatStr = "我的捏面人的一些材料\n用完了，帮我找一下吧\n，我需要面粉" + w + "、糯米\n粉" + s + "、甘油" + a + "和澄面" + b + "。";
    }
}
