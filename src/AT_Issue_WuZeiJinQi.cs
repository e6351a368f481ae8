/*
 * Binds the entry to open game panel 3 as soon as the task is initialised, and hands this task to
 * the panel when its items are set up. ShowChat fetches a chat model, sets chatStrDuringTime to 3
 * and clears isChatAni when the chat ends; ChatEnd closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_Issue_WuZeiJinQi : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game3_WZJQ_LS tc_comp;
    public override void InitTask()
    {
        base.InitTask();
        entry.SetL_ClickAction(delegate()
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame(this);
    }

    public void ChatEnd()
    {
        chatModel.EndChat();
    }
    public void ShowChat()
    {
        chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
        chatModel.chatStrDuringTime = 3;
        chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
    }
}
