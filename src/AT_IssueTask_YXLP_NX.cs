/*
 * Extends the trigger click with a second NPC exchange and an element that opens game panel 1.
 * After the task starts, npc2 is given npcChat[0] and speaks after one second. At 2.2 seconds, if
 * the main chat is still animating, it is closed and reopened with npcChat[1] and the element
 * becomes clickable. Completion disables the element and restores npc2's original line.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_YXLP_NX : AT_IssueTask
{
    [Space(20)]
    public ChatElement npc2;

    public ElementContent elementContent;

    /// <summary>
    /// Needs at least two entries: [0] for npc2 and [1] for the trigger NPC's follow-up.
    /// </summary>
    public string[] npcChat;

    /// <summary>
    /// npc2's line from before the task, put back on completion.
    /// </summary>
    string npc2StartChat;

    private void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
                // Returning here leaves npc2 untouched when the collect box refuses the task.
                return;
            }
            npc2StartChat = npc2.chatStr;

            npc2.Init_Chat(1,true, npcChat[0]);

            HCUtils.TimeTween(1f,null,() =>
            {
                npc2.ClickChat();
            });
            HCUtils.TimeTween(2.2f,null,() =>
            {
                // The switch to npcChat[1] and the enabling of elementContent happen only if the
                // main chat is still animating at this moment.
                if (isChatAni)
                {
                    chatModel.EndChat(() =>
                    {
                        triggerChatStr = npcChat[1];
                        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
                        isChatAni = true;
                        chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
                        elementContent.SetBoxState(true);
                    });
                }
            });
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        elementContent.SetBoxState(false);
        npc2.Init_Chat(0,true, npc2StartChat);
    }
}
