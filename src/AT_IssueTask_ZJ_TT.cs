/*
 * Runs an ordered hunt in which each dog in ATelements replies with its line from chatStrs. The
 * base trigger click starts the task; on that click only, the first dog gets its special sprite
 * and every dog under otherDogs becomes a trap. A right click swaps the current dog back to its
 * normal sprite and marks the next one. Clicking a dog already passed repeats its line, while a
 * dog out of turn or any trap dog barks and fails the task. isOver stops further clicks after
 * failure or the end of the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZJ_TT : AT_IssueTask
{
    public Transform otherDogs;
    /// <summary>
    /// Set by the first failing click and by EndThisTask; once true, item and trap clicks do
    /// nothing.
    /// </summary>
    bool isOver;
    string[] chatStrs = new string[]
    {
        "你说流苏啊？我是帮小花拿的，才不给你！",
        "那么丑的流苏！我才不喜欢！可是大黑哥哥喜欢，我只有让大黄帮我去拿了。我已经给大黑哥哥了。",
        "小白看见了流苏说想要，我就送给小白了。",
        "这个流苏是小姐姐的呀？那你帮我还给小姐姐吧。"
    };
    public List<Sprite> normalSps;
    public List<Sprite> specialSps;

    /// <summary>
    /// Index of the next dog that must be clicked; it also counts the dogs passed so far.
    /// </summary>
    int clickIndex;

    Dictionary<int, bool> itemShowChat_dic = new Dictionary<int, bool>();

    protected override void ClickTriggerEle()
    {
        // Remembered before the base call so the setup below runs only on the click that switches
        // the task on, not on later reshow clicks or a refused click.
        bool wasTriggered = isTaskTrigger;
        base.ClickTriggerEle();
        if (wasTriggered || !isTaskTrigger)
            return;
        clickIndex = 0;
        ATelements[clickIndex].ElementContent.SprteR.sprite = specialSps[clickIndex];
        //别的小狗点击回调
        for (int i = 0; i < otherDogs.childCount; i++)
        {
            var item = otherDogs.GetChild(i).GetComponent<AT_TaskItem>();
            // A trap dog's bark closes into the fail window; isOver makes the first trap click the
            // only one that counts.
            item.ElementContent.SetL_ClickAction(()=> {

                if (isOver) return;
                isOver = true;

                var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                model.chatStrDuringTime = 2;
                model.SetCutTextState(true);
                model.ShowChat(item.ChatPos.position, "汪汪汪,(翻译：咬死你)", 
                    model =>{

                       MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                           taskFailChatStr = "狗太多分不清？";
                           TaskManualFail();
                           EndThisTask();
                        }, "", achievementID);

                        model.InPool(0);
                    },null,1, item.chatOffset);
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
            return;

        //是否冷却
        if (!itemShowChat_dic.ContainsKey(clickItemIndex))
            itemShowChat_dic.Add(clickItemIndex, true);
        else
        {
            if (itemShowChat_dic[clickItemIndex] == true)
            {
                HCUtils.TimeTween(2f, null, () =>
                {
                    itemShowChat_dic[clickItemIndex] = false;
                });
                return;
            }
        }

        itemShowChat_dic[clickItemIndex] = true;
        //是否错误
        if (clickItemIndex <= clickIndex)
        {
            // With clickIndex 2, clicking dog 2 advances to 3, and dog 0 or 1 just repeats its
            // line. Dog 3 skips this block and reaches the failure below.
            if (clickItemIndex == clickIndex)
            {
                clickIndex++;
                ATelements[clickItemIndex].ElementContent.SprteR.sprite = normalSps[clickItemIndex];
                // After the fourth right dog, clickIndex is 4, the number of lines, and the task
                // completes 2 s later so the last line can show.
                if (clickIndex == chatStrs.Length)
                {
                    HCUtils.TimeTween(2f, null, () =>
                    {
                        CompleteTask(Vector3.zero);
                        EndThisTask();
                    });
                }

                // Marks the next dog; the empty catch ignores any failure here, such as clickIndex
                // running past the lists after the last dog.
                try
                {
                    ATelements[clickIndex].ElementContent.SprteR.sprite = specialSps[clickIndex];
                }
                catch { }
            }
            var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            model.chatStrDuringTime = 2;
            model.SetCutTextState(true);
            model.ShowChat(ATelements[clickItemIndex].ChatPos.position, chatStrs[clickItemIndex],
                    model =>
                    {
                        model.InPool(0);
                        itemShowChat_dic[clickItemIndex] = false;
                    }, null, 1, ATelements[clickItemIndex].chatOffset);
            return;
        }

        // Reached only when the clicked dog is ahead of clickIndex.
        isOver = true;
        var model1 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
        model1.chatStrDuringTime = 2;
        model1.SetCutTextState(true);
        model1.ShowChat(ATelements[clickItemIndex].ChatPos.position, "汪汪汪,(翻译：咬死你)",
            model =>
            {

                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                    taskFailChatStr = "狗太多分不清？";
                    TaskManualFail();
                    EndThisTask();

                }, "", achievementID);

                model.InPool(0);
            }, null, 1, ATelements[clickItemIndex].chatOffset);
    }
    /// <summary>
    /// Sets isOver and clears the trap dogs' chats.
    /// </summary>
    void EndThisTask()
    {
        isOver = true;
        for (int i = 0; i < otherDogs.childCount; i++)
        {
            var item = otherDogs.GetChild(i).GetComponent<AT_TaskItem>();
            item.Init_Chat(false, "");
        }
    }
}
