/*
 * Runs a two-stage item hunt. The trigger NPC's first accepted click opens items 0 and 1; when
 * both are collected, the NPC switches to its single follow-up line and items 2–6 open. Each click
 * raises the current stage's counter, and GetProgress decides whether stage 0 just closed. The
 * collect box is then told the count of the stage now current. The task completes once the two
 * counters together equal ATelements.Count, which is 7 with the default counts.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AT_IssueTask_HLPY_NX : AT_IssueTask
{

    /// <summary>
    /// Items collected per stage, indexed by progressIndex (0 or 1).
    /// </summary>
    int[] _nowCount = new int[2];
    /// <summary>
    /// Stage 0 needs 2 items (indices 0–1) and stage 1 needs 5 (indices 2–6).
    /// </summary>
    int[] _setCount = new int[] { 2, 5 };

    /// <summary>
    /// Replaces the trigger chat once stage 0 is done.
    /// </summary>
    string npcChat = "然后发现准备好的藏宝图也不见了！";

    int progressIndex = 0;

    /// <summary>
    /// Set only by the click that closes stage 0, which makes ClickAchieveItem skip its own chat
    /// refresh.
    /// </summary>
    bool isOverOneTimes;

    public override void InitTask()
    {
        finishElement.isInit = true;
        ChangeATElementState(true);
        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.InitTriggerState(finishElement, this, true);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < 2; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4.0f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[temp].ElementContent.SetBoxState(true);
            ATelements[temp].ElementContent.SetL_ClickAction(() => {
                ClickAchieveItem(temp);
            });
            // Registered after the collect handler. Once counter 0 reaches 2, this opens the
            // second slice.
            ATelements[temp].ElementContent.AddL_ClickAction(()=> 
            {
                if (_nowCount[0] == _setCount[0])
                {
                    InitNextItem();
                }
            });
        }
    }

    /// <summary>
    /// Opens items 2–6 with no further hook. Stage 1 is the last one, and completion is checked in
    /// ClickAchieveItem.
    /// </summary>
    void InitNextItem()
    {
        for (int i = 2; i < 7; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4.0f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[temp].ElementContent.SetBoxState(true);
            ATelements[temp].ElementContent.SetL_ClickAction(() => {
                ClickAchieveItem(temp);
            });
        }
    }

    /// <summary>
    /// The counter and GetProgress run before ClickATTask, so the click that closes stage 0 reports
    /// "0/5" to the collect box.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {

        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddNowCount(progressIndex);
        GetProgress();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        if (!isOverOneTimes)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completion uses the total of both stages, so it fires on the seventh item whatever
        // progressIndex is.
        if (_nowCount[0] + _nowCount[1] == ATelements.Count)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override string GetChatStr()
    {
        if (isShowCount)
        {
            return $"{HCUtils.AddRichColor(_nowCount[progressIndex].ToString() + "/" + _setCount[progressIndex].ToString(), "8C1111")}";
        }
        else
        {
            return string.Empty;
        }
    }
    void AddNowCount(int index)
    {
        _nowCount[index]++;
    }

    /// <summary>
    /// Advances only from stage 0 (progressIndex &lt; 1), so progressIndex never exceeds 1 and the
    /// two-entry arrays stay in range.
    /// </summary>
    void GetProgress()
    {
        isOverOneTimes = false;
        if (_nowCount[progressIndex] == _setCount[progressIndex] && progressIndex < 1)
        {
            isOverOneTimes = true;
            triggerChatStr = npcChat;
            // While a chat animation runs, the line is re-shown in the EndChat callback. The index
            // is already 1 by then, so the count shown belongs to stage 1.
            if (isChatAni)
            {
                chatModel.EndChat(() =>
                {
                    isChatAni = true;
                    chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
                    {
                        isChatAni = false;
                    });
                    chatModel.FlashChatStr(triggerChatStr, GetChatStr());
                });
                progressIndex++;
            }
            else
            {
                progressIndex++;
                isChatAni = true;
                chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
                {
                    isChatAni = false;
                });
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());
            }
        }
    }

    /// <summary>
    /// isAutoAdd previews the next count, e.g. "3/5" while stage 1 holds 2.
    /// </summary>
    public override string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
        {
            return (_nowCount[progressIndex] + 1) + "/" + _setCount[progressIndex];
        }
        return _nowCount[progressIndex] + "/" + _setCount[progressIndex];
    }
}
