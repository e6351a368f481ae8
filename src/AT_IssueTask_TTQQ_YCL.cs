using UnityEngine;
using DG.Tweening;
using HyBrid;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Runs a collection task where items are grouped by index: 0 to 2 feed one counter (target 3), 3
/// and 4 a second (target 2), and 5 and above a third (target 3). After each click the counters are
/// written into the requester's line, which is wrapped every eight counted characters, and the task
/// completes once nowCount reaches setCount.
/// </summary>
public class AT_IssueTask_TTQQ_YCL : AT_IssueTask
{
    private int muyi = 0;
    private int muzhuo = 0;
    private int mudeng = 0;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        else
        {
            isChatAni = true;
        }

        if (!isTaskTrigger)
        {
            // A refusal routes to FailToCLick and nothing is triggered.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle)))
            {
                TriggerTask();

                triggerEle.TriggerGame();

                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();

        // The return value is ignored here, because the call only refreshes the collect box count.
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle));
        SetTaskInfo(clickItemIndex);
        SetStr();

        chatModel.FlashChatStr(triggerChatStr, GetChatStr());

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Maps an item index to its group. Indices 0 to 2 count for the first group, 3 and 4 for the
    /// second, and any larger index for the third.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        if (index < 3)
        {
            muyi++;
        }
        else if (index < 5)
        {
            muzhuo++;
        }
        else
        {
            mudeng++;
        }
    }

    private void SetStr()
    {
        // The denominators 3, 2 and 3 are fixed in the code, so they match the index ranges in
        // SetTaskInfo only while ATelements holds eight items.
        string a = HCUtils.AddRichColor(muyi + "/" + 3, "8C1111");
        string b = HCUtils.AddRichColor(muzhuo + "/" + 2, "8C1111");
        string c = HCUtils.AddRichColor(mudeng + "/" + 3, "8C1111");
        triggerChatStr = "家里做酒席需要，木椅" + a + "、木桌" + b + "、木凳" + c + "。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        int count = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);

            // The pattern is a character class, so any single character listed in it is skipped.
            // Every other character counts. For example, the opening sentence's first eight
            // characters reach 8, the newline goes right after the comma, and count resets.
            if (!Regex.IsMatch(_headStr[i].ToString(), "[<color=\"#8C1111/>]"))
            {
                count++;
                if (count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
                {
                    count = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
