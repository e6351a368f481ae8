/*
 * Runs a task whose accepted trigger click starts the task, shows the bubble and enables two
 * buttons in the linked mini-game. A separate element opens game panel 0. The mini-game's close
 * button is disabled on completion and enabled again in TaskGot.
 */
using DG.Tweening;
using UnityEngine;

//铃儿摆摆任务-SDK逻辑
public class AT_IssueTask_LYBB_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_lybb;
    public TC_Game0_TST_BJ tC_Game0_TST_BJ;

    private void Start()
    {
        // This handler is registered at start with no task-state check.
        elementContent_lybb.AddL_ClickAction(() => 
        {
            LevelSceneMananger.Instance.Click_OpenGamePanel(0);
        });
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false,true,chatOffset);

                // The mini-game's start buttons only become usable once the task is accepted.
                tC_Game0_TST_BJ.tiaotaichufa[0].interactable = true;
                tC_Game0_TST_BJ.tiaotaichufa[1].interactable = true;
            }
            else
                FailToCLick();
            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        //防止玩家在成功后点不点成功界面直接回到首页
        tC_Game0_TST_BJ.obj_Close.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    public override void TaskGot()
    {
        // The close button is re-enabled only after the base TaskGot has run.
        base.TaskGot();
        tC_Game0_TST_BJ.obj_Close.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }
}
