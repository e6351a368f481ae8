/*
 * Item-driven collection task. InitTask resets the counters and flags, sets setCount to the item
 * count and wires each item's click to ClickAchieveItem with its index. The first accepted click
 * triggers the task through the shared LevelSceneMananger.Instance.CollectBox, and every later
 * click counts one more item. When nowCount reaches setCount, CompleteTask moves finishElement to
 * the last item and shows it. Clicking finishElement runs TaskGot, which hands the reward to the
 * collect box. Time-out and manual fail both end the task through CloseTask, which strips the
 * items' actions.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HorizonConfig;
public class AT_TaskBase : ATTask
{
    [InspectorAddTileAndStyleAttribute("成就物品Item")]
    public List<AT_TaskItem> ATelements;//成就List
    [InspectorLabelChange("任务完成的时候下一局是否隐藏掉ATEle",true)]
    public bool isHideEleWhenFinish;//任务完成的时候下局游戏是否隐藏掉ATE
    [InspectorLabelChange("任务触发时是否在物品栏显示数量",true)]
    public bool isShowFinishCount = true;

    [InspectorLabelChange("是否在观看提示后展示位置特效",true)]
    public bool isShowTipsFindEddect;

    [InspectorLabelChange("任务完成物品")]
    public AT_CollectElement finishElement;
    public virtual void Awake()
    {
        // finishElement stays hidden and bound to TaskGot until CompleteTask shows it.
        finishElement.Hide();
        finishElement.ElementContent.SetL_ClickAction(TaskGot);
        finishElement.transform.SetLocalPositionZ(-5);
        // This hides the items only when isHideEleWhenFinish is set; otherwise it does nothing.
        ChangeATElementState(false); ;
    }

    public override void InitTask()
    {
        // Allows finishElement.Show to actually display the object later.
        finishElement.isInit = true;
        Debug.Log("初始化任务:" + achievementID);
        ChangeATElementState(true);
        isTaskEnd = false;
        isTaskGet = false;
        isTaskTrigger = false;
        nowCount = 0;
        setCount = ATelements.Count;
        InitATItem();
    }

    protected virtual void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4);//设定层级
            ATelements[i].InitControlAndID(this);
            // The loop index is copied because all closures would share i. Without the copy, every
            // item in a 3-item list would call ClickAchieveItem(3).
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }
    }

    /// <summary>
    /// 单击某个成就的时候
    /// </summary>
    /// <param name="clickItemIndex">点击的collet</param>
    protected virtual void ClickAchieveItem(int clickItemIndex)
    {
        // The first click accepts the task and counts the item; the box shows the count after it.
        if (!isTaskTrigger)//此任务没有触发
        {
            // The +1 preview is needed because AddTaskInfo has not run yet. With nowCount 0 and
            // setCount 3 the box receives "1/3". If the box refuses, the item stays clickable and
            // the count is unchanged.
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(true))) //备选成功--开始任务
            {
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);//设定不可点击
                TriggerTask();
                AddTaskInfo();
            }
            else
                FailToCLick();//触发成功试试失败的地方
        }
        else
        {
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);//设定不可点击
            AddTaskInfo();
            LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        }
        // This check runs after either branch, so it also completes a one-item task on its first
        // accepted click.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);//完成此次任务
        }
    }

    protected virtual void FailToCLick()
    {
        Debug.Log("格子满了暂时无法点击！或者限制个数了无法点击");
    }

    public override void TriggerTask()//当任务被接下
    {
        Debug.Log("任务触发");
        // The statistics event value is the absolute ID built from achievementID and the level ID,
        // turned into a string by appending "".
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("jnp_cf_n", (HCUtils.ConvertToAbsoluteID(achievementID, LevelSceneMananger.Instance.levelID, true))+"");
        isTaskTrigger = true;
    }
    public override void CloseTask()
    {
        Debug.Log("任务关闭");
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("jnp_sb_n", (HCUtils.ConvertToAbsoluteID(achievementID, LevelSceneMananger.Instance.levelID, true)) + "");
        // TaskTimeOut and TaskManualFail both end up here. Manual fail reports ItemTaskFail to the
        // collect box first.
        isTaskEnd = true;
        TaskEnd();
        finishElement.Hide();
    }

    public override void TaskTimeOut()//当任务超时时调用
    {
        Debug.Log("任务时间结束！--->超时！");
        CloseTask();
    }

    public override void TaskManualFail()//游戏失败后结束任务调用,复用closeTask
    {
        Debug.Log("手动使任务失败！");
        LevelSceneMananger.Instance.CollectBox.ItemTaskFail(achievementID);//物品收集失败
        CloseTask();
    }

    protected virtual void TaskEnd()//任务报废后调用
    {
        for(int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.RmL_AllAction();
            ATelements[i].Init_Chat(false, "");
        }
    }

    public override void CompleteTask(Vector3 completePos)//当元素被集齐时调用
    {
        Debug.Log("任务完成:" + achievementID);
        LevelSceneMananger.Instance.CollectBox.FinishTask(achievementID);//收集箱响应
        finishElement.transform.position = completePos;
        // finishElement appears after a 1-second delay, at the position of the item that completed
        // the task.
        HCUtils.TimeTween(1f, null, () =>
        {
            finishElement.Show();
        });
    }

    public override void TaskGot()//当收集item被点击时
    {
        Debug.Log("任务物品收集");
        // When the box refuses, nothing changes and finishElement stays clickable for another try.
        if(!LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }
        else
        {
            Debug.Log("收集成功！");
        }
        // This is the flag GetAchieveIsFinish reports.
        isTaskGet = true;//收集完成才可以放置到这里,手动负责关卡
        finishElement.Hide();//隐藏此物体
        finishElement.KillTween();//关闭旋转
    }


    #region 数据操作


    /// <summary>
    /// 收集完成成就物品
    /// </summary>
    public virtual void AchieveTaskFinish()
    {
        TaskGot();
    }

    /// <summary>
    /// 返回目前数量
    /// </summary>
    /// <param name="isAutoAdd">是否自动加1表示条目获取成功</param>
    /// <returns></returns>
    public virtual string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
        {
            return (nowCount + 1) + "/" + setCount;
        }
        else
        {
            return nowCount + "/" + setCount;
        }
    }

    public virtual void AddTaskInfo()
    {
        nowCount += 1;
    }

    #endregion

    /// <summary>
    /// 获取任务超时时间
    /// </summary>
    /// <returns></returns>
    public virtual int GetTaskFinishTime()
    {
        return finishTime;
    }

    /// <summary>
    /// f true shows all items and f false hides them; it is a no-op unless isHideEleWhenFinish is
    /// set.
    /// </summary>
    public virtual void ChangeATElementState(bool f)//任务开启，则限制掉
    {
        if (!isHideEleWhenFinish)
            return;
        for(int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].MainObj.SetActive(f);
        }
    }

    /// <summary>
    /// 关于任务完成的时候，用于从奖券信息产量库判断任务是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetAchieveIsFinish()
    {
        return isTaskGet;
    }
}
