/*
 * Runs a feeding task whose request line counts two kinds of items: insects against 8 and
 * butterflies against 3. The first accepted trigger click builds the line and opens the chat. Each
 * item click bumps a counter, rebuilds and wraps the line and refreshes the chat, and the task
 * completes when the base counts match. A separate sheep element plays a chat and an animation and
 * then reveals the ken object.
 */
using DG.Tweening;
using Spine.Unity;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_NXT_TT : AT_IssueTask
{
    /// <summary>
    /// hd is the count shown after the butterfly word and cz the one after the insect word;
    /// SetTaskInfo splits clicks between them by item index.
    /// </summary>
    int hd, cz;

    public ChatElement_TT sheep;
    public Transform ken;
    bool isClick;
    public void Start()
    {
        sheep.ElementContent.SetBoxState(true);
        // A sheep click plays its chat and switches the skeleton on its third child to the
        // animation named animation. 1.5 s later it reveals ken and accepts clicks again; isClick
        // drops clicks in between.
        sheep.ElementContent.SetL_ClickAction(() => {
            if (isClick) return;
            isClick = true;
            sheep.ShowChat();
            var skA = sheep.MainObj.transform.GetChild(2).GetComponent<SkeletonAnimation>();
            skA.AnimationName = "animation";
            HCUtils.TimeTween(1.5f, null, () => {
                isClick = false;
                HCUtils.Show(ken);
            });
        });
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

        // The setCount check keeps a task with a zero target from completing on equal zero counts.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
    void SetTaskInfo(int index)
    {
        // Items 0 to 7 count as insects and every index from 8 up as a butterfly; for example,
        // index 9 raises hd so the line shows 1/3.
        if (index < 8)
            cz++;
        else
            hd++;
    }
    void SetStr()
    {
        string czStr = HCUtils.AddRichColor(cz + "/" + 8, "8C1111");
        string hdStr = HCUtils.AddRichColor(hd + "/" + 3, "8C1111");

        triggerChatStr = "我的小鸟儿饿了，能给我的小鸟儿找点吃食吗？蝴蝶" + hdStr + "、虫子" + czStr;
        triggerChatStr = StrCutLine(triggerChatStr);
    }
    /// <summary>
    /// Breaks the line after every 8 counted characters, with the count reset after each break. Any
    /// character found in the pattern's character class is copied without counting.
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
