/*
 * Runs a collect-the-tools issue task whose request line shows a found-over-needed count for each
 * of five tools. Clicking the trigger, if the collect box accepts it, starts the task, builds the
 * line, shows it and sets up the items. Later trigger clicks re-show the same bubble. Each item
 * click hides its box, adds to the task count, raises that tool's counter, rebuilds and flashes
 * the line, and completes the task when nowCount reaches a nonzero setCount. StrCutLine wraps the
 * line.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;

public class AT_IssueTask_MGHP_NMG : AT_IssueTask
{
    /// <summary>
    /// Per-tool found counts, each shown against a need of 1; SetTaskInfo maps item indexes to
    /// them.
    /// </summary>
    private int np;
    private int yc;
    private int sz;
    private int cz;
    private int pdd;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while a bubble animates; the bubble callbacks clear it.
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                // SetStr runs before ShowChat, so the first bubble already carries the counts, all
                // 0/1.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                });
                // Item click handlers are set up only after the task has been accepted.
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(UnityEngine.Vector3.zero, false, null);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completes on the click that brings nowCount up to setCount; with setCount 5, that is the
        // fifth item click.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index) {
        // Indexes 0 to 4 map to cz, np, yc, sz and pdd in that order; any other index changes no
        // counter.
        switch (index)
        {
            case 0:
                cz++;
                break;
            case 1:
                np++;
                break;
            case 2:
                yc++;
                break;
            case 3:
                sz++;
                break;
            case 4:
                pdd++;
                break;
        }
    }

    private void SetStr() {
        // Each count is rendered as found/1 in color 8C1111, so np = 1 gives 1/1.
        string neiPingStr = HCUtils.AddRichColor(np + "/" + 1, "8C1111");
        string yuCaiStr = HCUtils.AddRichColor(yc + "/" + 1, "8C1111");
        string shuaZiStr = HCUtils.AddRichColor(sz + "/" + 1, "8C1111");
        string chuiZiStr = HCUtils.AddRichColor(cz + "/" + 1, "8C1111");
        string piDiaoDaoStr = HCUtils.AddRichColor(pdd + "/" + 1, "8C1111");
        triggerChatStr = "我想做一个蒙古皮画，工具不够可以帮我找来吗？我需要牛皮" + neiPingStr + "、油彩" + yuCaiStr + "、刷子" + shuaZiStr + "、锤子" + chuiZiStr + "、皮雕刀" + piDiaoDaoStr + "。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // The pattern is a character class, so each character is tested alone against the set of
        // the tag's characters. Matches are copied but not counted, so tag text and the digits 1
        // and 8 don't add to the line length.
        string _pattern = @"[<color=""#8C1111/>]";
        int _nowLineNum = 0;
        StringBuilder NormalBuild = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            NormalBuild.Append(_headStr[i]);
            string _target = _headStr[i].ToString();
            if (Regex.IsMatch(_target, _pattern)) continue;
            // A newline follows every eighth counted character, and the counter then restarts at
            // 0.
            _nowLineNum++;
            if (_nowLineNum != 0 && _nowLineNum % 8 == 0)
            {
                if (_nowLineNum == _headStr.Length - 1)
                {
                    continue;
                }
                _nowLineNum = 0;
                NormalBuild.Append("\n");
            }
        }
        return NormalBuild.ToString();
    }
}
