/*
 * Prepares the level's task items and decides which of the two alternative tasks in slots 10 and
 * 11 appears. Every unfinished item except those two gets its InitTask call. Both are then hidden,
 * and exactly one of them is shown again, with its completion flags deciding which. A final pass
 * closes the trigger mark on each index in hideMarkList.
 */
using System;
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class ATBaseManager_LJS : ATBaseMananger
{
    public override void InitTask()
    {
        for (int i = 0; i < isAcieveFinish.Count; i++)
        {
            // Slots 10 and 11 are skipped here because the code below chooses between them. The
            // loop is bounded by isAcieveFinish.Count, so baseItems must hold at least that many
            // entries.
            if (baseItems[i] != null && !isAcieveFinish[i] && i != 10 && i != 11)
            {
                baseItems[i].InitTask();
            }
        }
        HCUtils.Hide(baseItems[10].gameObject);
        HCUtils.Hide(baseItems[11].gameObject);

        // If both are finished or both are unfinished, a coin flip picks one. Otherwise the
        // unfinished one is shown so it can still be done. For example, 10 finished and 11 open
        // shows 11 and initialises it.
        if ((!isAcieveFinish[10] && !isAcieveFinish[11]) || (isAcieveFinish[10] && isAcieveFinish[11]))
        {
            // The integer overload of Range excludes its upper bound, so this yields 0 or 1 with
            // equal odds.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                HCUtils.Show(baseItems[10].gameObject);
                if (!isAcieveFinish[10])
                {
                    baseItems[10].InitTask();
                }
            }
            else
            {
                HCUtils.Show(baseItems[11].gameObject);
                if (!isAcieveFinish[11])
                {
                    baseItems[11].InitTask();
                }
            }
        }
        else if (isAcieveFinish[10] && !isAcieveFinish[11])
        {
            HCUtils.Show(baseItems[11].gameObject);
            baseItems[11].InitTask();
        }
        else if (!isAcieveFinish[10] && isAcieveFinish[11])
        {
            HCUtils.Show(baseItems[10].gameObject);
            baseItems[10].InitTask();
        }

        for (int i = 0; i < isAcieveFinish.Count; i++)
        {
            if (hideMarkList.Contains(i))
            {
                // The as cast yields null for an item that is not an AT_IssueTask. Reading
                // triggerEle then throws, and the catch turns that into a logged error naming the
                // index.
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
