/*
 * Drives a treasure-chest task whose two interactables stay hidden until the task is triggered.
 * Clicking the code scroll swaps the scroll visuals. Clicking the chest opens game panel 2, and
 * OpenBaoXiang shows the chest opened and completes the task. If achievement 13 is already
 * complete when the level loads, the chest is shown opened.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_TSC_LJS : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_baoxiang;
    public ElementContent elementContent_mima;
    public TC_Game2_TSC_LJS tC_Game2_TSC_LJS;
    public GameObject[] baoxiang;
    public GameObject[] tiaofu;
    void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() => 
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[13])
            {
                HCUtils.Hide(baoxiang[0]);
                HCUtils.Show(baoxiang[1]);
            }
        });
        HCUtils.Hide(elementContent_baoxiang.gameObject);
        HCUtils.Hide(elementContent_mima.gameObject);
        elementContent_mima.AddL_ClickAction(() =>
        {
            ClickHengFu();
        });
        elementContent_baoxiang.AddL_ClickAction(() =>
        {
            
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    /// <summary>
    /// tiaofu[0] is replaced by tiaofu[1] and tiaofu[2].
    /// </summary>
    void ClickHengFu() 
    {
        HCUtils.Hide(elementContent_mima.gameObject);
        HCUtils.Hide(tiaofu[0]);
        HCUtils.Show(tiaofu[1]);
        HCUtils.Show(tiaofu[2]);
    }
    /// <summary>
    /// Hides the chest interaction so it cannot reopen the panel. It then switches baoxiang[0] to
    /// the opened state with baoxiang[2] and completes the task.
    /// </summary>
    public void OpenBaoXiang() 
    {
        HCUtils.Hide(elementContent_baoxiang.gameObject);
        HCUtils.Hide(baoxiang[0]);
        HCUtils.Show(baoxiang[1]);
        HCUtils.Show(baoxiang[2]);
        CompleteTask(Vector3.zero);
    }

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
                HCUtils.Show(elementContent_baoxiang.gameObject);
                HCUtils.Show(elementContent_mima.gameObject);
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
    /// baoxiang[2] stays visible only from opening until the task is collected.
    /// </summary>
    public override void TaskGot()
    {
        base.TaskGot();
        HCUtils.Hide(baoxiang[2]);
    }

    

    /// <summary>
    /// Closes game panel 2 if it is open and hides the chest interaction and the skip button. This
    /// leaves nothing that could finish the timed-out task.
    /// </summary>
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();

        if (tC_Game2_TSC_LJS.isInOpen)
        {
            tC_Game2_TSC_LJS.CloseWindow();
        }
        HCUtils.Hide(elementContent_baoxiang.gameObject);

        if (tC_Game2_TSC_LJS.skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(tC_Game2_TSC_LJS.skipButton.gameObject);
        }
    }
}
