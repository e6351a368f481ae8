/*
 * Runs a sliding puzzle of stones on a ring of slots plus one centre spot. OnLevelDataLoaded
 * records each stone's starting position as its home slot, shuffles every stone except stone 0
 * across the slots and wires the clicks. ClickStoneOfIndex moves one stone at a time into the
 * centre, back out, or into an adjacent empty ring slot, tracking slot contents in stroageOfIdxs.
 * MoveAction tweens each move and blocks input until CheckResult runs. The puzzle is solved when
 * the centre is empty and every slot holds its own stone; a completed flag from level data skips
 * setup entirely.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_Game2_GHS_TT : BaseGamePanel
{
    public List<Button> stones;
    public Transform skip_button;
    public AT_BaseTask_GHS_TT taskComp;

    public List<AT_TaskItem> taskItems;

    /// <summary>
    /// 完成状态
    /// </summary>
    private bool isCompleted;

    /// <summary>
    /// Original local position of each stone, which is also the position of the slot with the same
    /// index.
    /// </summary>
    private List<Vector3> poss;
    /// <summary>
    /// Slot index to stone index; -1 marks the ring slot left empty while a stone sits in the
    /// centre.
    /// </summary>
    private List<int> stroageOfIdxs;
    /// <summary>
    /// Stone currently in the centre, or -1 when the centre is free.
    /// </summary>
    private int centerIdx = -1;

    /// <summary>
    /// 是否处于动画状态不能操作。
    /// </summary>
    private bool isCanOperate;

    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        for (int i = 0; i < taskItems.Count; i++)
        {
            taskItems[i].Init_Chat(false);
        }

        // Entry 6 of the level's completion flags decides whether this game is already done; when
        // it is set, no listeners or shuffle are installed.
        isCompleted = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[6];
        if (isCompleted)
        {
            return;
        }

        isCanOperate = true;
        poss = new List<Vector3>();
        stroageOfIdxs = new List<int>();
        for (int i = 0; i < stones.Count; i++)
        {
            int idx = i;
            poss.Add(stones[i].transform.localPosition);
            if (i != 0)
            {
                stroageOfIdxs.Add(i);
            }

            stones[i].onClick.AddListener((() =>
            {
                if (isCompleted)
                {
                    return;
                }

                ClickStoneOfIndex(idx);
            }));
        }

        // Only stones 1 and up are shuffled; inserting 0 in front keeps stone 0 in slot 0. Each
        // stone i then moves to the position of the slot that now holds it.
        RandomArrayOrder(stroageOfIdxs);
        stroageOfIdxs.Insert(0, 0);
        for (int i = 0; i < stroageOfIdxs.Count; i++)
        {
            stones[i].transform.localPosition = poss[stroageOfIdxs.IndexOf(i)];
        }
    }

    public override void InitPanel()
    {
        // The skip button is offered only while the puzzle is unfinished.
        if (!isCompleted)
        {
            HCUtils.Show(skip_button);
        }

        base.InitPanel();
    }

    private void ClickStoneOfIndex(int idx)
    {
        if (!isCanOperate)
        {
            return;
        }

        // With an empty centre, the clicked stone goes there and its slot becomes the hole.
        if (centerIdx < 0)
        {
            centerIdx = idx;
            var index = stroageOfIdxs.IndexOf(idx);
            stroageOfIdxs[index] = -1;
            MoveAction(stones[idx].transform, new Vector3(34, -156, 0));
        }
        else if (centerIdx == idx)
        {
            // Clicking the centre stone sends it back to the hole, wherever the hole now is.
            centerIdx = -1;
            var index = stroageOfIdxs.IndexOf(-1);
            stroageOfIdxs[index] = idx;

            MoveAction(stones[idx].transform, poss[index]);
        }
        else
        {
            // Any other stone may slide only into an adjacent hole. Neighbours wrap on six slots,
            // so for slot 5 the next is 0 and for slot 0 the previous is 5. If neither neighbour
            // is the hole, nothing moves.
            var index = stroageOfIdxs.IndexOf(idx);
            var temp1 = index + 1 > 5 ? 0 : index + 1;
            var temp2 = index - 1 < 0 ? 5 : index - 1;
            if (stroageOfIdxs[temp1] == -1)
            {
                stroageOfIdxs[temp1] = idx;
                stroageOfIdxs[index] = -1;
                MoveAction(stones[idx].transform, poss[temp1]);
            }
            else if (stroageOfIdxs[temp2] == -1)
            {
                stroageOfIdxs[temp2] = idx;
                stroageOfIdxs[index] = -1;
                MoveAction(stones[idx].transform, poss[temp2]);
            }
        }
    }

    private void MoveAction(Transform stone, Vector3 localPos)
    {
        // Input stays blocked for the 0.4 s tween, and the result is checked only after the stone
        // arrives.
        isCanOperate = false;
        stone.DOLocalMove(localPos, 0.4f).OnComplete((() =>
        {
            isCanOperate = true;
            CheckResult();
        }));
    }

    private void CheckResult()
    {
        // A stone in the centre means unsolved; otherwise every slot i must hold stone i.
        if (centerIdx == -1)
        {
            for (int i = 0; i < stroageOfIdxs.Count; i++)
            {
                if (stroageOfIdxs[i] != i)
                {
                    return;
                }
            }

            HCUtils.Hide(skip_button);

            isCompleted = true;

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow((() =>
            {
                taskComp.finishElement.Show();
            }), taskComp.achievementID);
        }
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            AutoFindHole();
            isCompleted = true;
            HCUtils.Hide(skip_button.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow((() =>
            {
                taskComp.finishElement.Show();
            }), taskComp.achievementID);
        }
    }


    /// <summary>
    /// Snaps each stone to its home position; stroageOfIdxs is left unchanged, and isCompleted then
    /// stops further clicks.
    /// </summary>
    private void AutoFindHole()
    {
        for (int i = 0; i < stones.Count; i++)
        {
            stones[i].transform.localPosition = poss[i];
        }
    }


    /// <summary>
    /// Fisher–Yates shuffle in place, where each step swaps element i with a random index from 0 to
    /// i. For [1,2,3], i=2 swapping with 0 gives [3,2,1], then i=1 swaps with 0 or 1.
    /// </summary>
    private void RandomArrayOrder<T>(List<T> ary)
    {
        System.Random rd = new System.Random();
        for (var i = ary.Count - 1; i > 0; i--)
        {
            int r = rd.Next(i + 1);
            T temp = ary[i];
            ary[i] = ary[r];
            ary[r] = temp;
        }
    }
}
