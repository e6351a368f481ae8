/*
 * Ties an issue task to the TC_Game0_GJT_LJS mini-game. Accepting the trigger starts the game and
 * sets isTrrggerTask, while timeout and completion both clear that flag. Completion disables the
 * game's close button, and TaskGot makes it usable again.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_MDC_LJS : AT_IssueTask
{
    [Space(20)]
    public TC_Game0_GJT_LJS tC_Game0_GJT_LJS;


    /// <summary>
    /// Public so other code can tell whether the mini-game is currently part of an active task.
    /// </summary>
    [HideInInspector]
    public bool isTrrggerTask = false;
    /// <summary>
    /// On the first accepted click, InitATItem runs before the mini-game starts. Later clicks only
    /// replay the chat.
    /// </summary>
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

                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, "", () => { isChatAni = false; }, true, ChatOffset.mid);

                InitATItem();
                tC_Game0_GJT_LJS.StartGame();
                isTrrggerTask = true;
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }


    /// <summary>
    /// Hides the game's skip button if it is still showing, so the timed-out game cannot be
    /// skipped.
    /// </summary>
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();

        isTrrggerTask = false;
        if (tC_Game0_GJT_LJS.skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(tC_Game0_GJT_LJS.skipButton.gameObject);
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        tC_Game0_GJT_LJS.obj_Close.GetComponent<Button>().interactable = false;
        isTrrggerTask = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();

        tC_Game0_GJT_LJS.obj_Close.GetComponent<Button>().interactable = true;
    }
}
