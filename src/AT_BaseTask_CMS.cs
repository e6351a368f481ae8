/*
 * Holds two task components. The first is an ordered tap game: elements must be tapped in index
 * order from 0. Each correct tap swaps in that element's sprites2 image, and the last one
 * completes the task. A wrong tap opens a fail window, then a retry window that either resets the
 * run or fails the task. The second lets an entry button open game panel 3 only between InitTask
 * and CompleteTask, swapping two scene objects to match.
 */
using UnityEngine;

public class AT_BaseTask_CMS_HGSPB : AT_TaskBase
{
    public Sprite[] sprites1;
    public Sprite[] sprites2;

    /// <summary>
    /// idx is the next index that must be tapped; isOver blocks input after a win and while the
    /// fail windows are up.
    /// </summary>
    int idx;
    bool isOver;
    bool isGameStart;
    private void Start()
    {
        var tempGetATAchieve = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
        if (tempGetATAchieve[1])
        {
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SprteR.sprite = sprites2[i];
            }
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
        {
            return;
        }
        if (!isGameStart)
        {
            // Only a tap on element 0 starts the game, and that same tap then passes the idx check
            // as the first step: with three elements, tapping 1 first is ignored, then 0, 1, 2
            // completes.
            isGameStart = clickItemIndex == 0;
        }
        if (!isGameStart)
        {
            return;
        }
        if (clickItemIndex != idx)
        {
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    // Retrying restores the unstarted state and every element's sprites1 image.
                    isGameStart = false;
                    isOver = false;
                    idx = 0;
                    for (int i = 0; i < ATelements.Count; i++)
                    {
                        ATelements[i].ElementContent.SprteR.sprite = sprites1[i];
                    }
                }, () => {
                    TaskManualFail();

                }, "马上就要成功了，再试试吧？", achievementID);

            }, "不是那朵莲花啦！", achievementID);
        }
        else
        {
            ATelements[clickItemIndex].ElementContent.SprteR.sprite = sprites2[clickItemIndex];
            idx++;
            if (idx == ATelements.Count)
            {
                CompleteTask(ATelements[clickItemIndex].ChatPos.position);
                isOver = true;
            }
        }
    }
}

public class AT_BaseTask_GC_HGSPB : AT_TaskBase
{
    public ElementContent entry_btn;
    public Transform close_object;
    public Transform open_object;

    /// <summary>
    /// Starts true so the entry button ignores taps until InitTask runs.
    /// </summary>
    bool isComplete = true;

    void Start()
    {
        entry_btn.SetL_ClickAction(() =>
        {
            if (isComplete)
            {
                return;
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
        HCUtils.Hide(close_object);
        HCUtils.Show(open_object);
    }

    /// <summary>
    /// 关卡初始化
    /// </summary>
    public override void InitTask()
    {
        base.InitTask();
        isComplete = false;
        HCUtils.Show(close_object);
        HCUtils.Hide(open_object);
    }

    public void CompleteTask()
    {
        isComplete = true;
        HCUtils.Hide(close_object);
        HCUtils.Show(open_object);
    }
}
