/*
 * Runs a find-the-tools task. The first click on the trigger element starts the task if the
 * collect box accepts it, and opens a chat listing how many of each tool were found. Each found
 * item then raises its tool's tally and refreshes that chat text. At the last item the task
 * completes. SetStr rebuilds the text from the tallies, and StrCutLine wraps it.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System.Text;
public class AT_IssueTask_HASD_YCL : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        // isChatAni blocks new clicks until the current chat animation calls back.
        if (isChatAni) return;

        isChatAni = true;
        
        if(!isTaskTrigger)
        {
            if(MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this,GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position,triggerChatStr,GetChatStr(),()=>
                {
                    isChatAni = false;
                },false,ChatOffset.mid);

                InitATItem();
            }
            else FailToCLick();
        }
        else
        {
            // Once the task has started, clicks only show the existing chat again.
            chatModel.ReShowChat(triggerEle.ChatPos.position,()=>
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this,GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr,GetChatStr(),false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero,false,null);
        if(isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // The setCount != 0 check keeps a task with no configured count from completing at 0 == 0.
        if(nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    int zaozi,chuizi,qianzi;
    /// <summary>
    /// Tallies by item index: 0-1 count toward the first tool, 2-4 toward the second, and 5 and
    /// above toward the third, matching the totals 2, 3 and 2 shown by SetStr.
    /// </summary>
    void SetTaskInfo(int index)
    {
        if(index < 2)zaozi++;
        else if(index < 5)chuizi++;
        else qianzi++;
    }

    void SetStr()
    {
        string zaoziSt = HCUtils.AddRichColor(zaozi+"/"+2,"8C1111");
        string chuiziSt = HCUtils.AddRichColor(chuizi+"/"+3,"8C1111");
        string qianziSt = HCUtils.AddRichColor(qianzi+"/"+2,"8C1111");
        triggerChatStr = "工具不见了能帮我找找吗？凿子"+zaoziSt+"、"+"锤子"+chuiziSt+"、"+"钎子"+qianziSt+"。";
        triggerChatStr = StrCutLine(triggerChatStr);
    }
    private string StrCutLine(string _headStr)
    {
        string _regularExpression = @"[<color=""#8C1111/>]";//正则表达式
        int wordCount = 0;

        StringBuilder outputStr =new StringBuilder();

        for (int i = 0; i < _headStr.Length; i++)
        {
            outputStr.Append(_headStr[i]);

            // The pattern is a character class, so it tests a single character against the set
            // written in it (such as '<', 'c', '#', '8', '1', '/', '>'). Matching characters are
            // not counted. After every 10th counted character, a line break is appended.
            bool isRegularExpression = System.Text.RegularExpressions.Regex.IsMatch(_headStr[i].ToString(), _regularExpression);
            if (!isRegularExpression)
            {
                wordCount++;
                if (wordCount !=0 &&  wordCount % 10 == 0 && wordCount != _headStr.Length - 1)
                {
                    wordCount = 0;
                    outputStr.Append("\n");
                }
            }
        }

        return outputStr.ToString();
    }
}
