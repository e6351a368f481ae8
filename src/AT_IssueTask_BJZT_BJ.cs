/*
 * Runs a task whose accepted trigger click starts the task, opens the chat bubble and reveals a
 * hidden element. Clicking that element opens game panel 5. Later trigger clicks only re-show the
 * bubble.
 */
using DG.Tweening;
using UnityEngine;

//智拓-Supplement
public class AT_IssueTask_BJZT_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;

    private void Start()
    {
        // The handler is registered at start, but the element can only be clicked after ShowChat
        // reveals it.
        elementContent.AddL_ClickAction(() =>
        {
            LevelSceneMananger.Instance.Click_OpenGamePanel(5);
        });
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;
        if (!isTaskTrigger)
        {
            // A false return means the collect box refused the task, and FailToCLick runs instead.
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, true, chatOffset);
                HCUtils.Show(elementContent.gameObject);
            }
            else
                FailToCLick();
            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }
}
