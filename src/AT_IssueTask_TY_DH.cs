/*
 * Runs the first DH task. Its trigger opens a long first chat, and the extra element opens game
 * panel 0. Receiving the reward sets the isEnterDHFirst guide flag and re-initialises every task
 * through the DH task manager. ClickAItem exposes the base item click to other code.
 */
using CustomExtension;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AT_IssueTask_TY_DH : AT_IssueTask
{
    [Space(20)]
    public ElementContent eleContent_zhangpang1;
    [HideInInspector]
    public bool isTiggerTask;
    void Start()
    {
        eleContent_zhangpang1.AddL_ClickAction(() =>
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).Click_OpenGamePanel(0);
        });
    }

    public void ClickAItem(int clickIdx)
    {
        base.ClickAchieveItem(clickIdx);
    }
    public override void TaskGot()
    {
        base.TaskGot();
        MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst = true;
        (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).aTMananger_DH.InitAllTask();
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
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // Shown for 10 seconds; the close callback then drops the duration to 2 for later
                // chats from this model.
                chatModel.chatStrDuringTime = 10f;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr,
                GetChatStr(), () =>
                {
                    isChatAni = false;
                    chatModel.chatStrDuringTime = 2f;
                }, true, chatOffset);
                InitATItem();
                // Set only on the accepted first trigger, after the items are initialised.
                isTiggerTask = true;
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
        // Only ends the chat; a null chatModel, which happens when no trigger was ever accepted,
        // is skipped.
        if(chatModel != null)
        {
            chatModel.EndChat();
        }
    }
}
