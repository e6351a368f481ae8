/*
 * Runs a multi-stage task. An accepted trigger click starts the task, shows the bubble and reveals
 * a shop element. Clicking that element opens game panel 2, 3 or 4, chosen by the two stage flags
 * in tcOver. On timeout the task marks itself failed, closes whichever of its three mini-game
 * panels is open and hides the shop element. ReShow lets stage code put up one of two fixed
 * messages.
 */
using DG.Tweening;
using UnityEngine;

//景泰蓝任务-SDK判断
public class AT_IssueTask_JTL_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_JTL;
    public TC_Game2_JTLHZ_BJ tC_Game2_JTLHZ_BJ;
    public TC_Game2_JTLDL_BJ tC_Game2_JTLDL_BJ;
    public TC_Game2_JTLPT_BJ tC_Game2_JTLPT_BJ;

    [HideInInspector]
    public bool taskIsFail;

    /// <summary>
    /// Messages for ReShow, indexed 0 and 1.
    /// </summary>
    public string[] chatStr = new string[] { "真棒！完成了第一步，接下来点击店铺继续下一步掐丝吧。", "你看起来蛮有天赋的嘛，要来上班吗？接下来是点蓝，继续点击店铺吧。" };

    //GameSDK使用
    [HideInInspector]
    public bool[] tcOver = new bool[2];

    private void Start()
    {
        elementContent_JTL.AddL_ClickAction(() =>
        {
            // With neither flag set, panel 2 opens. With only the first flag set, panel 3 opens.
            // With both set, panel 4 opens.
            if (!tcOver[0] && !tcOver[1])
                LevelSceneMananger.Instance.Click_OpenGamePanel(2);
            else if (tcOver[0] && !tcOver[1])
                LevelSceneMananger.Instance.Click_OpenGamePanel(3);
            else if(tcOver[0] && tcOver[1])
                LevelSceneMananger.Instance.Click_OpenGamePanel(4);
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, true, ChatOffset.mid);
                HCUtils.Show(elementContent_JTL.gameObject);
            }
            else
                FailToCLick();
            
            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }


    //失败后关闭所有小面板
    public override void TaskTimeOut()
    {
        // The base timeout runs first. taskIsFail is then set so other code can see the failure.
        base.TaskTimeOut();
        taskIsFail = true;

        // The HZ and PT panels are closed, while the DL panel runs its own GameFail.
        if(tC_Game2_JTLDL_BJ.isInOpen)
            tC_Game2_JTLDL_BJ.GameFail();
        if (tC_Game2_JTLPT_BJ.isInOpen)
            tC_Game2_JTLPT_BJ.CloseWindow();
        if (tC_Game2_JTLHZ_BJ.isInOpen)
            tC_Game2_JTLHZ_BJ.CloseWindow();

        HCUtils.Hide(elementContent_JTL.gameObject);
    }

    public void ReShow(int index)
    {
        // This needs chatModel, which is only set once the trigger click has been accepted.
        chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[index], GetChatStr(), () => isChatAni = false, true, ChatOffset.mid);
    }
}
