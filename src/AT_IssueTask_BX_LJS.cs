/*
 * Runs a colour-mixing puzzle that spans rounds. Clicking an oil drum reveals its paint, and each
 * paint click is appended to clickIndex. The second paint click decides the round. In round 1 the
 * pair must contain 1 and 2, and in round 2 it must contain 0 and 2. A passing pair shows the
 * reset element, and Reset moves to the next round with clickIndex cleared. In any later round a
 * third click decides the outcome, which succeeds only if all three colours appear. A failure
 * opens the fail window chain, whose retry path GameAgain returns everything to round 1.
 */
using System.Collections.Generic;
using System;
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class AT_IssueTask_BX_LJS : AT_IssueTask
{
    [Header("红黄蓝")]
    public ElementContent[] elementContents_youqitong;
    public ElementContent[] elementContents_yanliao;
    public GameObject[] yanliao;
    public GameObject[] taijitu;
    public GameObject[] taijitu2;
    public GameObject[] sanyuanse;
    public ElementContent ele_Reset;
    public string failString;
    /// <summary>
    /// Set once a round's pair passes. While it is set, clicking an oil drum no longer re-enables
    /// its paint.
    /// </summary>
    private bool isInRoundOneOver = false;

    private string[] chatStr = { "啧啧啧，这绿色不好看，换成紫色试试呢？", "算了算了，这也不好看，还是用原来的黑色吧！", "想来点创新，把这个太极涂成绿色的！" };
    void Start()
    {
        // The callback runs through the level manager's common handler. When achievement 11 is
        // already complete, it restores the finished picture and all the paints.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[11]) 
            {
                HCUtils.Show(taijitu[3]);
                for (int i = 0; i < yanliao.Length; i++)
                {
                    HCUtils.Show(yanliao[i]);
                }
            }
        });


        HCUtils.Hide(ele_Reset.gameObject);
        // The loop is bounded by the oil-drum array, so the paint array must be at least as long.
        for (int i = 0; i < elementContents_youqitong.Length; i++)
        {
            elementContents_youqitong[i].SetBoxState(false);
            elementContents_yanliao[i].SetBoxState(false);
        }
        ele_Reset.AddL_ClickAction(() => 
        {
            Reset();
        });

        
    }

    /// <summary>
    /// isChatAni blocks re-entry until the chat callback clears it. The first accepted click starts
    /// the task and enables every oil drum, a refused click goes to FailToCLick, and later clicks
    /// only replay the existing chat.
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, ChatOffset.mid);

                for (int i = 0; i < elementContents_youqitong.Length; i++)
                {
                    elementContents_youqitong[i].SetBoxState(true);
                }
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
    /// index selects the oil drum, its paint box and its paint object together, so the three arrays
    /// must line up by position.
    /// </summary>
    public void Z_ClickYouQiTong(int index) 
    {
        elementContents_youqitong[index].SetBoxState(false);
        if(!isInRoundOneOver)
        elementContents_yanliao[index].SetBoxState(true);
        HCUtils.Show(yanliao[index]);
    }
    /// <summary>
    /// clickIndex keeps the order of clicks and may hold repeats, such as 0,0. The branches below
    /// test both membership and position.
    /// </summary>
    public void Y_ClickYanLiao(int index)
    {
        clickIndex.Add(index);
        // On the first click, only the single colour's swatch is shown.
        if (clickIndex.Count == 1)
        {
            HCUtils.Show(sanyuanse[index]);
        }
        if (clickIndex.Count == 2)
        {
            // The first swatch is hidden before the mix result is shown. A same-colour pair
            // re-shows that swatch below.
            if (sanyuanse.Length!=0)
            {
                HCUtils.Hide(sanyuanse[clickIndex[0]]);
            }
            // Each mix of two different colours shows its own picture. The pair 0 and 1 shows
            // taijitu[2], 0 and 2 shows taijitu[1], and 1 and 2 shows taijitu[0].
            if (clickIndex.Contains(0) && clickIndex.Contains(1))
            {
                HCUtils.Show(taijitu[2]);
            }
            else if (clickIndex.Contains(0) && clickIndex.Contains(2))
            {
                HCUtils.Show(taijitu[1]);
            }
            else if (clickIndex.Contains(1) && clickIndex.Contains(2))
            {
                HCUtils.Show(taijitu[0]);
            }
            else if (clickIndex[0] == 0 && clickIndex[1] == 0)
            {
                HCUtils.Show(sanyuanse[0]);
            }
            else if (clickIndex[0] == 1 && clickIndex[1] == 1)
            {
                HCUtils.Show(sanyuanse[1]);
            }
            else if (clickIndex[0] == 2 && clickIndex[1] == 2)
            {
                HCUtils.Show(sanyuanse[2]);
            }
            // Every paint box is disabled whether the pair passes or fails. Further clicks then
            // need the reset element or the retry path.
            if (roundNum==1)
            {
                for (int i = 0; i < elementContents_yanliao.Length; i++)
                {
                    elementContents_yanliao[i].SetBoxState(false);
                }
                // Order does not matter here, because 2 then 1 passes as well as 1 then 2.
                if (clickIndex.Contains(1) && clickIndex.Contains(2))
                {
                    HCUtils.Show(ele_Reset.gameObject);
                    isInRoundOneOver = true;
                    chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[0], GetChatStr(), () => { isChatAni = false; }, true, ChatOffset.mid);

                }
                else 
                {
                    GameFail();
                }
            }
            else if (roundNum==2)
            {
                for (int i = 0; i < elementContents_yanliao.Length; i++)
                {
                    elementContents_yanliao[i].SetBoxState(false);
                }
                if (clickIndex.Contains(0) && clickIndex.Contains(2))
                {
                    HCUtils.Show(ele_Reset.gameObject);
                    isInRoundOneOver = true;
                    chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[1], GetChatStr(), () => { isChatAni = false; }, true, ChatOffset.mid);

                }
                else
                {
                    GameFail();
                }
            }
            
        }
        else if(clickIndex.Count == 3)
        {
            //正确
            if (clickIndex.Contains(0) && clickIndex.Contains(1) && clickIndex.Contains(2))
            {
                for (int i = 0; i < taijitu.Length; i++)
                {
                    if (taijitu[i].gameObject.activeSelf)
                    {
                        HCUtils.Hide(taijitu[i]);
                    }
                }
                for (int i = 0; i < sanyuanse.Length; i++)
                {
                    if (sanyuanse[i].gameObject.activeSelf)
                    {
                        HCUtils.Hide(sanyuanse[i]);
                    }
                }

                // Any partial mix or swatch is hidden first, so only the final picture remains
                // before CompleteTask.
                HCUtils.Show(taijitu[3]);
                CompleteTask(Vector3.zero);
                HCUtils.Hide(ele_Reset.gameObject);

            }
            else//错误
            {
                GameFail();
                for (int i = 0; i < taijitu.Length; i++)
                {
                    if (taijitu[i].gameObject.activeSelf)
                    {
                        HCUtils.Hide(taijitu[i]);
                    }
                }
                for (int i = 0; i < sanyuanse.Length; i++)
                {
                    if (sanyuanse[i].gameObject.activeSelf)
                    {
                        HCUtils.Hide(sanyuanse[i]);
                    }
                }
                // With two colours present, the sum of the three indices tells which one was used
                // twice. For colours 0 and 1, a sum of 1 means 0,0,1 and a sum of 2 means 0,1,1.
                // For colours 1 and 2, 4 means 1,1,2 and 5 means 1,2,2. For colours 0 and 2, 2
                // means 0,0,2 and 4 means 0,2,2.
                if (clickIndex.Contains(0) && clickIndex.Contains(1)&&!clickIndex.Contains(2)&&clickIndex[0]+ clickIndex[1]+ clickIndex[2]==1)
                {
                    HCUtils.Show(taijitu2[0]);
                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(1) && !clickIndex.Contains(2) && clickIndex[0] + clickIndex[1] + clickIndex[2] == 2)
                {
                    HCUtils.Show(taijitu2[1]);
                }
                else if (clickIndex.Contains(1) && clickIndex.Contains(2) && !clickIndex.Contains(0) && clickIndex[0] + clickIndex[1] + clickIndex[2] == 4)
                {
                    
                    HCUtils.Show(taijitu2[4]);
                }
                else if (clickIndex.Contains(1) && clickIndex.Contains(2) && !clickIndex.Contains(0) && clickIndex[0] + clickIndex[1] + clickIndex[2] == 5)
                {
                    HCUtils.Show(taijitu2[5]);
                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(2) && !clickIndex.Contains(1) && clickIndex[0] + clickIndex[1] + clickIndex[2] == 2)
                {
                    HCUtils.Show(taijitu2[2]);
                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(2) && !clickIndex.Contains(1) && clickIndex[0] + clickIndex[1] + clickIndex[2] == 4)
                {
                    HCUtils.Show(taijitu2[3]);
                }
                else if (clickIndex.Contains(0) && !clickIndex.Contains(2) && !clickIndex.Contains(1))
                {
                    HCUtils.Show(sanyuanse[0]);
                }
                else if (clickIndex.Contains(1) && !clickIndex.Contains(2) && !clickIndex.Contains(0))
                {
                    HCUtils.Show(sanyuanse[1]);
                }
                else if (clickIndex.Contains(2) && !clickIndex.Contains(0) && !clickIndex.Contains(1))
                {
                    HCUtils.Show(sanyuanse[2]);
                }
            }
        }
    }
    /// <summary>
    /// The click sequence for the current round. Both Reset and GameAgain clear it.
    /// </summary>
    private List<int> clickIndex = new List<int>();
    /// <summary>
    /// Starts at 1. Reset increments it and GameAgain sets it back to 1.
    /// </summary>
    int roundNum = 1;
    /// <summary>
    /// The fail window opens first. Its close callback opens the retry window, which calls
    /// GameAgain on retry and GameClose on giving up.
    /// </summary>
    private void GameFail() 
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameClose, "注意哪几个颜色混在一起才能出来需要的颜色哦。",achievementID);
        },failString, achievementID);
    }
    private void GameClose() 
    {
        TaskManualFail();
    }

    /// <summary>
    /// Returns the puzzle to its state just after triggering. All oil drums are enabled, every
    /// paint and picture is hidden, and round and click state are reset.
    /// </summary>
    private void GameAgain() 
    {
        
        chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[2], GetChatStr(), () => { isChatAni = false; }, true, ChatOffset.mid);
        for (int i = 0; i < elementContents_youqitong.Length; i++)
        {
            elementContents_youqitong[i].SetBoxState(true);
            elementContents_yanliao[i].SetBoxState(false);
            HCUtils.Hide(yanliao[i]);
            
        }
        for (int i = 0; i < taijitu.Length; i++)
        {
            HCUtils.Hide(taijitu[i]);
        }
        for (int i = 0; i < taijitu2.Length; i++)
        {
            HCUtils.Hide(taijitu2[i]);
        }
        for (int i = 0; i < sanyuanse.Length; i++)
        {
            HCUtils.Hide(sanyuanse[i]);
        }
        HCUtils.Hide(ele_Reset.gameObject);
        isInRoundOneOver = false;
        roundNum = 1;
        clickIndex.Clear();
    }

    /// <summary>
    /// The reset element is hidden as well, so it cannot start a new round after the task has
    /// failed.
    /// </summary>
    public override void TaskManualFail()
    {
        base.TaskManualFail();
        HCUtils.Hide(ele_Reset.gameObject);
    }

    /// <summary>
    /// Advances the round and re-enables every paint box. It also hides the reset element, clears
    /// the clicks and removes the previous mix pictures.
    /// </summary>
    void Reset() 
    {
        isInRoundOneOver = false;
        roundNum++;
        for (int i = 0; i < elementContents_yanliao.Length; i++)
        {
            elementContents_yanliao[i].SetBoxState(true);
        }
        clickIndex.Clear();
        HCUtils.Hide(ele_Reset.gameObject);

        for (int i = 0; i < taijitu.Length; i++)
        {
            if (taijitu[i].gameObject.activeSelf)
            {
                HCUtils.Hide(taijitu[i]);
            }
        }
        for (int i = 0; i < sanyuanse.Length; i++)
        {
            if (sanyuanse[i].gameObject.activeSelf)
            {
                HCUtils.Hide(sanyuanse[i]);
            }
        }
    }

}
