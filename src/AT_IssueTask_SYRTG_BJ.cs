/*
 * Runs a task whose click element starts with its box off and is switched on only after an
 * accepted trigger click. Clicking it turns the box off again and opens game panel 6. On timeout
 * the task closes the mini-game window if it is open and hides the element.
 */
using DG.Tweening;
using UnityEngine;

//识银任铜钢判断
public class AT_IssueTask_SYRTG_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_SYRTG;
    public TC_Game4_SYRTG_BJ tC_Game4_SYRTG_BJ;

    private void Start()
    {
        // The box is off at start so the element can't open the panel before the task is accepted.
        elementContent_SYRTG.SetBoxState(false);
        elementContent_SYRTG.AddL_ClickAction(() =>
        {
            // The box goes off again on click, so each opening needs the box to be switched back
            // on.
            elementContent_SYRTG.SetBoxState(false);
            LevelSceneMananger.Instance.Click_OpenGamePanel(6);
        });
    }

    //失败后关闭所有小面板
    public override void TaskTimeOut()
    {
        // The base timeout runs before the window is closed and the element hidden.
        base.TaskTimeOut();

        if (tC_Game4_SYRTG_BJ.isInOpen)
            tC_Game4_SYRTG_BJ.CloseWindow();

        HCUtils.Hide(elementContent_SYRTG.gameObject);
    }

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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, true, ChatOffset.mid);

                elementContent_SYRTG.SetBoxState(true);

            }
            else
                FailToCLick();

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }
}
