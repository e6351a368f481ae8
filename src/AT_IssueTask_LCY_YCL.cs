/*
 * Runs a collection task with three items, each needed once. A per-item counter feeds the
 * requester's chat line, which is rebuilt and wrapped after every click. The task completes when
 * nowCount reaches setCount. SetStr must run before the chat is shown or refreshed, because it
 * writes triggerChatStr.
 */
using UnityEngine;
using HyBrid;
using System.Text;

public class AT_IssueTask_LCY_YCL : AT_IssueTask
{
    /// <summary>
    /// Click count per item, indexed like ATelements. SetStr reads entries 0 to 2.
    /// </summary>
    private int[] item;

    public override void Awake()
    {
        base.Awake();
        item = new int[ATelements.Count];
    }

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
            // A refusal by the collect box routes to FailToCLick and leaves the task untriggered.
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

        // The returned value is ignored, because this call only updates the count shown in the
        // collect box.
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle));
        SetTaskInfo(clickItemIndex);
        SetStr();

        chatModel.FlashChatStr(triggerChatStr, GetChatStr());

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        // Completion is placed at the clicked item's chat position, so the last item clicked
        // decides where it appears.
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
        // Each counter is shown as "n/1".
        string a = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        string b = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        string c = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");
        triggerChatStr = "文房四宝，还差宣纸" + a + "、毛笔" + b + "、黑墨" + c + "三宝。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // Only characters of this fixed sentence advance the wrap count. Counter digits and markup
        // do not, provided they use none of these characters.
        string s = "文房四宝，还差宣纸、毛笔、黑墨三宝。";
        int count = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (s.Contains(_headStr[i].ToString()))
            {
                count++;
            }
            // A newline is inserted after every eighth counted character, and count then restarts
            // at 0.
            if (count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
            {
                count = 0;
                sb.Append("\n");
            }
        }

        return sb.ToString();
    }
}
