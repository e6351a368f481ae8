/*
 * Tracks a three-instrument collection. Element indices 0–1 count toward rewapu, 2–3 toward
 * kalongqin, and 4 and above toward dapu; each count is shown as n/2 in the trigger chat. Each
 * click updates the collect box, the counters and the chat text. The task completes when nowCount
 * reaches a non-zero setCount. SetStr rebuilds triggerChatStr from the counters, and StrCutLine
 * wraps it for display.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using System.Text;

public class AT_IssueTask_SMYP_HYS : AT_IssueTask
{
    [Space(20)]
    private int rewapu;
    private int kalongqin;
    private int dapu;

    public AT_IssueTask_XJDT_HYS aT_IssueTask_XJDT_HYS;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                // Built before the first ShowChat, so the opening text already shows 0/2 for every
                // instrument.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }
                , false, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
                return;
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

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        // Turning the box off first keeps the same item from being counted twice.
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        // The counters are updated before SetStr, so the flashed chat already includes this click.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);

        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        // Because of the setCount != 0 guard, a task with no target never completes from a click.
        if (nowCount == setCount && setCount != 0)
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }

    private void SetTaskInfo(int index)
    {
        if (index < 2)
        {
            rewapu++;
        }
        else if (index < 4)
        {
            kalongqin++;
        }
        else
        {
            dapu++;
        }
    }

    private void SetStr()
    {
        // AddRichColor wraps each n/2 count in the 8C1111 color.
        string rewapuStr = HCUtils.AddRichColor(rewapu + "/" + 2, "8C1111");
        string kalongqinStr = HCUtils.AddRichColor(kalongqin + "/" + 2, "8C1111");
        string dapuStr = HCUtils.AddRichColor(dapu + "/" + 2, "8C1111");
        triggerChatStr = "我的乐器丢了帮我找找吧！热瓦普" + rewapuStr + "、卡龙琴" + kalongqinStr+"、达甫"+ dapuStr + "。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // This is a character class, not a tag. Any single character among <, c, o, l, r, =, ", #,
        // 8, C, 1, / and > is not counted, so markup and those letters and digits take no line
        // width.
        string pattern = @"[<color=""#8C1111/>]";
        int index = 0;
        StringBuilder str = new StringBuilder();

        for (int i = 0; i < _headStr.Length; i++)
        {
            str.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                index++;

                // After every 12 counted characters, a newline is appended and the count restarts.
                // For example, a run of 24 counted characters gets breaks after the 12th and the
                // 24th.
                if (index != 0 && index % 12 == 0 && index != _headStr.Length - 1)
                {
                    index = 0;
                    str.Append("\n");
                }
            }
        }
        return str.ToString();
    }
}
