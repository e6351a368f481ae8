/*
 * Runs a task whose accepted trigger click starts the task, shows the bubble and opens the linked
 * mini-game's bubbles. The mini-game's close button is disabled on completion and enabled again in
 * TaskGot.
 */
using DG.Tweening;
using UnityEngine;

//掌灵-手影影 SDK逻辑
public class AT_IssueTask_ZLYYY_BJ : AT_IssueTask
{

    [Space(20)]
    public TC_Game1_NC_BJ tC_Game1_NC_BJ;

    private void Start()
    {
    }

    //起泡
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

                // The mini-game bubbles open only after the collect box accepts the task.
                tC_Game1_NC_BJ.OpenPaoPao();
            }
            else
                FailToCLick();
            return;
        }
        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // The base completion runs before the close button is disabled.
        base.CompleteTask(completePos);

        //防止玩家在成功后点不点成功界面直接回到首页
        tC_Game1_NC_BJ.obj_Close.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        // TaskGot re-enables the button that completion turned off.
        tC_Game1_NC_BJ.obj_Close.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }
}
