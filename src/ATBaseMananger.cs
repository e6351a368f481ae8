/*
 * Decides which trigger tasks a player may interact with in one game, and sets up the tasks that
 * the save data marks as unfinished. GetDataAndInit loads the finished flags for the current level
 * and then calls InitTask. InitTask initialises each unfinished task slot and hides the mark on
 * slots listed in hideMarkList. IsCanContinue records each limited ID it lets through in
 * triggerList, so once oncGameMaxTriggerCount distinct IDs are stored, only those IDs and the IDs
 * in unLimitTrigger still pass. JudgeIsTriggerMax then closes the marks on unfinished slots listed
 * in closeTMarkList.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//触发任务的管理类
public class ATBaseMananger : MonoBehaviour
{
    //完成状态
    public List<bool> isAcieveFinish = new List<bool>()
    {
        false,  false,  false,  false,  false,
        false,  false,  false,  false,  false,
        false,  false,  false,  false,  false,
    };
    /// <summary>
    /// Slot indexes line up with isAcieveFinish indexes, and null slots are skipped by both
    /// InitTask and CloseTaskShow.
    /// </summary>
    public AT_TaskBase[] baseItems = new AT_TaskBase[HCUtils.SouvenirCountPerCity];
    public Sprite[] sprite_Achieve;
    public Sprite[] sprite_HeadIcon;

    [InspectorAddTileAndStyleAttribute("单局游戏最大触发成就个数", "")]
    public int oncGameMaxTriggerCount = 1;//本轮游戏的最大触发成就个数
    [InspectorAddTileAndStyleAttribute("不限制触发的成就ID", "")]
    public List<int> unLimitTrigger = new List<int>();//不限制的成就列表
    /// <summary>
    /// Distinct limited element IDs that IsCanContinue has let through; it is not cleared anywhere
    /// in this class.
    /// </summary>
    private List<int> triggerList = new List<int>();//触发的成就列表


    [InspectorAddTileAndStyleAttribute("需要关闭触发的List列表", "")]
    public List<int> closeTMarkList = new List<int>();
    [InspectorAddTileAndStyleAttribute("关闭显示的Mark", "")]
    public List<int> hideMarkList = new List<int>();

    [InspectorAddTileAndStyleAttribute("显示名称颜色设置", "")]
    [InspectorLabelChangeAttribute("纪念品寻物名称颜色_场景默认", true)]
    public Color nameColor = new Color(255/255f, 255 / 255f, 162 / 255f, 1);
    [InspectorAddTileAndStyleAttribute("粒子颜色设置", "white")]
    [InspectorLabelChangeAttribute("寻物提示的粒子颜色", true)]
    public EffectType effect;

    string[] canNotFindStr = new string[]
   {
       "※你找了别人，我这次不想跟你互动了,哼~" ,
        "※贪心鬼，有了别人还想找我！",
       "※你都找了别人，就别来找我了，哼！",
       "※下次要早点来找我哦"
   };

    /// <summary>
    /// 随机获取一条无法互动时的提示语
    /// </summary>
    /// <returns></returns>
    public string RandomFindStr()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length-1.
        return canNotFindStr[Random.Range(0, (canNotFindStr.Length))];
    }


    /// <summary>
    /// 判断是否可以触发
    /// </summary>
    /// <param name="elmentId"></param>
    /// <returns></returns>
    public bool IsCanContinue(int elmentId)
    {

        //根据触发条件加以判断
        //需要判断是否为无限次数触发
        if (unLimitTrigger.Contains(elmentId))
        {
            return true;
        }
        else
        {
            // Example: with oncGameMaxTriggerCount 1, the first limited ID (say 4) passes and is
            // stored; a later ID 7 then fails, while 4 keeps passing.
            if (triggerList.Count < oncGameMaxTriggerCount)
            {
                // A repeated ID passes without being added again, so a duplicate does not use up a
                // slot.
                if (!triggerList.Contains(elmentId))
                {

                    triggerList.Add(elmentId);
                }
                return true;
            }
            else
            {
                if (triggerList.Contains(elmentId))
                {
                    return true;
                }
            }
            return false;

        }

    }

    //初始化当前数据对应的任务列表
    public virtual void InitTask()
    {
        for (int i = 0; i < baseItems.Length; i++)
        {
            if (baseItems[i] != null)
            {
                // Slot i reads the finished flag at the same index, so isAcieveFinish needs at
                // least baseItems.Length entries.
                if (!isAcieveFinish[i])
                {
                    baseItems[i].InitTask();
                    // hideMarkList holds slot indexes, not element IDs. A slot that is not an
                    // AT_IssueTask makes the cast yield null, and the resulting exception is
                    // caught and logged.
                    if (hideMarkList.Contains(i))
                    {
                        try
                        {
                            (baseItems[i] as AT_IssueTask).triggerEle.CloseTMark();
                        }
                        catch
                        {
                            Debug.LogError(i + ":无法准换为任务 请检查!");
                        }
                    }
                }
            }
        }
    }

    //从存档中获取数据
    public virtual void GetDataAndInit()
    {
        // The finished flags come from the save entry for the current level ID, and they must be
        // in place before InitTask reads them.
        isAcieveFinish = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(MonoSingleton<LevelSceneMananger>.Instance.levelID).SouvenirIsGet;
        InitTask();
    }

    /// <summary>
    /// Runs the same pass as InitTask but only closes marks, and only for slot indexes listed in
    /// closeTMarkList.
    /// </summary>
    void CloseTaskShow()
    {
        for (int i = 0; i < baseItems.Length; i++)
        {
            if (baseItems[i] != null)
            {
                if (!isAcieveFinish[i])
                {
                    if (closeTMarkList.Contains( i))
                    {
                        try
                        {
                            (baseItems[i] as AT_IssueTask).triggerEle.CloseTMark();
                        }
                        catch
                        {
                            Debug.LogError( i+ ":无法准换为任务 请检查!");
                        }
                    }
                }
            }
        }
    }

    public void JudgeIsTriggerMax()
    {
        // Once the limit is reached, unfinished tasks listed in closeTMarkList stop showing their
        // mark.
        if (this.triggerList.Count >= oncGameMaxTriggerCount)
        {
            CloseTaskShow();
        }
    }
}
