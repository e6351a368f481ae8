/*
 * Runs an ordered-click game. Once the collect box accepts the trigger, the elements get chat
 * lines and must be clicked from 0 to 3 in order, with _idx tracking progress. Clicking the
 * trigger element then checks the result: all four done completes the task, none done shows the
 * opening hint, and anything else fails the task and resets the chats.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_XMM_EMS : AT_IssueTask
{
    private int _idx;
    private bool isHideChat=true;

    string[] chatStrs = { "小熊猫不会喝酒，白鹇会喝酒！", "白鹇不会喝酒，兔子会喝酒！","兔子会喝酒！但是猴子偷走了酒！" ,"猴子会喝酒！但是大熊猫偷走了酒！"};
    string[] initStrs = { "我是小熊猫，也很可爱呢。", "我的名字叫白鹇", "年轻人要讲究武德。", "你见过像我这样强壮的小猴子吗？" };
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        // The first click asks the collect box to accept this task, and the task and its items are
        // set up only on acceptance.
        if (!isTaskTrigger)
        {
            
                if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
                {
                    TriggerTask();
                    triggerEle.TriggerGame();
                    isChatAni = false;
                    InitATItem();
                }
                else
                {
                    FailToCLick();
                }

                return;
            
        }
        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });
    }
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4);
            ATelements[i].InitControlAndID(this);
            var temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(()=>
            {
                ClickItem(temp);
            });
            ((AT_TaskItem_EMS)ATelements[i]).SetColorType(1);
            // chatStrs holds four lines, so a fifth element would index past its end; ClearChatStr
            // has the same limit with initStrs.
            ATelements[i].chatStr = chatStrs[i];
        }

        NormalChatModel model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
        model.chatStrDuringTime = 2;
        model.SetCutTextState(true);
        model.ShowChat(triggerEle.ChatPos.position, "我们来玩一个游戏吧！名字叫好汉请抱拳", (NormalChatModel mod) =>
        {
            mod.InPool();
        });

        triggerEle.ElementContent.SetL_ClickAction(CheckResult);
    }

    private void ClickItem(int clickItemIndex)
    {
        var ele = (AT_TaskItem_EMS)ATelements[clickItemIndex];
        // Clicking the expected index advances. Repeating the element just clicked (_idx == index
        // + 1) is allowed without advancing, and any other click fails. Example: with _idx 2,
        // clicking 2 gives 3, clicking 1 keeps 2, and clicking 0 or 3 fails.
        if (_idx==clickItemIndex)
        {
            _idx++;
        }
        else if(_idx!=clickItemIndex&&_idx!=clickItemIndex+1)
        {
            
            CloseTask();
            ClearChatStr();
            TaskManualFail();
        }
        ele.ClickChat();
        
    }

    void CheckResult()
    {
        if (_idx==4)
        {
            CompleteTask(Vector3.zero);
            ClearChatStr();
        }
        else if(_idx==0)
        {
            // isHideChat stops hints from stacking; it turns true again when the shown hint's chat
            // ends.
            if (!isHideChat)
            {
                return;
            }
            isHideChat = false;
            NormalChatModel model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
            model.chatStrDuringTime = 2;
            model.SetCutTextState(true);
            model.ShowChat(triggerEle.ChatPos.position, "游戏开始，各位好汉请抱拳！大熊猫请小熊猫喝酒。", (NormalChatModel mod) =>
            {
                isHideChat = true;
                mod.InPool();
            });
        }
        else
        {
            CloseTask();
            ClearChatStr();
            TaskManualFail();
        }
    }

    private void ClearChatStr()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            var ele = (AT_TaskItem_EMS)ATelements[i];
            ele.SetColorType(0);
            ele.Init_Chat(true,initStrs[i]);
        }
    }
}
