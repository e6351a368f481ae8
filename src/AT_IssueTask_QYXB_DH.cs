/*
 * Runs a gather task for three items. The first accepted trigger click starts the task and opens a
 * chat showing how many of each item has been found. Each item click raises that item's counter,
 * redraws the text in the open chat, and completes the task once the count reaches its target.
 * isChatAni blocks new trigger clicks while a chat is animating.
 */
using CustomExtension;
using DG.Tweening;
using UnityEngine;
public class AT_IssueTask_QYXB_DH : AT_IssueTask
{
    /// <summary>
    /// Holds one counter per item, indexed by the clicked item's index, so only indexes 0 to 2 have
    /// a slot.
    /// </summary>
    int[] count_ele = new int[3];
    void Start()
    {

    }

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
                // Built before the chat opens, so the first text reads 0/1 for all three items.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr,
                GetChatStr(), () =>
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
        // The return value is ignored here, and the call only passes the updated count to the
        // collect box.
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completes when nowCount equals setCount; a setCount of 0 never completes here.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
    void SetTaskInfo(int index)
    {
        count_ele[index]++;
    }
    void SetStr()
    {
        // Each part is count/1 wrapped in the 8C1111 rich-text colour, so it reads 1/1 after the
        // item at index 0 has been clicked once.
        string roseStr = HCUtils.AddRichColor(count_ele[0] + "/" + 1.ToString(), "8C1111");
        string cloveStr = HCUtils.AddRichColor(count_ele[1] + "/" + 1.ToString(), "8C1111");
        string jasmineStr = HCUtils.AddRichColor(count_ele[2] + "/" + 1.ToString(), "8C1111");
        triggerChatStr = "做香包的材料没有了，\n可以麻烦你帮我找一下\n吗？我需要玫瑰" + roseStr + "、丁\n香" + cloveStr + "、茉莉" + jasmineStr + "。";
    }
}
