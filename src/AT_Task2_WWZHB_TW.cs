/*
 * Issue task where the player picks one element as the real prince. Each click is won or lost at
 * random against winProbability, with the answer shown in a chat bubble. A win moves the element
 * up, then brings the king down to kingPos and completes the task. A loss fails the attempt and
 * restores the element for another try.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task2_WWZHB_TW : AT_IssueTask
{
    /// <summary>
    /// Chance that a click wins. At 0.5, a click wins when Random.value is 0.5 or less; at 1, every
    /// click wins, since Random.value never exceeds 1.
    /// </summary>
    [Range(0, 1)]
    public float winProbability = 0.5f;
    private bool isSUc = false;

    public AT_TaskItem atTask_king;
    public Transform kingPos;

    public AT_Task6_OXJYD_TW paixu;

    /// <summary>
    /// Element chosen by the last click; the chat callbacks read it.
    /// </summary>
    private int clickIndex = -1;

    public override void TaskGot()
    {
        base.TaskGot();
        paixu.ShowAT(2);
    }
    public override void InitTask()
    {
        base.InitTask();
        // The king starts in its moved-up state until a win brings him down.
        atTask_king.TaskMoveUp(Vector3.zero, false, null);
    }
    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();

    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // isSUc is decided afresh on every click.
        isSUc = UnityEngine.Random.value <= winProbability;

        clickIndex = clickItemIndex;

        // Skips the base handling; every element's chat is cleared and the chosen element's box
        // hidden while its answer is shown.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(false);
        }
        ATelements[clickIndex].ElementContent.SetBoxState(false);
        var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        // The bubble wraps at 8 characters per line and lasts 1.5 s.
        model.isAutoCutText = true;
        model.oneLineMaxStrCount = 8;
        model.chatStrDuringTime = 1.5f;
        if (isSUc)
        {
            model.ShowChat(ATelements[clickIndex].transform.position, "我是真正的王子！", SucChatCallBack, null, 0, ATelements[clickIndex].chatOffset);
        }
        else
        {
            model.ShowChat(ATelements[clickIndex].transform.position, "我不是王子呢！", FailChatCallBack, null, 2, ATelements[clickIndex].chatOffset);
        }
    }
    private void SucChatCallBack(NormalChatModel model)
    {
        // The pooled bubble is returned first, and the follow-up runs 0.25 s later.
        model.InPool(0);
        ATelements[clickIndex].TaskMoveUp(Vector3.zero, false, null);

        HCUtils.TimeTween(0.25f, null, () =>
        {
            atTask_king.TaskMoveDown(kingPos.position);
            CompleteTask(Vector3.zero);
        });
    }
    private void FailChatCallBack(NormalChatModel model)
    {
        model.InPool(0);
        HCUtils.TimeTween(0.25f, null, () =>
        {
            TaskManualFail();
            ATelements[clickIndex].ElementContent.SetBoxState(true);
            ATelements[clickIndex].Init_Chat(true, "我不是真正的王子呢!");
        });
    }
}
