/*
 * Runs a collect task whose chat line shows live counts of two kinds of musk deer. ClickTriggerEle
 * starts the task once CollectBox accepts it and opens the chat, or replays the chat if the task
 * has already started. Each found item raises one counter by its index, rebuilds the line and
 * completes the task when nowCount reaches a non-zero setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

//成就：麝香
public class AT_Issue_SheXiang : AT_IssueTask
{
    private int ms;
    private int ls;
    protected override void ClickTriggerEle()
    {
        // isChatAni blocks further clicks until the chat callback clears it.
        if (isChatAni)
        {
            return;
        }

        isChatAni = true;

        if (!isTaskTrigger)
        {
            // The task starts only if CollectBox.ClickATTask returns true; otherwise FailToCLick
            // runs.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();

                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false, ChatOffset.mid);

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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);

        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    //记录找到的马麝、林麝数量
    private void SetTaskInfo(int index)
    {
        // Items 0–2 count toward the first tally and any other index toward the second; both are
        // shown out of 3.
        if (index < 3)
        {
            ms++;
        }
        else
        {
            ls++;
        }
    }
    private void SetStr()
    {
        string str1 = HCUtils.AddRichColor($"{ms}/{3}", "8C1111");
        string str2 = HCUtils.AddRichColor($"{ls}/{3}", "8C1111");
        triggerChatStr = "麝香是很名贵的药材，马麝和林麝在这这儿能找到，别伤害它们。马麝" + str1 + "、林麝" + str2;
        triggerChatStr = StrCutLine(triggerChatStr);
    }
    private string StrCutLine(string _headStr)
    {
        // This is a character class, so any single character among < c o l r = " # 8 C 1 / > is
        // left uncounted. Tag text, and the digits 1 and 8 in the counts, do not advance the wrap.
        string reg = "[<color=\"#8C1111/>]";
        int index = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);

            if (!Regex.IsMatch(_headStr[i].ToString(), reg))
            {
                index++;
                // Every eighth counted character is followed by a newline, and the counter
                // restarts from zero.
                if (index != 0 && index % 8 == 0 && index != _headStr.Length - 1)
                {
                    index = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
