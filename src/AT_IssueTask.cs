/*
 * Task variant that is accepted by clicking an NPC (triggerEle) instead of the first item.
 * InitTask shows the NPC's available mark and routes NPC clicks to ClickTriggerEle. The items are
 * wired only after the collect box accepts the task, and at that point the NPC's chat (chatModel)
 * opens with the progress text. Each item click bumps the count, updates the collect box and
 * refreshes that chat. On completion the chat closes and, if the collect box still lists the task
 * as in progress, the NPC switches to its reward state.
 */
using UnityEngine;
using DG.Tweening;
using HorizonConfig;
public class AT_IssueTask : AT_TaskBase
{
    [InspectorLabelChange("发布员对话")]
    public string triggerChatStr;//发布员
    [InspectorLabelChange("奖励界面发布员长对话")]
    public string rewardTankWord;//发布员
    [InspectorLabelChange("任务失败发布员对话(有就写)")]
    public string taskFailChatStr;
    [InspectorLabelChange("任务发布NPC")]
    public AT_TriggerElement triggerEle;
    protected ATTriggerChatModel chatModel;//发布物品单例
    /// <summary>
    /// Blocks further NPC clicks while a chat animation runs. It is cleared by the chat callbacks,
    /// or 2.8 seconds after a refused acceptance.
    /// </summary>
    protected bool isChatAni;
    protected bool isClickEle;//计数时是否预加1
    [InspectorLabelChange("发布NPC对话是否显示收集个数",true)]
    public bool isShowCount = true;
    [InspectorLabelChange("找到后是否播放特效",true)]
    public bool isEleShowEffect = true;
    [InspectorLabelChange("是否在图鉴界面展示任务进度", true)]
    public bool isShowInHandBook = true;

    [InspectorLabelChange("发布员NPC对话偏移")]
    public ChatOffset chatOffset;//用于配置发布员的对话偏移

    public override void Awake()
    {
        base.Awake();
        // Clearing the chat through the NPC's Init_Chat also hides all its marks, so the NPC
        // starts with no icon.
        triggerEle.Init_Chat(false, "");
        triggerEle.transform.SetLocalPositionZ(-2);//设定层级
    }

    public override void InitTask()
    {
        finishElement.isInit = true;
        ChangeATElementState(true);
        // setCount is the number of items, which later gives strings such as "0/3".
        setCount = ATelements.Count;
        triggerEle.ElementContent.SetBoxState(true);
        // Stores finishElement and this task on the NPC for the later reward panel, and shows only
        // the available mark.
        triggerEle.InitTriggerState(finishElement, this);//初始化提示点位置的状态,只显示TMark
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);//初始化触发点点击方法
    }
    #region 点击方法重写

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // The item is disabled before it is counted, so a second tap cannot count it twice.
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);//设定不可点击
        AddTaskInfo();
        // No preview is passed because AddTaskInfo has already run. For example, the second of
        // three items reports "2/3".
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        // chatModel is non-null here because items only receive click actions after
        // ClickTriggerEle has assigned it.
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());//刷新对话
        // With isMoveDown false, the item rises, fades and stays hidden.
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);//播放上升动画
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completion fires on the click that brings nowCount up to setCount, for example the third
        // click of three.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);//完成此次任务
        }

    }


    protected virtual void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)//此任务没有触发
        {
            // The NPC click collects nothing, so the current count is sent without the +1 preview,
            // for example "0/3".
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false))) //备选成功--开始任务
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);//获取发布员对话
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    // isChatAni is released once the chat has finished appearing.
                    isChatAni = false;
                },true,chatOffset);//立即显示对话
                // Items become clickable only here, after the collect box has accepted the task.
                InitATItem();
            }
            else
            {
                FailToCLick();//触发成功试试失败的地方
            }
        }
        else
        {
            // After acceptance, further NPC clicks only re-show the existing chat at the NPC.
            chatModel.ReShowChat(triggerEle.ChatPos.position,()=> {
                isChatAni = false;
            });
        }
    }

    protected override void FailToCLick()
    {
        base.FailToCLick();
        // isChatAni stays set for 2.8 seconds, so repeated taps after a refusal are ignored during
        // that time.
        HCUtils.TimeTween(2.8f, null, () =>
        {
            isChatAni = false;
        });
    }

    /// <summary>
    /// 体验成就目标物品
    /// </summary>
    /// <param name="completePos"></param>
    public override void CompleteTask(Vector3 completePos)
    {
        // Unlike the base version, this does not place or show finishElement. The reward is
        // offered through the NPC's question-mark panel instead.
        isTaskEnd = true;
        LevelSceneMananger.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
            chatModel.EndChat();
        // 本局已超时或失败的任务，物品栏不再收下，NPC 也不亮问号
        if (LevelSceneMananger.Instance.CollectBox.GetIsAchieving(achievementID))
            triggerEle.TaskEnd(true);
    }

    public override void CloseTask()
    {
        // The base call ends the items and hides finishElement, and then the NPC plays its failure
        // state with taskFailChatStr. TaskEnd substitutes its default line when that string is
        // empty.
        base.CloseTask();
        triggerEle.TaskEnd(false, taskFailChatStr);
    }
    /// <summary>
    /// 可通过重写改变的发布NPC显示的地方
    /// </summary>
    /// <returns></returns>
    protected virtual string GetChatStr()
    {
        if (isShowCount)
        {
            // For 2 of 5 collected this gives "2/5", wrapped by AddRichColor with the colour code
            // 8C1111.
            return HCUtils.AddRichColor((nowCount + "/" + setCount), "8C1111");
        }
        else
        {
            return string.Empty;
        }
    }
    #endregion

    #region 发布任务其他方法

    public override void AchieveTaskFinish()//goalitem触发后成就完成
    {
        // The base call runs TaskGot, and TaskFinish then ends the NPC's reward panel if one is
        // open.
        base.AchieveTaskFinish();//任务完成
        triggerEle.TaskFinish();
    }


    public virtual void LimitTriggerShowStr()//当触发器飘字
    {
        triggerEle.ShowTriigerCanotChat();
    }

    //用于显示图鉴使用
    public string GetTriggerChatStr()
    {
        // Returns empty when the task is hidden from the handbook. Otherwise it reads chatModel,
        // which is only assigned once the NPC has accepted the task.
        if (!isShowInHandBook)
            return string.Empty;
        return GetNowChatStr();
    }

    public virtual string GetNowChatStr()
    {
        return chatModel.GetChatStr();
    }
    #endregion
}
