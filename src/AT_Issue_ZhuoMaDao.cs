//成就：卓玛刀

using DG.Tweening;

public class AT_Issue_ZhuoMaDao : AT_IssueTask
{
    /// <summary>
    /// Becomes the trigger element after the three lines are clicked in order; clicking it then
    /// completes the task.
    /// </summary>
    public AT_TriggerElement_LS a_diao;
    private int clickIndex;// 记录正确的点击序号
    /// <summary>
    /// Indexed by item index, so three achievement items are expected.
    /// </summary>
    private string[] strs = new string[] { "阿刁，大昭寺门前铺满阳光，打一壶甜茶，我们聊着过往。", "阿刁，你总把自己打扮的像男孩子一样，可比格桑还顽强。", "你核实下山，记得带上卓玛刀，灰色帽檐下凹陷的脸庞。" };
    private bool isOver;//是否已经完成任务
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();

                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // The opening line uses 5, and the callback sets chatStrDuringTime back to 3 for
                // later chats.
                chatModel.chatStrDuringTime = 5;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, "1/1", () => { chatModel.chatStrDuringTime = 3;isChatAni = false; },true,chatOffset);
                InitATItem();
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
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver) return;
        // Items up to the next expected index show their line with "1/1", and an item ahead of it
        // shows the line alone. Example: clicks on 0, 2, 1 raise clickIndex to 1, leave it at 1,
        // then raise it to 2.
        if (clickItemIndex <= clickIndex)
        {
            var chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 3f;

            chat.ShowChat(ATelements[clickItemIndex].ChatPos.position, strs[clickItemIndex] + "1/1", (model) =>
            {
                // Each pooled chat returns itself to the pool when its callback runs.
                model.InPool();
            }, null, 1, ATelements[clickItemIndex].chatOffset); 
            if (clickItemIndex == clickIndex)
            {
                clickIndex++;
                if (clickIndex >= 3)
                {
                    // After the third ordered click, a_diao replaces triggerEle and its click is
                    // bound to finish the task.
                    triggerEle = a_diao;
                    a_diao.ElementContent.SetL_ClickAction(() =>
                    {
                        ClickA_Diao();
                    });
                }
            }
        }
        else
        {
            var chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 3f;
            chat.ShowChat(ATelements[clickItemIndex].ChatPos.position, strs[clickItemIndex], (model) =>
            {
                model.InPool();
            }, null, 1, ATelements[clickItemIndex].chatOffset);
        }
    }
    public override void CompleteTask(UnityEngine.Vector3 completePos)
    {
        base.CompleteTask(completePos);   
        // isOver makes ClickAchieveItem ignore any later item click.
        isOver = true;
    }
    private void ClickA_Diao()
    {
        // Completion comes first; then the marks are hidden and the reward panel opens for this
        // task.
        CompleteTask(UnityEngine.Vector3.zero);
        a_diao.HideMark();
        a_diao.ShowRewardPanel(this);
    }
}
