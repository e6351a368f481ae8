/*
 * Runs a three-step chat puzzle across two elements and a set of task items. Clicking the first
 * element shows its line and, on the first click only, sets up the second element's handler. Each
 * click on the second element shows the line at clickIdx and shows redPaper until clickIdx reaches
 * 2. The click after that hides redPaper, resets every element's chat and completes the task two
 * seconds later. Clicking a task item before the first element has been clicked fails the task,
 * and isOver then stops both element handlers.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_BTJZ_NMG : AT_IssueTask
{
    public GameObject redPaper;

    /// <summary>
    /// Set only on failure; both element handlers return early once it is true.
    /// </summary>
    private bool isOver;
    /// <summary>
    /// Progress counter: 0 before the first element is clicked, 1 after that, 2 after the first
    /// click on the second element; it also picks that element's line from chatStrs.
    /// </summary>
    private int clickIdx;
    /// <summary>
    /// These flags stop a second bubble from stacking while one is up; each is cleared in its
    /// bubble's close callback.
    /// </summary>
    private bool isShowEagleChat;
    private bool isShowFrogChat;
    private string[] chatStrs = new string[] {"人家刚刚是拿了红纸，可是人家不小心掉到蛙蛙的池塘里了啦。哥哥不会生气的吧？"
    , "这是人家捡到的啦，为什么要给你啦，除非你亲人家一口。", "哥哥真棒！羞羞，还给你。"};

    public AT_TaskItem_NMG[] taskItems;

    protected override void InitATItem()
    {
        ATelements[0].ElementContent.SetL_ClickAction(delegate
        {
            if (isOver)
            {
                return;
            }
            if (isShowEagleChat)
            {
                return;
            }
            isShowEagleChat = true;
            // The bubble comes from the chat pool, and its close callback returns it with InPool.
            NormalChatModel normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            normalChatModel.chatStrDuringTime = 2f;
            normalChatModel.SetCutTextState(true);
            normalChatModel.ShowChat(ATelements[0].ChatPos.position, chatStrs[0], delegate (NormalChatModel mod)
            {
                isShowEagleChat = false;
                mod.InPool();
            }, null);
            // Only the first click installs the second element's handler, so later clicks just
            // repeat the line.
            if (clickIdx == 0)
            {
                clickIdx++;
                ClickFrog();
            }
        });
        for (int i = 0; i < taskItems.Length; i++)
        {
            // itemComp is declared in the loop body, so each delegate keeps its own item.
            AT_TaskItem_NMG itemComp = taskItems[i];
            itemComp.ElementContent.SetL_ClickAction(delegate
            {
                itemComp.ClickChat();
                // A task item picked before the first element has been clicked counts as a wrong
                // pick and ends the round.
                if (clickIdx <= 0)
                {
                    isOver = true;
                    TaskManualFail();
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null, "看清楚哪个才是“鹰鹰”哦~", achievementID);
                }
            });
        }
    }

    private void ClickFrog()
    {
        ATelements[1].ElementContent.SetL_ClickAction(delegate {
            if (isOver) {
                return;
            }
            if (isShowFrogChat) {
                return;
            }
            isShowFrogChat = true;
            NormalChatModel normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            normalChatModel.chatStrDuringTime = 2f;
            normalChatModel.SetCutTextState(true);
            // Trace: the first click here has clickIdx 1, so it shows chatStrs[1], shows redPaper
            // and moves to 2. The next click shows chatStrs[2] and takes the completion branch.
            normalChatModel.ShowChat(ATelements[1].ChatPos.position, chatStrs[clickIdx], delegate (NormalChatModel mod)
            {
                isShowFrogChat = false;
                mod.InPool();
            }, null);
            if (clickIdx >= 2)
            {
                redPaper.SetActive(false);
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].Init_Chat();
                }
                // Completion is delayed by a two-second timer.
                HCUtils.TimeTween(2f, null, delegate
                {
                    CompleteTask(Vector3.zero);
                });
            }
            else
            {
                redPaper.SetActive(true);
                clickIdx++;
            }
        });
    }
}
