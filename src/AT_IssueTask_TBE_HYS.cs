/*
 * Runs a two-stage task. First, five pieces (ATelements 2–6) start at shuffled positions with
 * matching sorting orders. Clicking one piece selects it, and clicking another swaps their
 * positions and sorting orders; the stage is solved when every piece has its original sorting
 * order again. Then, after 1 s, a chat appears and the menlian elements 0 and 1 become clickable.
 * Only the one equal to menLianIndex completes the task; the other leads to a retry or a fail.
 * Skip lays the pieces back, opens one menlian element and completes. isTrigger is set when the
 * pieces are armed and cleared on fail or completion.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_TBE_HYS : AT_IssueTask
{
    [Space(20)]
    public GameObject[] objs;
    public Sprite menLianSpr;
    public GameObject person;
    public TC_Game4_TBE_HYS tc_TBE;

    public Sprite[] selectedSpr;
    public Sprite[] startSpr;

    /// <summary>
    /// 0 or 1: the index of the menlian element that completes the task.
    /// </summary>
    private int menLianIndex;
    /// <summary>
    /// Sorting orders of elements 2–6 as captured in InitTask. IsPosRecover compares against these
    /// to decide whether the layout is solved.
    /// </summary>
    private int[] correctLayers;
    /// <summary>
    /// Permutation of 0–4 built by RandomPos.
    /// </summary>
    private List<int> randomIndex;
    /// <summary>
    /// Starting local positions of elements 2–6; Skip restores these.
    /// </summary>
    private Vector3[] Poss;
    [HideInInspector]
    public bool isTrigger;

    //记录上个精灵的层级
    private int lastLayer;
    //记录上个AT组件
    private AT_TaskItem lastTaskItem;
    //记录上个精灵的编号
    private int lastSprIndex;
    //点击的门帘下标
    private int clickMenlianIndex;

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Hide(person);

        menLianIndex = UnityEngine.Random.Range(0, 2);
        correctLayers = new int[5];
        Poss = new Vector3[5];
        randomIndex = new List<int>();
        // Values are captured before RandomPos moves anything, so index i always describes element
        // i + 2's starting layout.
        for (int i = 0; i < 5; i++)
        {
            correctLayers[i] = ATelements[i + 2].ElementContent.SprteR.sortingOrder;
            Poss[i] = ATelements[i + 2].transform.localPosition;
        }
        RandomPos();
    }

    private void RandomPos()
    {
        int count = 0;

        // Draws until five distinct indices are taken, retrying on duplicates, which yields a
        // permutation.
        while (count < Poss.Length)
        {
            int temp = UnityEngine.Random.Range(0, Poss.Length);
            if (!randomIndex.Contains(temp))
            {
                randomIndex.Add(temp);
                count++;
            }
        }

        for (int i = 0; i < Poss.Length; i++)
        {
            // Example: if randomIndex[0] is 3, element 2 takes the position and sorting order that
            // element 5 started with.
            ATelements[i + 2].transform.localPosition = Poss[randomIndex[i]];
            ATelements[i + 2].ElementContent.SprteR.sortingOrder = correctLayers[randomIndex[i]];
        }
    }

    protected override void InitATItem()
    {
        // Only the five pieces are armed here; elements 0 and 1 are armed later in IsPosRecover.
        for (int i = 2; i < 7; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }

        isTrigger = true;
        HCUtils.Show(tc_TBE.skipButton.gameObject);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (lastTaskItem == null)
        {
            // Offset by 2 because selectedSpr and startSpr are indexed per piece, 0–4.
            lastSprIndex = clickItemIndex - 2;
            ATelements[clickItemIndex].ElementContent.SprteR.sprite = selectedSpr[lastSprIndex];
            lastTaskItem = ATelements[clickItemIndex];
            lastLayer = ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder;
        }
        else
        {
            // Clicking the selected piece again restores its sprite and clears the selection.
            if (lastTaskItem == ATelements[clickItemIndex])
            {
                ATelements[clickItemIndex].ElementContent.SprteR.sprite = startSpr[lastSprIndex];
                lastTaskItem = null;
                lastLayer = 0;
            }
            else
            {
                lastTaskItem.ElementContent.SprteR.sprite = startSpr[lastSprIndex];

                Vector3 tempPos = ATelements[clickItemIndex].transform.localPosition;
                int layer = ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder;

                // Positions tween over 0.5 s while sorting orders swap immediately, so
                // IsPosRecover sees the new orders at once.
                ATelements[clickItemIndex].transform.DOLocalMove(lastTaskItem.transform.localPosition, 0.5f);
                ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder = lastLayer;

                lastTaskItem.transform.DOLocalMove(tempPos, 0.5f);
                lastTaskItem.ElementContent.SprteR.sortingOrder = layer;

                lastTaskItem = null;
                IsPosRecover();
            }
        }
    }

    private void ClickMenlian(int clickItemIndex)
    {
        if (tc_TBE.skipButton.gameObject.activeSelf)
            HCUtils.Hide(tc_TBE.skipButton.gameObject);

        ATelements[clickItemIndex].ElementContent.SprteR.sprite = menLianSpr;
        // clickItemIndex is 0 or 1 here, matching both objs and menLianIndex.
        if (menLianIndex == clickItemIndex)
        {
            HCUtils.Show(objs[clickItemIndex]);
            CompleteTask(Vector3.zero);
        }
        else
        {
            // Remembered so that Skip opens the other menlian element.
            clickMenlianIndex = clickItemIndex;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
             {
                 MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() => GameAgain(clickItemIndex), CloseGame, "马上就找到孙子啦！", achievementID);
             }
         , "孙子在另一边！", achievementID);
        }

        // All boxes go off. On retry, GameAgain re-enables only the menlian element that was not
        // clicked.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }

    private void CloseGame()
    {
        TaskManualFail();
    }

    private void GameAgain(int index)
    {
        if (index == 0)
            ATelements[1].ElementContent.SetBoxState(true);
        else
            ATelements[0].ElementContent.SetBoxState(true);
        HCUtils.Show(tc_TBE.skipButton.gameObject);
    }

    private void IsPosRecover()
    {
        for (int i = 0; i < 5; i++)
        {
            // The check compares sorting orders, not positions: the layout counts as solved when
            // element i + 2 has correctLayers[i].
            if (ATelements[i + 2].ElementContent.SprteR.sortingOrder != correctLayers[i])
                return;
        }
        for (int i = 2; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }

        // Waits 1 s, then shows the next chat and arms elements 0 and 1 with ClickMenlian.
        HCUtils.TimeTween(1, null, () =>
        {
            triggerChatStr = "谢谢你，我小孙子不见了，你再帮我看看他在不在帘子后面。";
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
            {
                isChatAni = false;
            }
            , true, chatOffset);
            for (int i = 0; i < 2; i++)
            {
                HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
                ATelements[i].InitControlAndID(this);
                int temp = i;
                ATelements[i].ElementContent.SetBoxState(true);
                ATelements[i].ElementContent.SetL_ClickAction(() => ClickMenlian(temp));
            }
        });
    }

    public void Skip()
    {
        for (int i = 0; i < ATelements.Count - 2; i++)
        {
            ATelements[i + 2].transform.localPosition = Poss[i];
            ATelements[i + 2].ElementContent.SetBoxState(false);
        }
        ATelements[0].ElementContent.SetBoxState(false);
        ATelements[1].ElementContent.SetBoxState(false);

        // clickMenlianIndex stays 0 unless a wrong click was on element 1. In that default case,
        // element 1 is opened and objs[1] is shown.
        if (clickMenlianIndex == 0)
        {
            ATelements[1].ElementContent.SprteR.sprite = menLianSpr;
            HCUtils.Show(objs[1]);
        }
        else
        {
            ATelements[0].ElementContent.SprteR.sprite = menLianSpr;
            HCUtils.Show(objs[0]);
        }

        CompleteTask(Vector3.zero);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        isTrigger = false;
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // obj_Close is hidden on completion and shown again once TaskGot succeeds.
        HCUtils.Hide(tc_TBE.obj_Close);
        isTrigger = false;
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // The item is marked as got only if the collect box accepts it; otherwise the method logs
        // and returns with nothing changed.
        if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }

        Debug.Log("收集成功！");
        HCUtils.Show(tc_TBE.obj_Close);
        isTaskGet = true;

        finishElement.Hide();
        finishElement.KillTween();
    }
}
