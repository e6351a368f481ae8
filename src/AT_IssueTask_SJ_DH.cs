/*
 * Starts a task from its trigger with a chat, which stays up longer while a guide flag is unset.
 * When the task completes or closes, the DH level manager is told to run its guide steps. HideChat
 * and ClickTriggerTask let other code end the chat or act as a trigger click.
 */
using CustomExtension;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_SJ_DH : AT_IssueTask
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
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // Until the isEnterDHThird guide flag is set, this first chat uses a 10-second
                // duration.
                if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
                {
                    chatModel.chatStrDuringTime = 10f;
                }
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr,
                GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                // Restored to 3 once ShowChat returns.
                chatModel.chatStrDuringTime = 3f;
                InitATItem();
                return;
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
    public void HideChat()
    {
        if(chatModel != null)
        {
            chatModel.EndChat();
        }
        // Cleared even when no chat exists, so the isChatAni guard does not block the next trigger
        // click.
        isChatAni = false;
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        ((MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH)).StartGuideSuccSJ();
    }
    public override void CloseTask()
    {
        base.CloseTask();
        ((MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH)).StartGuideEndSJ();
    }
    public void ClickTriggerTask()
    {
        ClickTriggerEle();
    }
}
