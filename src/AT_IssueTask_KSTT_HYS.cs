/*
 * Runs a five-lamp task. Clicking element i (0–4) lights lamp i for delayTime[i] seconds (2, 1, 2,
 * 1, 3); during that time its box is off and isYes[i] is true. Clicking element 5 checks the
 * lamps: the task completes only if all five are lit at that moment. Otherwise a fail window leads
 * to a retry or a manual fail. ClickTriggerEle follows the shared trigger flow but widens chat
 * lines to 15 characters.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_KSTT_HYS : AT_IssueTask
{
    [Space(20)]
    public GameObject[] lightIma;
    public GameObject[] unLightIma;
    private bool[] isYes;
    private float[] delayTime = new float[] { 2, 1, 2, 1, 3 };

    public override void InitTask()
    {
        base.InitTask();
        // Rebuilt on each InitTask, with one flag per lamp to match lightIma and delayTime.
        isYes = new bool[5];
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry while a chat animation plays; the chat's completion callback
        // clears it.
        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            // The collect box decides whether this task may start. When it refuses, FailToCLick
            // runs instead.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.oneLineMaxStrCount=15;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                 {
                     isChatAni = false;
                 }
                    , true, chatOffset);

                // Items get their click actions only after the task has been accepted.
                InitATItem();
            }
            else
            {
                FailToCLick();
                return;
            }
        }
        else
        {
            // Later clicks on the trigger only replay the existing chat.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == 5)
            IsGameOver();
        else
        {
            int temp = clickItemIndex;

            // Example: clicking element 4 and then element 1 within a second leaves both lit,
            // since 4 stays on for 3 s and 1 for 1 s. Lamps 1 and 3 must be clicked within one
            // second before element 5.
            HCUtils.TimeTween(delayTime[temp], () =>
            {
                HCUtils.Show(lightIma[temp]);
                ATelements[temp].ElementContent.SetBoxState(false);
                isYes[temp] = true;
            },
            () =>
            {
                HCUtils.Hide(lightIma[temp]);
                ATelements[temp].ElementContent.SetBoxState(true);
                isYes[temp] = false;
            });
        }
    }

    private void IsGameOver()
    {
        // Any unlit lamp fails the check and returns before completion.
        for (int i = 0; i < isYes.Length; i++)
        {
            if (!isYes[i])
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameFail, "再来试一次，这次一定行！", achievementID);
                },
                    "顺序不正确哦~", achievementID);
                return;
            }
        }

        // Removing all click actions stops lamp clicks from changing state after success.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.RmL_AllAction();
        }
        CompleteTask(Vector3.zero);
    }

    private void GameAgain()
    {
    }

    private void GameFail()
    {
        TaskManualFail();
    }
}
