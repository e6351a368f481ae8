/*
 * Runs an item hunt whose NPC line shows two tallies, each out of 5. Items with index below 5 feed
 * the first tally and the rest feed the second. SetStr rebuilds the line before the opening chat
 * and after each collected item, while overall progress and completion use the base nowCount and
 * setCount.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_LSD_NX : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                // Builds the line before ShowChat so the opening chat shows both tallies at 0/5.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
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
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        // The tally and line are updated before FlashChatStr, so e.g. collecting item 7 shows the
        // second tally as 1/5.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Per-type tallies: [0] counts items 0–4 and [1] counts the rest.
    /// </summary>
    int[] count_ele = new int[2];
    void SetTaskInfo(int index)
    {
        if (index < 5)
        {
            count_ele[0]++;
        }
        else
        {
            count_ele[1]++;
        }
    }

    void SetStr()
    {
        // Totals are fixed at 5. The second tally (poplarStr) is placed first in the line.
        string tamariskStr = HCUtils.AddRichColor(count_ele[0] + "/" + 5, "8C1111");
        string poplarStr = HCUtils.AddRichColor(count_ele[1] + "/" + 5, "8C1111");

        triggerChatStr = "听说胡杨" + poplarStr + "，红\n柳"  + tamariskStr + "对保护环境\n有很好的效果。" ;
    }
}
