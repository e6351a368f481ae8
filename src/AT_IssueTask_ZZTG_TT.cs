/*
 * Runs a call-and-response song game: the men hold the lines in chatStrs and the women hold the
 * replies in chatStrs1, and the player must pick the men in index order. Each round shows a prompt
 * over every man. A right pick plays his line, and when it closes the next woman answers and new
 * prompts appear. A wrong pick fails with a retry choice that resets the indices, and a right pick
 * that reaches the last line completes the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZZTG_TT : AT_IssueTask
{
    public List<AT_TaskItem> mans;
    public List<AT_TaskItem> womans;

    string[] chatStrs1 = new string[]
    {
        "十姐妹双双来看病",
        "请了天鹅来诊脉",
        "画眉在笼中干着急"
    };
    string[] chatStrs = new string[]
    {
        "百鸟前来问吉凶",
        "八哥儿忙着请郎中",
        "气坏了鹞子向天冲",
        "鹦哥在架上不宽松"
    };

    int clickManIdx, clickWomanIdx;

    /// <summary>
    /// True from AutoShowChat until the next pick, so only one pick is judged per round of prompts.
    /// </summary>
    bool isCanClick;
    bool isOver;
    /// <summary>
    /// Per-man cooldown that stays true while his line is on screen.
    /// </summary>
    Dictionary<int, bool> click_dic = new Dictionary<int, bool>();

    List<NormalChatModel> chatModels = new List<NormalChatModel>();

    protected override void InitATItem()
    {
        // Runs the base trigger-click handling, then wires the women and men and opens the first
        // round.
        base.ClickTriggerEle();
        for (int i = 0; i < womans.Count; i++)
        {
            int idx = i;
            womans[i].ElementContent.SetL_ClickAction(()=> {
                // A woman repeats her reply only once it has been sung, that is when idx is below
                // clickWomanIdx; the chat offset is taken from the man with the same index.
                if(idx < clickWomanIdx)
                {
                    var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                    model.chatStrDuringTime = 2;
                    model.SetCutTextState(true);
                    model.ShowChat(womans[idx].ChatPos.position, chatStrs1[idx],
                        (model) =>
                        {
                            model.InPool(0);
                        }, null, 1, mans[idx].chatOffset);
                }
            });
        }
        for (int i = 0; i < mans.Count; i++)
        {
            int idx = i;
            mans[i].ElementContent.SetL_ClickAction(() => {
                //点击回调
                ClickManOfIndex(idx);
            });
        }

        AutoShowChat();
    }
    /// <summary>
    /// 点击男人小狗后,
    /// </summary>
    /// <param name="idx"></param>
    void ClickManOfIndex(int idx)
    {
        if (isOver)
            return;
        //是否冷却
        if (!click_dic.ContainsKey(idx))
            click_dic.Add(idx, true);
        else
        {
            // A click while that man's line is still up only schedules the flag back to false
            // after 2 s.
            if (click_dic[idx] == true)
            {
                HCUtils.TimeTween(2f, null, () =>
                {
                    click_dic[idx] = false;
                });
                return;
            }
        }

        click_dic[idx] = true;

        // Every pick, right or wrong, first removes the current round's prompts.
        for (int i = 0; i < chatModels.Count; i++)
        {
            chatModels[i].InPool(0);
        }
        chatModels.Clear();

        // A pick is right only if it is the next man and the round still takes a pick; a second
        // pick in the same round fails even on the right man.
        if (clickManIdx == idx && isCanClick)
        {
            clickManIdx++;
            isCanClick = false;
        }
        else
        {
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                // Retry resets both indices and isOver, reruns the trigger click and opens a new
                // round; giving up fails the task and ends it.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() => {
                    clickManIdx = 0;
                    clickWomanIdx = 0;
                    isOver = false;

                    ClickTriggerEle();
                    AutoShowChat();
                }, () => { TaskManualFail(); EndTheTask(); }, "山歌也是讲究对仗工整的，再试一下呢!", achievementID);
                
            }, "下一句不是这个哈！", achievementID);
        }

        // The picked man sings his line in either case. On close his cooldown clears and, unless
        // the game has ended, the next woman answers.
        isCanClick = false;
        var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
        model.chatStrDuringTime = 2;
        model.SetCutTextState(true);
        model.ShowChat(mans[idx].ChatPos.position,chatStrs[idx],
            (model) =>
            {
                model.InPool(0);
                click_dic[idx] = false;
                if (!isOver)
                    SkipWomanChat();
            }, null, 1, mans[idx].chatOffset);

        // Checked right after the pick, so after picks 0 to 3 clickManIdx is 4 and the task
        // completes while his line is showing. isOver then keeps the close callback from calling
        // SkipWomanChat, so three replies cover the four lines.
        if (clickManIdx >= chatStrs.Length)
        {
            CompleteTask(Vector3.zero);
            EndTheTask();
            triggerEle.ElementContent.SetBoxState(true);
            isOver = true;
        }
    }
    void AutoShowChat()
    {
        isCanClick = true;
        for (int i = 0; i < mans.Count; i++)
        {
            var chatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            // Prompts stay up with a duration of 600 until the next pick removes them; the close
            // callback sets the duration back to 2 before pooling.
            chatModel.chatStrDuringTime = 600;
            chatModel.SetCutTextState(true);
            chatModel.ShowChat(mans[i].ChatPos.position, "选我", (model) =>
            {
                chatModel.chatStrDuringTime = 2;
                model.InPool(0);
            }, null, 1, mans[i].chatOffset);
            // chatModels holds this round's prompts until the next pick returns them to the
            // pool.
            chatModels.Add(chatModel);
        }
    }
    /// <summary>
    /// Shows the reply at clickWomanIdx, opens the next round, then advances the index, so woman k
    /// answers right after man k.
    /// </summary>
    void SkipWomanChat()
    {
        var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
        model.chatStrDuringTime = 2;
        model.SetCutTextState(true);
        model.ShowChat(womans[clickWomanIdx].ChatPos.position, chatStrs1[clickWomanIdx],
            (model) =>
            {
                model.InPool(0);
            }, null, 1, mans[clickWomanIdx].chatOffset);
        AutoShowChat();
        clickWomanIdx++;
    }

    /// <summary>
    /// Clears the men's chats and enables the women's boxes so their sung replies can be replayed.
    /// </summary>
    void EndTheTask()
    {
        for (int i = 0; i < mans.Count; i++)
        {
            mans[i].Init_Chat(false, "");
        }
        for (int i = 0; i < womans.Count; i++)
        {
            womans[i].ElementContent.SetBoxState(true);
        }
    }
}
