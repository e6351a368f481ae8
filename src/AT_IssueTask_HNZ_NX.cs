/*
 * Runs an item hunt whose NPC line lists two separate tallies, each out of 3. Items with index
 * below 3 feed the first tally and the rest feed the second. SetStr rebuilds the line before the
 * opening chat and after every collected item, while overall progress and completion use the base
 * nowCount and setCount.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_HNZ_NX : AT_IssueTask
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
                // SetStr runs before ShowChat, so the opening line already shows both tallies at
                // 0/3.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false,ChatOffset.mid);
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
        // SetTaskInfo and SetStr run before FlashChatStr, so the refreshed line includes this
        // item. For example, collecting item 4 raises the second tally to 1/3.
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
    /// Per-type tallies: [0] counts items 0–2 and [1] counts all others.
    /// </summary>
    int[] count_ele = new int[2];
    void SetTaskInfo(int index)
    {
        if (index < 3)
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
        // Totals are fixed at 3 whatever setCount is. count_ele[0] goes into muttonStr and
        // count_ele[1] into steamedBunStr, which appears first in the line.
        string muttonStr = HCUtils.AddRichColor(count_ele[0] + "/" + 3, "8C1111");
        string steamedBunStr = HCUtils.AddRichColor(count_ele[1] + "/" + 3, "8C1111");

        triggerChatStr = "今天我要去给未婚\n妻家送上催妆礼，\n需要蒸馍" + steamedBunStr + "、羊\n肉" + muttonStr+ ",它们都用\n碗装起来了，帮我\n找找吧。"  ;
    }
}
