/*
 * Abstract MonoBehaviour base for a collection task. It holds the task's progress counters, its
 * state flags and its timing settings, and declares the lifecycle hooks that subclasses implement:
 * init, trigger, complete, close, time-out, manual fail and got.
 */
using UnityEngine;

public abstract class ATTask : MonoBehaviour
{
    public int achievementID = 0;//成就ID --用于读表，和最后一次成就记录
    public string taskName;

    #region 库内属性，不需要赋值
    protected int nowCount = 0;//当前收集了多少个
    protected int setCount = 0;//需要收集多少个
    protected bool isTaskEnd = false;//任务是否已经完成--已经得到发酵任务奖励
    protected bool isTaskTrigger = false;//任务是否已经解锁触发
    /// <summary>
    /// Set only after the collect box accepts the finished item in TaskGot, and GetAchieveIsFinish
    /// reports this flag.
    /// </summary>
    protected bool isTaskGet = false;//任务是否已经拿到，在任务物品栏调用函数拿到任务的一个标记

    #endregion

    public int finishTime = 180;//任务完成时间
    public int addTime = 180;//每个物品增加时间
    public abstract void InitTask();
    public abstract void TriggerTask();//当任务被接下
    public abstract void CompleteTask(Vector3 completePos);//当元素被集齐时调用
    public abstract void CloseTask();//当任务关闭时
    public abstract void TaskTimeOut();//当任务超时
    public abstract void TaskManualFail();//当任务被手动失败
    public abstract void TaskGot();

}
