/*
 * Runs a find-items task that tracks three kinds of model separately and shows each kind's count,
 * out of 2, in the NPC's chat. The first NPC click that the collect box accepts starts the task,
 * builds the text, opens the chat and arms the items. After that, NPC clicks only reshow the chat.
 * Each item click raises both the overall count and its kind's count, rebuilds and line-breaks the
 * text, and refreshes the chat. The task completes once nowCount equals setCount.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_HHHHZ_BELVEVO : AT_IssueTask
{
    private int danglu;
    private int bianzhong;
    private int yuyangong;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks further clicks until the chat's callback clears it.
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                // SetStr runs before ShowChat, so the first display already carries the 0/2
                // counts.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
            {
                isChatAni = false;
            });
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
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Maps element index to kind: 0-1 raise bianzhong, 2-3 raise danglu, and 4 and up raise
    /// yuyangong; for example, index 3 adds one to danglu.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        if (index < 2)
        {
            bianzhong += 1;
        }
        else if (index < 4)
        {
            danglu += 1;
        }
        else
        {
            yuyangong += 1;
        }
    }

    private void SetStr()
    {
        // Every kind shows a fixed total of 2, for example 1/2 after one find.
        string danglustr = HCUtils.AddRichColor(danglu + "/" + 2, "8C1111");
        string bianzhongstr = HCUtils.AddRichColor(bianzhong + "/" + 2, "8C1111");
        string yuyangongstr = HCUtils.AddRichColor(yuyangong + "/" + 2, "8C1111");
        triggerChatStr = "帮我找找青铜错金当卢模型" + danglustr + "，编钟模型" + bianzhongstr + "，鱼雁宫灯模型" + yuyangongstr + "，它们和桌上的东西长一样。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Adds a newline after every 8 characters that the bracket class does not match. The class
    /// holds &lt; c o l r = " # 8 C 1 / &gt;, so rich-text tag characters are not counted, and a
    /// break only ever follows a counted character and never splits a tag. For example, 帮我找找青铜错金
    /// has 8 counted characters, so a newline follows 金.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string sentenceStr = "[<color=\"#8C1111/>]";
        int sentenceIndex = 0;

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), sentenceStr))
            {
                sentenceIndex++;
                if (sentenceIndex != 0 && sentenceIndex % 8 == 0 && sentenceIndex != _headStr.Length - 1)
                {
                    sentenceIndex = 0;
                    sb.Append("\n");
                }
            }
        }

        return sb.ToString();
    }
}
