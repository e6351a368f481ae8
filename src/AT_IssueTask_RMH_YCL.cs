/*
 * Runs a persistence task. The first click on the trigger element starts it. Each later click
 * advances nowCickCount, flashes the next line from countInfo, and on the fourth extra click
 * completes the task instead of replaying the chat.
 */
using UnityEngine;
using DG.Tweening;
using HyBrid;

public class AT_IssueTask_RMH_YCL : AT_IssueTask
{
    /// <summary>
    /// Indexed by nowCickCount through GetChatStr. Entry 0 goes with the opening chat, and entries
    /// 1 to 4 go with the follow-up clicks.
    /// </summary>
    private string[] countInfo = new string[]
    {
        "",
        "再等等，就快到你了",
        "三顾茅庐的精神实在难得，但还是要等等",
        "前面客人的作品，马上就好了！",
        "既然你这么坚持不懈，那就给你吧。"
    };

    private int nowCickCount = 0;

    public override void InitTask()
    {
        base.InitTask();
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        else
        {
            isChatAni = true;
        }

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                // The count is reset when the task starts, so the opening chat uses entry 0.
                nowCickCount = 0;
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, ChatOffset.left);
            }
            else
            {
                Debug.Log("背包满了稍等再来!");
                FailToCLick();
            }
        }
        else
        {
            nowCickCount++;
            
            // The count has already been incremented, so this shows the new line. On the fourth
            // extra click that is entry 4, shown just before completion.
            chatModel.FlashChatStr(GetChatStr(), string.Empty, true);
            Debug.Log(nowCickCount);
            // Completion returns without ReShowChat, so isChatAni is not cleared on this path.
            if (nowCickCount >= 4)
            {
                CompleteTask(Vector3.zero);
                return;
            }
            
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override string GetChatStr()
    {
        return countInfo[nowCickCount];
    }
}
