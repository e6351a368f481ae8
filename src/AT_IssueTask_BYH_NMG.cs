/*
 * Tracks a find-the-items task. Correct picks reveal completeItems children one at a time, and any
 * child under others is a wrong pick. On Start, if entry 7 of the completion info is set, every
 * completeItems child is shown and gameOver is set. The first wrong pick fails the task, opens the
 * fail window and shows a bubble over the clicked item. After that, and after completion, wrong
 * picks do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_BYH_NMG : AT_IssueTask
{
    public Transform completeItems;

    public Transform others;

    private bool gameOver;

    /// <summary>
    /// Count of revealed children, used as the index of the next one.
    /// </summary>
    private int totalNum;

    private void Start()
    {
        var aTAchieveIsCompleteInfo = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
        if (aTAchieveIsCompleteInfo[7])
        {
            for (int i = 0; i < completeItems.childCount; i++)
            {
                HCUtils.Show(completeItems.GetChild(i));
            }
            gameOver = true;
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        SetEvent();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        // Children are revealed in hierarchy order, one per call, so completeItems needs a child
        // for every pick that reaches here.
        HCUtils.Show(completeItems.GetChild(totalNum));
        totalNum++;
    }

    private void SetEvent()
    {
        for (int i = 0; i < others.childCount; i++)
        {
            // item is local to the loop body, so each handler keeps its own item.
            AT_TaskItem item = others.GetChild(i).GetComponent<AT_TaskItem>();
            item.ElementContent.SetBoxState(true);
            item.ElementContent.SetL_ClickAction(delegate
            {
                if (!gameOver)
                {
                    TaskManualFail();
                    gameOver = true;
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null, "注意老板的鞋子长什么样！", achievementID);
                    NormalChatModel normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                    normalChatModel.chatStrDuringTime = 2f;
                    normalChatModel.SetCutTextState(true);
                    normalChatModel.ShowChat(item.ChatPos.position, "看清楚是这个样子吗？", delegate (NormalChatModel mod)
                    {
                        mod.InPool();
                    }, null, 1, item.chatOffset);
                }
            });
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // Setting gameOver after completion keeps later wrong picks from failing the task.
        gameOver = true;
    }

    public override void TaskGot()
    {
        base.TaskGot();
    }
}
