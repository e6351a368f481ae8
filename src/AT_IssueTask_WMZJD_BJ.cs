/*
 * Runs a find task where real items sit among decoy scissors. An accepted trigger click registers
 * the real items through InitATItem and adds a handler to each decoy. A decoy click waits 0.25 s,
 * opens a challenge-fail window and then a game-again window, and the game-again window can fail
 * the task by hand. Both manual failure and completion clear the decoys' bubbles.
 */
using DG.Tweening;
using UnityEngine;
public class AT_IssueTask_WMZJD_BJ : AT_IssueTask
{
    [Header("四把假剪刀")]
    public AT_TaskItem[] fadeScissor;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, true, chatOffset);

                InitATItem();//注册功能->找齐任务

                // Decoys are registered only after the task starts. AddL_ClickAction adds a
                // handler, so each further accepted trigger would add another.
                InitFadeScissorItem();

            }
            else
                FailToCLick();
            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }

    private void FadeScissorItemAction()
    {
        HCUtils.TimeTween(0.25f, null, () =>
        {
            // The first window's callback opens the second window. GameFail goes to the second
            // window as its second callback.
            LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {

                LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(null, () => GameFail(), "这一把不是真的，那下一把一定就是", achievementID);
            }, "注意文字提示哟", achievementID);
        });
    }

    private void GameFail()
    {
        TaskManualFail();
    }

    private void InitFadeScissorItem()
    {
        for (int i = 0; i < fadeScissor.Length; i++)
            fadeScissor[i].ElementContent.AddL_ClickAction(FadeScissorItemAction);
    }

    public override void TaskManualFail()
    {
        // The base failure runs first, and then each decoy bubble is cleared.
        base.TaskManualFail();

        for (int i = 0; i < fadeScissor.Length; i++)
        {
            fadeScissor[i].Init_Chat(false, "");
        }
    }

    //还原箭头里的字符
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        for (int i = 0; i < fadeScissor.Length; i++)
        {
            fadeScissor[i].Init_Chat(false, "");
        }
    }
}
