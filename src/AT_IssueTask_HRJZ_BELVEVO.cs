/*
 * Runs a hand-off chain. Element 0 first says the toy has moved on, and clicking it makes element
 * 1 offer the toy. Clicking element 1 reveals element 2, whose click completes the task. The own
 * chat texts of elements 0 and 1 are saved when the items are armed and put back on completion or
 * timeout.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_HRJZ_BELVEVO : AT_IssueTask
{
    /// <summary>
    /// Replacement lines for elements 0 and 1 during the task, in that order.
    /// </summary>
    private string[] valueStr = new string[] { "玩具吗？已经不在我这里了，我给了戴帽子的同学。", "是这个玩具吗？给你。" };

    /// <summary>
    /// Holds the own chatStr of elements 0 and 1, captured in InitATItem so CompleteTask and
    /// TaskTimeOut can restore it.
    /// </summary>
    private string[] setStr = new string[] { "", "" };

    /// <summary>
    /// isClick[0] is set by the first click on element 0 and isClick[1] by the first click on
    /// element 1; element 1's step runs only after element 0's.
    /// </summary>
    private bool[] isClick= new bool[2];
    [Space(20)]
    public GameObject showObj;
    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Hide(showObj);
    }

    protected override void InitATItem()
    {
        // Every element gets local Z -4 and an active box, but only element 0 gets a click action
        // here.
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].ElementContent.SetBoxState(true);
        }
        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;

        ATelements[0].Init_Chat(true, valueStr[0]);
        ((AT_TaskItem_HRJZ_BELVEVO)ATelements[0]).ChangeClickChatColor(1);
        ATelements[0].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(0); });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == 0 && !isClick[0])
        {
            ATelements[1].Init_Chat(true, valueStr[1]);
            ((AT_TaskItem_HRJZ_BELVEVO)ATelements[1]).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(1); });
            isClick[0] = true;
        }
        else if(clickItemIndex == 1 && isClick[0] && !isClick[1])
        {
            ATelements[2].gameObject.SetActive(true);
            ATelements[2].ElementContent.SetL_ClickAction(() =>
            {
                ATelements[2].ElementContent.SetBoxState(false);
                ATelements[2].TaskMoveUp(Vector3.zero);
                CompleteTask(Vector3.zero);
                // Element 2's click resets every element's chat colour, so every element must be
                // an AT_TaskItem_HRJZ_BELVEVO for the cast to succeed.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ((AT_TaskItem_HRJZ_BELVEVO)ATelements[i]).ChangeClickChatColor(0);
                }

            });
            isClick[1] = true;
        }

    }

    /// <summary>
    /// Does not call the base completion: it marks the end, reports achievementID to the collect
    /// box, ends the chat, gives the NPC a closing line and restores the saved chats.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
            chatModel.EndChat();
        triggerEle.TaskEnd(true, "下次再来帮我把！");
        ATelements[0].Init_Chat(true, setStr[0]);  
        ATelements[1].Init_Chat(true, setStr[1]);     
    }

    /// <summary>
    /// After the base timeout, restores the saved chats and turns off element 2's box.
    /// </summary>
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].ElementContent.SetBoxState(false);
    }
}
