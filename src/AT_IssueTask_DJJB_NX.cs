/*
 * Runs a four-stage item hunt driven by the trigger NPC. Stage k opens its own slice of ATelements
 * (items 0–1, 2–4, 5–6 and 7–8) and needs _setCount[k] clicks. Each collected item raises the
 * current stage's counter. GetProgress then checks whether that stage is finished; if it is, it
 * swaps the NPC line, moves the trigger to pos[k] and advances progressIndex. Hooks on the items
 * then call InitNextItem to open the next slice. The task completes when the four counters
 * together equal ATelements.Count, which parks the trigger at pos[3].
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AT_IssueTask_DJJB_NX : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;

    /// <summary>
    /// Items collected per stage, indexed by progressIndex.
    /// </summary>
    int[] _nowCount = new int[4];
    /// <summary>
    /// Items each stage needs. Their sum, 9, equals the number of items the slices 0–8 open, while
    /// completion compares the collected total with ATelements.Count.
    /// </summary>
    int[] _setCount = new int[] { 2, 3, 2, 2 };

    /// <summary>
    /// One line per finished stage 0–2, set by GetProgress. Stage 3 has no line because completion
    /// ends the chat instead.
    /// </summary>
    string[] npcChat = new string[] { "因为种种原因他们不得不一起面对敌人。", "虽然打败了敌人，但男主重伤，女主细心照顾，两人渐生情愫。", "最后他们幸福的在一起了，还得到了一把传世好剑！" };

    /// <summary>
    /// Current stage, from 0 to 3. GetProgress never advances it past 3.
    /// </summary>
    int progressIndex = 0;

    /// <summary>
    /// True only for the click that just finished a stage. It tells ClickAchieveItem and the item
    /// hooks that the chat was already refreshed and that the next slice must open.
    /// </summary>
    bool isOverOneTimes;


    /// <summary>
    /// Readies only the trigger NPC. The items are set up later by InitATItem, once the first
    /// trigger click is accepted.
    /// </summary>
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
        // Stage 0 slice. The extra hook is registered after the click handler and compares counter
        // 0 directly, so collecting the second of these items opens the stage 1 slice.
        for (int i = 0; i < 2; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4.0f);
            ATelements[i].InitControlAndID(this);
            // Copy the loop variable so each lambda captures its own index rather than the final
            // value of i.
            int temp = i;
            ATelements[temp].ElementContent.SetBoxState(true);
            ATelements[temp].ElementContent.SetL_ClickAction(() =>
            {
                ClickAchieveItem(temp);
            });
            ATelements[temp].ElementContent.AddL_ClickAction(() =>
            {
                if (_nowCount[0] == _setCount[0])
                {
                    InitNextItem();
                }
            });
        }
    }

    void InitNextItem()
    {
        // Runs after GetProgress has already advanced progressIndex, so the value here names the
        // slice to open. For example, finishing stage 0 leaves it at 1, which opens items 2–4.
        switch (progressIndex)
        {
            // Re-registers items 0 and 1 with only the collect handler and no follow-up hook.
            case 0:
                for (int i = 0; i < 2; i++)
                {
                    ATelements[i].transform.SetLocalPositionZ(-4.0f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[temp].ElementContent.SetBoxState(true);
                    ATelements[temp].ElementContent.SetL_ClickAction(() =>
                    {
                        ClickAchieveItem(temp);
                    });
                }
                break;

            case 1:
                for (int i = 2; i < 5; i++)
                {
                    ATelements[i].transform.SetLocalPositionZ(-4.0f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[temp].ElementContent.SetBoxState(true);
                    ATelements[temp].ElementContent.SetL_ClickAction(() =>
                    {
                        ClickAchieveItem(temp);
                    });
                    ATelements[temp].ElementContent.AddL_ClickAction(() =>
                    {
                        // isOverOneTimes is set only when this click ended the stage these items
                        // belong to.
                        if (isOverOneTimes)
                        {
                            InitNextItem();
                        }
                    });
                }
                break;
            case 2:
                for (int i = 5; i < 7; i++)
                {
                    ATelements[i].transform.SetLocalPositionZ(-4.0f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[temp].ElementContent.SetBoxState(true);
                    ATelements[temp].ElementContent.SetL_ClickAction(() =>
                    {
                        ClickAchieveItem(temp);
                    });
                    ATelements[temp].ElementContent.AddL_ClickAction(() =>
                    {
                        if (isOverOneTimes)
                        {
                            InitNextItem();
                        }
                    });
                }
                break;
            // The last slice also gets the hook, but GetProgress never sets isOverOneTimes at
            // stage 3, so the hook takes no further step.
            case 3:
                for (int i = 7; i < 9; i++)
                {
                    ATelements[i].transform.SetLocalPositionZ(-4.0f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[temp].ElementContent.SetBoxState(true);
                    ATelements[temp].ElementContent.SetL_ClickAction(() =>
                    {
                        ClickAchieveItem(temp);
                    });
                    ATelements[temp].ElementContent.AddL_ClickAction(() =>
                    {
                        if (isOverOneTimes)
                        {
                            InitNextItem();
                        }
                    });
                }
                break;
        }
    }
    /// <summary>
    /// The counter is raised and GetProgress runs before ClickATTask. This way the collect box
    /// receives the count of the stage that is now current, e.g. "0/3" right after stage 0 closes.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {

        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddNowCount(progressIndex);
        GetProgress();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        // When this click ended a stage, GetProgress has already re-shown the chat with the new
        // line, so only an ordinary click refreshes the count here.
        if (!isOverOneTimes)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completion uses the total over all stages, not progressIndex. With the default counts it
        // fires on the ninth item.
        if (_nowCount[0] + _nowCount[1] + _nowCount[2] + _nowCount[3] == ATelements.Count)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// isChatAni blocks re-entry while a chat animation runs. The first click asks the collect box
    /// whether the task may start: if accepted, it shows the opening chat and sets up stage 0;
    /// otherwise FailToCLick runs. Later clicks only re-show the chat.
    /// </summary>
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

    /// <summary>
    /// Returns a coloured "collected/needed" for the current stage only, e.g. "1/3" during stage 1.
    /// Returns an empty string when isShowCount is off.
    /// </summary>
    protected override string GetChatStr()
    {
        if (isShowCount)
        {
            return $"{HCUtils.AddRichColor(_nowCount[progressIndex].ToString() + "/" + _setCount[progressIndex].ToString(),"8C1111")}";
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

    void GetProgress()
    {
        // Cleared first so the flag reflects only this click.
        isOverOneTimes = false;
        // Excluding stage 3 keeps progressIndex at most 3, so every array lookup stays in range.
        if (_nowCount[progressIndex] == _setCount[progressIndex] && progressIndex <= 2)
        {
            isOverOneTimes = true;
            triggerChatStr = npcChat[progressIndex];
            triggerEle.transform.position = pos[progressIndex].position;
            // If a chat animation is playing, the new line is shown in the EndChat callback.
            // progressIndex is advanced immediately, so GetChatStr in that callback already
            // reports the next stage's count.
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
                // No animation is running, so mark one as running and re-show the chat at once
                // with the new line and the next stage's count.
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
    /// With isAutoAdd the count is previewed one ahead, e.g. "1/2" while counter 0 is still 0.
    /// </summary>
    public override string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
        {
            return (_nowCount[progressIndex] + 1) + "/" + _setCount[progressIndex];
        }
        return _nowCount[progressIndex] + "/" + _setCount[progressIndex];
    }

    /// <summary>
    /// Replaces the base completion. It parks the trigger at pos[3], marks the task ended, reports
    /// the achievement, closes any open chat and gives the NPC a closing line.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        triggerEle.transform.position = pos[3].position;
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
        {
            chatModel.EndChat(null);
        }
        triggerEle.TaskEnd(true, "下次再来帮我把！");
    }
}
