/*
 * Runs a memory match game over the task items. InitTask shuffles the items' positions and shows
 * every card face down. Clicking turns a card to its face from p_types; two equal faces stay open
 * and two different ones turn back after 1 s. Once all pairs are open, the next click on an
 * unmatched card completes the task and disables every card; TaskGot enables them again and clears
 * their chats.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZZWW_TT : AT_IssueTask
{
    public List<Sprite> sps;

    /// <summary>
    /// Face of each card by item index: four pairs, 1 to 4, and a single 5, so only 8 cards can be
    /// matched. Face 0 in sps is the card back.
    /// </summary>
    int[] p_types = new int[9] { 1, 2, 3, 4, 1, 2, 3, 4, 5 };

    List<Vector3> poss;
    List<int> womanIdxs;
    int lastIndex = -1;

    List<int> openedIdxs = new List<int>();

    bool isClick;
    bool isEnd;

    public override void InitTask()
    {
        base.InitTask();
        poss = new List<Vector3>();
        womanIdxs = new List<int>();
        for (int i = 0; i < ATelements.Count; i++)
        {
            poss.Add(ATelements[i].transform.localPosition);
            womanIdxs.Add(i);
        }
        // Shuffles the indices with Fisher–Yates, then item i takes the position slot where i
        // landed. For example, if womanIdxs becomes [2,0,1], item 0 moves to slot 1, item 1 to
        // slot 2 and item 2 to slot 0.
        RandomArrayOrder<int>(womanIdxs);

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.localPosition = poss[womanIdxs.IndexOf(i)];
        }
        InitView();
    }

    void InitView()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SprteR.sprite = sps[0];
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Clicks on the open first card or on an already matched card are ignored.
        if (lastIndex == clickItemIndex)
            return;

        if (openedIdxs.IndexOf(clickItemIndex) >= 0)
            return;

        // isEnd is set once all pairs are open; the next click on an unmatched card completes the
        // task before the card is turned.
        if (isEnd)
        {
            CompleteTask(Vector3.zero);
        }

        // isClick stays true during the 1 s turn-back, so clicks are dropped until both cards are
        // face down again.
        if (isClick)
            return;
        isClick = true;
        ATelements[clickItemIndex].ElementContent.SprteR.sprite = sps[p_types[clickItemIndex]];
        if (lastIndex >= 0)
        {
            if (p_types[lastIndex] != p_types[clickItemIndex])
            {
                HCUtils.TimeTween(1f, null, () =>
                 {
                     isClick = false;
                     ATelements[clickItemIndex].ElementContent.SprteR.sprite = sps[0];
                     ATelements[lastIndex].ElementContent.SprteR.sprite = sps[0];
                     lastIndex = -1;
                 });
            }
            else
            {
                openedIdxs.Add(lastIndex);
                openedIdxs.Add(clickItemIndex);

                isClick = false;
                lastIndex = -1;

                // With 9 faces, completion is armed when openedIdxs reaches 8, which happens after
                // the fourth pair.
                isEnd = openedIdxs.Count == p_types.Length - 1;
            }
        }
        else//记录第一个选中的
        {
            lastIndex = clickItemIndex;
            isClick = false;
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
    public override void TaskGot()
    {
        base.TaskGot();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].Init_Chat(false, "");
        }
    }

    private void RandomArrayOrder<T>(List<T> a)
    {
        // A new System.Random is created on each call.
        System.Random random = new System.Random();
        for (int i = a.Count - 1; i > 0; i--)
        {
            int n = random.Next(i + 1);
            T temp = a[i];
            a[i] = a[n];
            a[n] = temp;
        }
    }
}
