/*
 * NPC that issues a task and shows its state through marks under a "taskIconPos" child. TMark
 * means available, EMark accepted, QMark completed with the reward waiting, and WMark failed. The
 * mark lookups are cached on first use. InitTriggerState shows TMark, and TriggerGame swaps it for
 * EMark. TaskEnd(true) turns EMark into QMark and arms a click that opens the reward panel.
 * TaskEnd(false) hides EMark, sets the failure chat and shows WMark. TaskFinish either ends the
 * open reward panel or runs the same close step directly.
 */
using UnityEngine;
using DG.Tweening;
using HorizonConfig;
public class AT_TriggerElement : ChatElement
{
    AT_CollectElement finishElement;//成就完成物体
    AT_TaskBase info;
    //用于记录是否正在展示限制对话，只允许一个输入进去
    protected bool isShowingLimitChat;//触发器被限制后展示的对话
    /// <summary>
    /// Set by TriggerGame, so CloseTMark leaves an accepted NPC's icon clickable.
    /// </summary>
    bool isTrigger;//是否已经被触发

    //动画
    Sequence seq;//完成任务连贯动画

    #region Mark节点

    //=======================获取Mark的节点===========================
    private ATTaskRewardModel model;//奖励物品展示单例

    ElementContent iconPos_Ele;
    Transform taskIconPos;
    public ElementContent TaskIconElement
    {
        get
        {
            if (iconPos_Ele == null)
                iconPos_Ele = TaskIconPos.GetComponent<ElementContent>();
            return iconPos_Ele;
        }
    }
    public Transform TaskIconPos
    {
        get
        {
            // Transform.Find searches only direct children of MainObj, and a missing child makes
            // this line throw.
            if (taskIconPos == null)
                taskIconPos = MainObj.transform.Find("taskIconPos").transform;
            return taskIconPos;
        }
    }
    GameObject tMark;
    public GameObject TMark
    {
        get
        {
            if (tMark == null)
                tMark = TaskIconPos.Find("TMark").gameObject;
            return tMark;
        }
    }
    GameObject eMark;
    public GameObject EMark
    {
        get
        {
            if (eMark == null)
                eMark = TaskIconPos.Find("EMark").gameObject;
            return eMark;
        }
    }
    GameObject qMark;
    public GameObject QMark
    {
        get
        {
            if (qMark == null)
                qMark = TaskIconPos.Find("QMark").gameObject;
            return qMark;
        }
    }
    GameObject wMark;
    public GameObject WMark
    {
        get
        {
            if (wMark == null)
                wMark = TaskIconPos.Find("WMark").gameObject;
            return wMark;
        }
    }
    #endregion

    //=======================获取Mark的节点===========================

    public override void Awake()
    {
        base.Awake();
        // Wrapped so that an NPC without the icon child or its ElementContent still finishes
        // Awake.
        try
        {
            TaskIconElement.SetBoxState(false);
            TaskIconElement.isTcElementContent = ElementContent.isTcElementContent;
            TaskIconElement.SetL_ClickAction(() =>
            {
                // Tapping the icon acts like tapping the NPC itself, which AT_IssueTask routes to
                // ClickTriggerEle.
                ElementContent.Click();//触发主物体点击
            });
        }
        catch
        {

        }

    }

    public void InitTriggerState(AT_CollectElement _finishElement = null, AT_TaskBase _info = null,bool isShowSimple = true)
    {
        // Both references are kept for the reward panel that InitCLickShowRewardPanel opens later.
        finishElement = _finishElement;
        info = _info;
        HideAllMark();
        // Passing false leaves every mark hidden.
        if(isShowSimple)    
        {
            TMark.Show();
        }
        try
        {
            TaskIconElement.SetBoxState(true);
        }
        catch
        { }
        
    }

    /// <summary>
    /// 先隐藏其他的图标
    /// </summary>
    void HideAllMark()
    {
        try
        {
            TaskIconElement.SetBoxState(false);
        }
        catch { }
        
        EMark.Hide();
        QMark.Hide();
        WMark.Hide();
        TMark.Hide();
    }

    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")//创建后优先初始化
    {
        // Clearing the chat also hides every mark, so a chat reset always leaves the NPC with no
        // icon.
        base.Init_Chat(setChatstr, _chatStr);//如果是ele或ce需要调用这个
        HideAllMark();
    }

    public virtual void ShowTriigerCanotChat()//用于触发人巡逻
    {
        if (isShowingLimitChat)
            return;
        isShowingLimitChat = true;
        // The callback releases isShowingLimitChat once the automatic recycle finishes.
        LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(LevelSceneMananger.Instance.GetTriggerLimitStr(), ChatPos.position,isTopElement,()=> {
            isShowingLimitChat = false;
        },null,8,2,chatOffset);
    }

    /// <summary>
    /// 触发此触发物体
    /// </summary>
    public void TriggerGame()
    {
        isTrigger = true;
        try
        {
            TaskIconElement.SetBoxState(true);
        }
        catch
        { }
        // TMark only shrinks and stays active, and EMark pops in at the same time.
        TMark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);//感叹号隐藏
        LevelSceneMananger.Instance.JudgeIsATHideTMark();
        SetMarkState(EMark, true);
    }
    /// <summary>
    /// Used when an availability times out. The icon is disabled only if the NPC was never
    /// triggered.
    /// </summary>
    public void CloseTMark()
    {
        //触发成就超时
        try
        {
            if (!isTrigger)
                TaskIconElement.SetBoxState(false);
        }
        catch
        { }
        TMark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);//感叹号隐藏
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    public virtual void TaskEnd(bool isSuc, string failStr = "下次再来帮我把！")
    {
        // The NPC is disabled first. On success InitCLickShowRewardPanel re-enables it; on failure
        // it stays disabled.
        ElementContent.SetBoxState(false);
        if (isSuc)//成功
        {
            seq = DOTween.Sequence();
            // QMark starts at zero scale, so it grows from nothing after EMark has shrunk. The
            // whole sequence takes 0.4 seconds before the reward click is armed.
            QMark.transform.localScale = Vector3.zero;
            QMark.gameObject.Show();

            seq.Append(EMark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack)).
                Append(QMark.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack)).
                OnComplete(() =>
                {
                    InitCLickShowRewardPanel();
                });
        }
        else//失败
        {
            // The failure chat and WMark appear only after EMark has finished shrinking. An empty
            // failStr falls back to the default line.
            SetMarkState(EMark, false, () =>
            {
                if (string.IsNullOrEmpty(failStr))
                    Init_Chat(true, "下次再来帮我把！");
                else
                    Init_Chat(true, failStr);
                if (WMark != null)
                    SetMarkState(WMark, true);
            });
            // Click actions are removed immediately, while the mark animation is still running.
            ElementContent.RmL_AllAction();
        }
    }
    /// <summary>
    /// 关闭关卡的时候调用
    /// </summary>
    public void TaskFinish()
    {
        ElementContent.SetBoxState(false);
        // When no reward panel is open, the close step runs directly, so QMark and the icon are
        // still cleared.
        if (model != null)
        {
            //执行关卡退出时的方法
            model.EndModel();
        }
        else
        {
            CloseRewardPanelCallBack();
        }
    }

    #region 任务完成的动画

    void InitCLickShowRewardPanel()
    {
        // Each click first disables the NPC, so the panel opens once. CloseRewardPanelCallBack is
        // passed as the panel's close callback.
        ElementContent.SetBoxState(true);
        ElementContent.SetL_ClickAction(() =>//初始化点击展示
        {
            ElementContent.SetBoxState(false);
            //展示奖励 展示完成的颜色
            model = LevelSceneMananger.Instance.ShowATaskRewardPanel(info, ChatPos.position, finishElement, isTopElement, CloseRewardPanelCallBack, chatOffset);
        });
        
    }

    void CloseRewardPanelCallBack()//关闭面板回调
    {
        Init_Chat(false, "");//消失对话

        // The icon object is hidden only after QMark has shrunk over 0.25 seconds.
        QMark.transform.DOScale(0, 0.25f).SetEase(Ease.InBack).OnComplete(() =>
        {
            TaskIconElement.gameObject.Hide();
        });

        // Clearing model sends any later TaskFinish call down the direct close path.
        model = null;//清空奖励展示model的引用
    }

    #endregion

    #region Mark的动画

    /// <summary>
    /// 设定mark的动画
    /// </summary>
    /// <param name="mark"></param>
    /// <param name="isShow"></param>
    /// <param name="tweenCallback"></param>
    protected void SetMarkState(GameObject mark,  bool isShow, TweenCallback tweenCallback = null)//设定mark的动画
    {
        // Showing grows the mark from 0 to 1 with OutBack. Hiding resets it to 1, shrinks it to 0
        // and deactivates it. Each takes 0.2 seconds and runs the callback at the end.
        if(isShow)//显示的情况下
        {
            mark.transform.localScale = Vector3.zero;
            mark.Show();
            mark.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(()=>{
                tweenCallback?.Invoke();
            });
        }
        else
        {
            mark.transform.localScale = Vector3.one;
            mark.transform.DOScale(0, 0.2f).SetEase(Ease.OutBack).OnComplete(()=>{
                mark.Hide();
                tweenCallback?.Invoke();
            });
        }
    }

    #endregion
}
