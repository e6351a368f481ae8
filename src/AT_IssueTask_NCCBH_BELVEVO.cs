/*
 * Runs a find-four-items task whose NPC chat lists each item with a found/1 count. The first
 * accepted NPC click starts the task, builds the text and arms the items, and later NPC clicks
 * reshow the chat. Each item click hides its box and raises both the overall count and that
 * element's entry in item. It then rebuilds the text, refreshes the chat and completes the task
 * once nowCount equals setCount.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;

public class AT_IssueTask_NCCBH_BELVEVO : AT_IssueTask
{
    /// <summary>
    /// One counter per element, indexed by the clicked element's index; SetStr reads entries 0-3,
    /// so at least four elements are needed.
    /// </summary>
    private int[] item;

    public override void Awake()
    {
        base.Awake();
        // Sized from ATelements.Count after base.Awake has run.
        item = new int[ATelements.Count];
    }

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

    private void SetTaskInfo(int index)
    {
        item[index] += 1;
    }

    private void SetStr()
    {
        // Each item shows a fixed total of 1, so 0/1 before it is found and 1/1 after.
        string lan = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        string yingke = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        string kongquen = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");
        string xianhe = HCUtils.AddRichColor(item[3] + "/" + 1, "8C1111");
        triggerChatStr = "想找兰花" + lan + "、迎客松" + yingke + "、孔雀" + kongquen + "、仙鹤" + xianhe + "来参考参考。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Counts only characters that also occur in sentenceStr, so tag and count characters never
    /// advance the counter, and adds a newline plus a space after every 8 counted ones. For
    /// example, 想找兰花 counts 4, the coloured count adds none, and 、迎客松 brings the total to 8, so the
    /// break falls after 松.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string sentenceStr = "想找兰花、迎客松、孔雀、仙鹤来参考参考。";
        int sentenceIndex = 0;

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (sentenceStr.Contains(_headStr[i].ToString()))
            {
                sentenceIndex++;
            }
            if (sentenceIndex != 0 && sentenceIndex % 8 == 0 && sentenceIndex != _headStr.Length - 1)
            {
                sentenceIndex = 0;
                sb.Append("\n ");
            }
        }
        return sb.ToString();
    }
}
