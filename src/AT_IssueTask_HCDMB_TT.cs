/*
 * Runs a collect task whose request line lists five ingredients, each needed once. The first
 * trigger click starts the task only if the collect box accepts it; it then builds the line and
 * opens the chat. Each later item click bumps the matching counter, rebuilds the line and
 * refreshes the open chat. The task completes once the base counts match. isChatAni blocks trigger
 * clicks until the chat reports that its animation is done.
 */
using DG.Tweening;
using Spine.Unity;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_HCDMB_TT : AT_IssueTask
{
    /// <summary>
    /// Found counts per ingredient, each shown against a target of 1; SetTaskInfo fills them by
    /// item index.
    /// </summary>
    int zft, hh, fy, hl, lm;

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; });
                InitATItem();
            }
            else
                FailToCLick();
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);

        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        // The setCount check keeps a task with a zero target from completing just because both
        // counts are equal.
        if(nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
    /// <summary>
    /// Maps item index to counter: 0 hh, 1 zft, 2 lm, 3 fy, 4 hl; any other index changes nothing,
    /// so the line stays the same.
    /// </summary>
    void SetTaskInfo(int index)
    {
        switch (index)
        {
            case 0:
                hh++;
                break;
            case 1:
                zft++;
                break;
            case 2:
                lm++;
                break;
            case 3:
                fy++;
                break;
            case 4:
                hl++;
                break;
            default:
                break;
        }
    }
    void SetStr()
    {
        string zftStr = HCUtils.AddRichColor(zft + "/" + 1, "8C1111");
        string hhStr = HCUtils.AddRichColor(hh + "/" + 1, "8C1111");
        string fyStr = HCUtils.AddRichColor(fy + "/" + 1, "8C1111");
        string hlStr = HCUtils.AddRichColor(hl + "/" + 1, "8C1111");
        string lmStr = HCUtils.AddRichColor(lm + "/" + 1, "8C1111");

        triggerChatStr = "过节了，准备要做五色糯米饭了，首先要染色，能帮我去找找紫蕃藤" + zftStr + "、黄花" + hhStr + "、枫叶" + fyStr + "、红蓝" + hlStr + "、糯米" + lmStr + "吗？";
        triggerChatStr = StrCutLine(triggerChatStr);
    }
    /// <summary>
    /// Inserts a newline after every 8 counted characters, and counting restarts at 0 after each
    /// break. Each character is matched alone against a character class, so any character listed in
    /// it is copied without being counted. The listed characters are the angle brackets, slash,
    /// quote, #, =, the letters c, o, l, r, C and the digits 1 and 8.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string pattern = "[<color=\"#8C1111/>]";
        int pos = 0;

        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            strBuilder.Append(_headStr[i]);

            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                pos++;
                if (pos != 0 && pos % 8 == 0 && pos != _headStr.Length - 1)
                {
                    pos = 0;
                    strBuilder.Append("\n");
                }
            }

        }

        return strBuilder.ToString();
    }
}
