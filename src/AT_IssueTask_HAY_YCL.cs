/*
 * Runs a collection task where four tracked items each have a progress counter, and the
 * requester's chat line shows each counter. Clicking the trigger element starts the task and opens
 * the chat. Each click on an item then updates its counter, rebuilds the line and refreshes the
 * chat. The task completes once the base class's nowCount reaches setCount. SetStr must run before
 * the chat is shown or refreshed, because it writes triggerChatStr.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using HyBrid;
using System.Text;

public class AT_IssueTask_HAY_YCL : AT_IssueTask
{
    /// <summary>
    /// Click count per item, indexed like ATelements. SetStr reads entries 0 to 3, so ATelements
    /// needs at least four elements.
    /// </summary>
    private int[] item;

    public override void Awake()
    {
        base.Awake();
        // The array is sized in Awake so that it exists before any click can reach SetTaskInfo or
        // SetStr.
        item = new int[ATelements.Count];
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry while a chat animation plays. Each branch that shows a chat
        // clears it in that chat's completion callback.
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
            // The collect box must accept the task before anything starts. A false result means
            // FailToCLick runs and nothing is triggered.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle)))
            {
                TriggerTask();

                triggerEle.TriggerGame();

                // SetStr runs first so that the opening chat already shows every counter at 0/1.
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
            // Once the task has been triggered, a click on the requester only replays the existing
            // chat.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();
        // The result is ignored here, because the task is already accepted and this call only
        // pushes the new count to the collect box.
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle));
        SetTaskInfo(clickItemIndex);
        SetStr();

        chatModel.FlashChatStr(triggerChatStr, GetChatStr());

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        // The setCount != 0 guard stops a task with no target from completing when nowCount is
        // also 0.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        item[index]++;
    }

    private void SetStr()
    {
        // Each counter is shown as "n/1", because each of the four items is needed once.
        string a = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        string b = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        string c = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");
        string d = HCUtils.AddRichColor(item[3] + "/" + 1, "8C1111");
        triggerChatStr = "我要买玉凉席" + a + "、玉座垫" + b + "、玉枕" + c + "、玉拖鞋" + d + "。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // s lists every character of the fixed sentence. Only characters that appear in s advance
        // the count, so inserted counter text and markup are not counted as long as they contain
        // none of those characters.
        string s = "我要买玉凉席、玉座垫、玉枕、玉拖鞋。";
        int count = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (s.Contains(_headStr[i].ToString()))
            {
                count++;
            }
            // A newline follows every eighth counted character. For example, the first six
            // characters of the sentence, then the markup, then "、" and the next character make
            // eight, so the break comes after that character and count restarts at 0.
            if (count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
            {
                count = 0;
                sb.Append("\n");
            }
        }

        return sb.ToString();
    }
}
