/*
 * Runs a chain task where five items must be clicked in order 0 through 4. InitATItem saves each
 * item's own bubble text, gives item 0 a chain line and a coloured bubble, and registers only item
 * 0's click. Each correct click gives the next item its chain line, its colour and its click
 * handler. The last click resets all colours and completes the task after one second. Completion
 * and timeout both put the saved texts back.
 */
using DG.Tweening;
using UnityEngine;

//老北京布鞋任务-自身逻辑
public class AT_IssueTask_LBJBX_BJ : AT_IssueTask
{
    /// <summary>
    /// Chain lines, shown one per item by index.
    /// </summary>
    private string[] personStr = { "广场遛鸟的李大爷送我的好鞋。", "大楼上的蜘蛛人儿子给买的。", "广场上跳舞的我妈，给我带的。", "旁边《老北京布鞋》去买一双吧，穿着可舒服了。", "舒适透气的老北京布鞋，小伙儿来一双吗？" };
    /// <summary>
    /// Holds each item's original chatStr so it can be restored.
    /// </summary>
    private string[] setStr = { "", "", "", "", "" };
    /// <summary>
    /// Index of the only item whose click counts next.
    /// </summary>
    private int chainIndex = 0;

    private void Start()
    {
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Each item is moved to local z -4 and its click box is enabled.
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].ElementContent.SetBoxState(true);
        }

        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        setStr[2] = ATelements[2].chatStr;
        setStr[3] = ATelements[3].chatStr;
        setStr[4] = ATelements[4].chatStr;

        //初始化第一个气泡
        ATelements[0].Init_Chat(true, personStr[0]);
        ((AT_TaskItem_LBJBX_BJ)ATelements[0]).ChangeClickChatColor(1);

        chainIndex = 0;
        ATelements[0].ElementContent.AddL_ClickAction(() => ClickAchieveItem(0));
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Clicks out of order are ignored. For example, after item 0 is clicked chainIndex is 1,
        // so a click on item 3 returns without effect.
        if (clickItemIndex != chainIndex)
            return;
        chainIndex++;

        if (clickItemIndex == 0)
        {
            // Each step registers the next item's handler only now, so items after it can't join
            // the chain early.
            ATelements[1].Init_Chat(true, personStr[1]);
            ((AT_TaskItem_LBJBX_BJ)ATelements[1]).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() => ClickAchieveItem(1));
        }

        if (clickItemIndex == 1)
        {
            ATelements[2].Init_Chat(true, personStr[2]);
            ((AT_TaskItem_LBJBX_BJ)ATelements[2]).ChangeClickChatColor(1);
            ATelements[2].ElementContent.AddL_ClickAction(() => ClickAchieveItem(2));
        }

        if (clickItemIndex == 2)
        {
            ATelements[3].Init_Chat(true, personStr[3]);
            ((AT_TaskItem_LBJBX_BJ)ATelements[3]).ChangeClickChatColor(1);
            ATelements[3].ElementContent.AddL_ClickAction(() => ClickAchieveItem(3));
        }

        if (clickItemIndex == 3)
        {
            ATelements[4].Init_Chat(true, personStr[4]);
            ((AT_TaskItem_LBJBX_BJ)ATelements[4]).ChangeClickChatColor(1);
            ATelements[4].ElementContent.AddL_ClickAction(() => ClickAchieveItem(4));
        }

        if (clickItemIndex == 4)
        {
            // Colours reset at once, while CompleteTask waits one second.
            HCUtils.TimeTween(1, null, () =>
            {
                CompleteTask(Vector3.zero);
            });

            for (int i = 0; i < ATelements.Count; i++)
                ((AT_TaskItem_LBJBX_BJ)ATelements[i]).ChangeClickChatColor(0);
        }
    }

    //还原箭头里的字符
    public override void CompleteTask(Vector3 completePos)
    {
        // The saved texts replace the chain lines once the base completion has run.
        base.CompleteTask(completePos);
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
        ATelements[4].Init_Chat(true, setStr[4]);
    }

    public override void TaskTimeOut()
    {
        // The same restore runs on timeout, so a failed chain leaves no chain lines behind.
        base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
        ATelements[4].Init_Chat(true, setStr[4]);
    }
}
