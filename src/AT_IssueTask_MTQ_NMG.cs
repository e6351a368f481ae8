/*
 * Runs a recruit-the-band issue task whose request line shows a found-over-needed count for each
 * of five roles. Clicking the trigger, if the collect box accepts it, starts the task, builds and
 * shows the line, and sets up the items. Later trigger clicks re-show the bubble. Each item click
 * hides its box, adds to the task count, raises that role's counter, rebuilds and flashes the
 * line, and completes the task when nowCount reaches a nonzero setCount. StrCutLine wraps the
 * line.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;

public class AT_IssueTask_MTQ_NMG : AT_IssueTask
{
    /// <summary>
    /// Per-role found counts, each shown against a need of 1; SetTaskInfo maps item indexes to
    /// them.
    /// </summary>
    private int gz;
    private int eh;
    private int dz;
    private int zc;
    private int gs;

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
                // The line is built before ShowChat, so the first bubble already reads 0/1 for
                // every role.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                });
                // Item handlers are set up only after the task has been accepted.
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
        // Completes on the click that brings nowCount up to setCount, for example the fifth pick
        // when setCount is 5.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        // Indexes 0 to 4 map to dz, eh, zc, gz and gs in that order; other indexes change nothing.
        switch (index)
        {
            case 0:
                dz++;
                break;
            case 1:
                eh++;
                break;
            case 2:
                zc++;
                break;
            case 3:
                gz++;
                break;
            case 4:
                gs++;
                break;
        }
    }

    private void SetStr()
    {
        // Each local holds one counter as found/1 in color 8C1111; the local names don't match the
        // counters they read, so go by the counter in each call.
        string neiPingStr = HCUtils.AddRichColor(gz + "/" + 1, "8C1111");
        string yuCaiStr = HCUtils.AddRichColor(eh + "/" + 1, "8C1111");
        string shuaZiStr = HCUtils.AddRichColor(dz + "/" + 1, "8C1111");
        string chuiZiStr = HCUtils.AddRichColor(zc + "/" + 1, "8C1111");
        string piDiaoDaoStr = HCUtils.AddRichColor(gs + "/" + 1, "8C1111");
        triggerChatStr = "我梦想着我能上春晚！小朋友，我看你骨骼惊奇，帮我组建一个乐队呗。乐队还差古筝" + neiPingStr + "、二胡" + yuCaiStr + "、笛子" + shuaZiStr + "、主唱" + chuiZiStr + "、鼓手" + piDiaoDaoStr + "";
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // Each character is matched alone against this character class. Matching characters are
        // copied without being counted, so tag text and the digits 1 and 8 don't lengthen a line.
        string _pattern = @"[<color=""#8C1111/>]";
        int _nowLineNum = 0;
        StringBuilder NormalBuild = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            NormalBuild.Append(_headStr[i]);
            string _target = _headStr[i].ToString();
            if (Regex.IsMatch(_target, _pattern)) continue;
            // After every eighth counted character a newline is appended and the counter restarts.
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
