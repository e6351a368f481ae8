/*
 * Runs a chain of four talking elements in which clicking one unlocks the next. InitATItem saves
 * each element's own chat string in setStr and gives element 0 the first line of personStr. It
 * then sets element 0's highlight colour and wires its click. ClickAchieveItem wires each
 * following element in turn, and clicking the fourth completes the task. CompleteTask and
 * TaskTimeOut both restore the saved chat strings.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_HH_LJS : AT_IssueTask
{
    /// <summary>
    /// Moves every element to local z = -4 and enables its click box before the chain starts.
    /// Exactly four elements are read here, so ATelements needs at least four.
    /// </summary>
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
            ATelements[i].ElementContent.SetBoxState(true);
        }

        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        setStr[2] = ATelements[2].chatStr;
        setStr[3] = ATelements[3].chatStr;

        // chainStep is the lowest index that may still advance the chain.
        chainStep = 0;
        ATelements[0].Init_Chat(true , personStr[0]);

        ((AT_TaskItem_HH_LJS)ATelements[0]).ChangeClickChatColor(1);
        ATelements[0].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(0); });
    }

    /// <summary>
    /// Clicks on an index below chainStep are ignored. For example, clicking 0 sets chainStep to 1,
    /// so a second click on 0 returns early while a click on 1 sets it to 2.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex < chainStep) return;
        chainStep = clickItemIndex + 1;

        if (clickItemIndex == 0)
        {
            ATelements[1].Init_Chat(true, personStr[1]);

            ((AT_TaskItem_HH_LJS)ATelements[1]).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(1); });
        }

        if (clickItemIndex == 1)
        {
            ATelements[2].Init_Chat(true, personStr[2]);

            ((AT_TaskItem_HH_LJS)ATelements[2]).ChangeClickChatColor(1);
            ATelements[2].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(2); });
        }

        if (clickItemIndex == 2)
        {
            ATelements[3].Init_Chat(true, personStr[3]);

            ((AT_TaskItem_HH_LJS)ATelements[3]).ChangeClickChatColor(1);
            ATelements[3].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(3); });
        }

        // The last element finishes the task. Every element is then set back to colour index 0.
        if (clickItemIndex == 3)
        {
            CompleteTask(Vector3.zero);
            for (int i = 0; i < ATelements.Count; i++)
            {
                ((AT_TaskItem_HH_LJS)ATelements[i]).ChangeClickChatColor(0);
            }
        }
    }

    /// <summary>
    /// The first accepted click starts the task and sets up the chain through InitATItem.
    /// </summary>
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
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, "", () => { isChatAni = false; }, true, ChatOffset.mid);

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

    /// <summary>
    /// The base completion runs first, and then each element's own chat string, saved in
    /// InitATItem, is restored.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);

    }
    /// <summary>
    /// Restores the saved chat strings after a timeout, just as completion does.
    /// </summary>
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();

        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
    }

    string[] personStr = { "哦，刚刚在这里见到了一只绣花鞋，我把他放在了采和的篮子里。",
                          "刚刚铁拐李说他脚冷，穿走了。",
                          "啊？那是仙姑的鞋子啊？刚刚被哮天犬叼走，吕洞宾追去了。",
                          "呐，仙姑的鞋子，为了追回鞋子，我还被狗咬了一口，你帮我还给她吧。",};
    string[] setStr = { "", "", "", ""};
    int chainStep = 0;
}
