/*
 * Runs a scripted hold-up scene in stages. TriggerGame arms nishu, whose click opens sub-window 0,
 * and NextCompleteFirstTask plays a fanwei line and opens sub-window 1. NextCompleteSecondTask
 * starts an alternating liudehua/fanwei exchange that ends by arming the money button. The money
 * click chains more bubbles into a laugh round, and the final chain hands the task to police and
 * completes it. Sub-windows disable the scene's clicks while open, and TaskFail offers a retry
 * that rewinds to the nishu step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game3_WZJQ_LS : BaseGamePanel
{
    public AT_TriggerElement_LS fanwei;
    public AT_TriggerElement_LS police;
    public AT_TaskItem_LS nishu;
    public AT_TaskItem_LS liudehua;
    public AT_TaskItem_LS jiefei2;
    public Button money;
    AT_Issue_WuZeiJinQi taskComp;
    public Transform items;
    public Transform skip_btn;

    /// <summary>
    /// Alternates with fanwei_chats, eight lines each, starting with liudehua.
    /// </summary>
    string[] liudehua_chats = new string[8]
    {
        "报告打劫的，没有IQ卡",
        "我有IQ，你没有",
        "给你，你也用不了",
        "没有密码，IQ是智商",
        "智商是脑子",
        "我说你缺心眼",
        "钱！孝敬我爹的！",
        "我放起来了已经，你别找了"
    };
    
    string[] fanwei_chats = new string[8]
    {
        "怎么没有",
        "把你的给我，我不就有了吗？",
        "把密码给我，我就能用",
        "智商是什么东西，拿来",
        "你咒我没脑子！",
        "把你的钱交出来",
        "钱给我！",
        "小子交出来！"
    };

    public Transform tc_bg;
    public Transform[] tcs;

    /// <summary>
    /// Index of the next line to show from each array.
    /// </summary>
    int liudehua_chat_idx = 0;
    int fanwei_chat_idx = 0;
    public override void InitPanel()
    {
        // isInit keeps the sub-windows from being bound twice.
        if(isInit) return;
        isInit = true;
        for (int i = 0; i < tcs.Length; i++)
        {
            tcs[i].GetComponent<Game3_TC_LS>().InitTC(this);
        }
    }

    /// <summary>
    /// Retry path from TaskFail: rebinds the sub-windows, shows the task chat again and rearms
    /// nishu.
    /// </summary>
    void InitData()
    {
        for (int i = 0; i < tcs.Length; i++)
        {
            tcs[i].GetComponent<Game3_TC_LS>().InitTC(this);
        }
        taskComp.ShowChat();
        fanwei.ElementContent.SetBoxState(false);
        NextGoClickNishu();
    }

    public void TriggerGame(AT_Issue_WuZeiJinQi comp)
    {
        this.taskComp = comp;
        fanwei.HideMark();
        // fanwei stays unclickable because nishu is the first step.
        fanwei.ElementContent.SetBoxState(false);
        NextGoClickNishu();
    }

    void NextGoClickNishu()
    {
        HCUtils.Show(nishu.transform.GetChild(1));
        nishu.ElementContent.SetBoxState(true);
        // The click hides nishu's child 1 again, ends the task chat and opens sub-window 0.
        nishu.ElementContent.SetL_ClickAction(delegate
        {
            taskComp.ChatEnd();
            HCUtils.Hide(nishu.transform.GetChild(1));
            OpenTC(0);
        });
        
    }

    public void NextCompleteFirstTask()
    {
        NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChat.chatStrDuringTime = 3f;
        normalChat.ShowChat(fanwei.ChatPos.position, "对！打劫！把钱都交出来，IC,IP,__卡，通通告诉我密码！", delegate (NormalChatModel model)
        {
            model.InPool(0.0f);
            // Sub-window 1 opens only after this 3-second bubble ends.
            OpenTC(1);
        }, null, 1, ChatOffset.mid);
    }

    public void NextCompleteSecondTask()
    {
        // liudehua's box is switched off before the exchange starts.
        liudehua.ElementContent.SetBoxState(false);
        LiuDeHuaChat();
    }

    public void LiuDeHuaChat()
    {
        print("刘德华:" + liudehua_chat_idx);
        NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChat.chatStrDuringTime = 2f;
        // Trace: L0, F0, L1, F1 … L7, F7. liudehua_chat_idx rises right after the call that starts
        // fanwei's bubble, so when F7 ends it is already 8 and the money button is armed instead
        // of another line.
        normalChat.ShowChat(liudehua.ChatPos.position, liudehua_chats[liudehua_chat_idx], delegate (NormalChatModel model)
        {
            model.InPool(0.0f);
            
            if (fanwei_chat_idx < fanwei_chats.Length)
            {
                FanWeiChat();
                liudehua_chat_idx++;
            }
        });
    }

    void FanWeiChat()
    {
        print("范围:" + fanwei_chat_idx);
        NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChat.chatStrDuringTime = 2f;
        normalChat.ShowChat(fanwei.ChatPos.position, fanwei_chats[fanwei_chat_idx], delegate (NormalChatModel model)
        {
            model.InPool(0.0f);
            if (liudehua_chat_idx < liudehua_chats.Length)
            {
                LiuDeHuaChat();
                fanwei_chat_idx++;
            }
            else
            {
                // The money click hides the button and starts the three-bubble chain.
                money.onClick.AddListener(delegate
                {
                    HCUtils.Hide(money.transform);
                    FanWeiThirdChat();
                });
            }
        });
    }

    void FanWeiThirdChat()
    {
        NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChat.chatStrDuringTime = 2f;
        // Each bubble is pooled in its end callback before the next is fetched, so the lines play
        // in order: fanwei, liudehua, jiefei2, then the laugh round.
        normalChat.ShowChat(fanwei.ChatPos.position, "你耍我，这是死人用的钱。", delegate (NormalChatModel model)
        {
            model.InPool(0.0f);
            NormalChatModel normalChat1 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            normalChat1.chatStrDuringTime = 2f;
            normalChat1.ShowChat(liudehua.ChatPos.position, "我说了是给我爹的嘛。", delegate (NormalChatModel model1)
            {
                model1.InPool(0.0f);
                NormalChatModel normalChat2 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                normalChat2.chatStrDuringTime = 2f;
                normalChat2.ShowChat(jiefei2.ChatPos.position, "不许笑！", delegate (NormalChatModel model2)
                {
                    model2.InPool(0.0f);
                    AllPeopelLaugh();
                });
            });
        });
    }
    public ChatElement[] allPeopel;
    void AllPeopelLaugh()
    {
        for (int i = 0; i < allPeopel.Length; i++)
        {
            
            NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            // 9999 seconds keeps the laugh showing until that person is clicked.
            normalChat.chatStrDuringTime = 9999f;
            normalChat.ShowChat(allPeopel[i].ChatPos.position, "哈哈哈~", delegate (NormalChatModel model)
            {
                print("回收......");
                // The duration is set back to 2 so the pooled bubble does not carry 9999 seconds.
                normalChat.chatStrDuringTime = 2f;
                model.InPool(0.0f);
            });

            // Copy of i so that each click handler keeps its own index.
            int clickIdx = i;
            allPeopel[i].ElementContent.SetBoxState(true);
            allPeopel[i].ElementContent.SetL_ClickAction(delegate
            {
                // The last person only reacts once the others have been counted. With four people,
                // clicks on indices 0, 1 and 2 bring clickTotalTimes to 3 before index 3
                // continues.
                if (clickIdx == allPeopel.Length - 1)
                {
                    if (clickTotalTimes == allPeopel.Length - 1)
                    {
                        normalChat.chatStrDuringTime = 2f;
                        normalChat.InPool(0f);
                        FanWeiChat2();
                        allPeopel[clickIdx].ElementContent.SetBoxState(false);
                    }
                }
                else
                {
                    // Counts clicks on people other than the last; each click pools that person's
                    // bubble and turns off their box.
                    clickTotalTimes++;
                    print("点击次数: " + clickTotalTimes);
                    normalChat.chatStrDuringTime = 2f;
                    normalChat.InPool(0f);
                    allPeopel[clickIdx].ElementContent.SetBoxState(false);
                }
            });
        }
    }
    int clickTotalTimes = 0;
    void FanWeiChat2()
    {
        NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChat.chatStrDuringTime = 2f;
        normalChat.ShowChat(fanwei.ChatPos.position, "你怎么还在笑，腰上有什么东西！", delegate (NormalChatModel model)
        {
            model.InPool(0.0f);
            NormalChatModel normalChat1 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            normalChat1.chatStrDuringTime = 2f;
            // Police's bubble is placed with its own chatOffset, unlike the rest of the chain.
            normalChat1.ShowChat(police.ChatPos.position, "你来摸摸看？",delegate (NormalChatModel model1)
            {
                model1.InPool(0f);
                NormalChatModel normalChat2 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                normalChat2.chatStrDuringTime = 2f;
                normalChat2.ShowChat(fanwei.ChatPos.position, "这可是你说的，我来摸摸！", delegate (NormalChatModel model2)
                {
                    model2.InPool(0.0f);
                    NormalChatModel normalChat3 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                    normalChat3.chatStrDuringTime = 2f;
                    normalChat3.ShowChat(jiefei2.ChatPos.position, "你摸到什么了。", delegate (NormalChatModel model3)
                    {
                        model3.InPool(0.0f);
                        NormalChatModel normalChat4 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                        normalChat4.chatStrDuringTime = 2f;
                        normalChat4.ShowChat(fanwei.ChatPos.position, "枪!", delegate (NormalChatModel model4)
                        {
                            model4.InPool(0.0f);
                            // The trigger element is switched to police before completing, so the
                            // reward is tied to the police element. Police gets the task and its
                            // reward first: its own reward tap, armed by TaskEnd, needs them.
                            police.InitTriggerState(taskComp.finishElement, taskComp, false);
                            taskComp.triggerEle = police;
                            taskComp.CompleteTask(Vector3.zero);
                            police.ShowRewardPanel(taskComp);
                        });
                    });
                });
            },null,0,police.chatOffset);
        });
    }
    void OpenTC(int win_idx)
    {
        // win_idx indexes tcs; 0 and 1 are the only values passed here.
        var tc = tcs[win_idx].GetComponent<Game3_TC_LS>();
        // An already-open sub-window is left alone, so the background and clicks are not toggled
        // again.
        if(!tc.isOpened)
        {
            HCUtils.Show(tc_bg);
            tc.OpenWindow();
            ContorlAllAction(false);
        }
        
    }
    /// <summary>
    /// Undoes OpenTC: the background is hidden, and scene clicks and the close button come back on.
    /// </summary>
    public void CloseTC()
    {
        HCUtils.Hide(tc_bg);
        ContorlAllAction(true);
    }

    void ContorlAllAction(bool isOpen)
    {
        for (int i = 0; i < items.childCount; i++)
        {
            // A child without a ChatElement throws here; the error is logged and the loop goes on.
            try
            {
                items.GetChild(i).GetComponent<ChatElement>().ElementContent.SetBoxState(isOpen);
            }
            catch
            {
                Debug.LogError("未找到ChatElement!");
            }
        }
        // The close button follows the same state, so the panel cannot be closed while a
        // sub-window is open.
        this.obj_Close.SetActive(isOpen);
    }

    public void TaskFail()
    {
        // Fail chain: retry calls InitData, and giving up calls TaskManualFail on the task.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate ()
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(delegate
            {
                InitData();
            }, delegate
            {
                taskComp.TaskManualFail();
            }, "好像说的不太对");

        }, "不按剧本来？");
    }
}
