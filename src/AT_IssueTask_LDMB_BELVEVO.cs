/*
 * Handles clicks on the task NPC. The first click the collect box accepts starts the task, opens
 * the chat and arms the items, while a refused click calls FailToCLick. Once the task has started,
 * each click reshows the chat.
 */
using DG.Tweening;

public class AT_IssueTask_LDMB_BELVEVO : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // The 7-character line limit is set before ShowChat, so the first display already
                // uses it.
                chatModel.oneLineMaxStrCount = 7;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
            {
                isChatAni = false;
            });
        }
    }
}
