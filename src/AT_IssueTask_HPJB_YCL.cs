/*
 * Runs a serving game. Eight dish transforms are shuffled into a random order, and each one is
 * announced in turn and must be sent to one of three tables by a button. Tables 0 and 1 take three
 * dishes and table 2 takes two. Each placement is checked against that table's correct list. A
 * wrong dish opens a fail window and then a retry window. When all eight are placed, the shuffled
 * order is saved under "Pos" in the first level's LevelInfo JSON, and IsComplete later uses it to
 * lay the dishes out again. The indices selectCai, clickCount and pos1/2/3_index are shared across
 * the clicks and are reset together by GameAgain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MiniJSON;
using HyBrid;

public class AT_IssueTask_HPJB_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] imaCai;
    /// <summary>
    /// Dishes in their shuffled serving order. selectCai indexes the dish currently being served.
    /// </summary>
    private List<Transform> cai;
    public Button[] btns;

    /// <summary>
    /// pos_1, pos_2 and pos_3 gathered so that Z_ClickBtn can look up a table's slots by button
    /// index.
    /// </summary>
    private List<List<Transform>> pos;

    public List<Transform> pos_1;
    private int pos1_index = 0;
    public List<Transform> pos_2;
    private int pos2_index = 0;
    public List<Transform> pos_3;
    private int pos3_index = 0;

    public Transform startCaiPos;
    /// <summary>
    /// The shuffled order of indices into imaCai. It is the list that gets saved as "Pos".
    /// </summary>
    private List<int> randIndex;

    public List<int> correct1;
    public List<int> correct2;
    public List<int> correct3;

    public ChatElement[] person;

    public ATBaseMananger aTBaseMananger;
    public TC_Game1_HPJB_YCL tC_Game1_HPJB_YCL;

    /// <summary>
    /// One flag per table: -1 while the table has free slots, 1 once it is full. ShowBtn only
    /// restores buttons for tables still at -1.
    /// </summary>
    private int[] selectIndex = new int[] { -1, -1, -1 };

    private readonly string[] chushiDialog = new string[]{
            "七星鱼丸好了~",
            "沙茶面好了~",
            "肉片好了~",
            "姜母鸭好了~",
            "土笋冻好了~",
            "海蛎煎好了~",
            "佛跳墙好了~",
            "芋子包好了~",
            "菜上完了"
    };

    private readonly string[] fuwuyuanDialog = new string[]{
            "七星鱼丸是哪位客人的呢",
            "沙茶面是哪位客人的呢",
            "肉片是哪位客人的呢",
            "姜母鸭是哪位客人的呢",
            "土笋冻是哪位客人的呢",
            "海蛎煎是哪位客人的呢",
            "佛跳墙是哪位客人的呢",
            "芋子包是哪位客人的呢",
            "休息一下"
    };

    private readonly string[] personDialog = new string[]{
            "我点一个汤来喝",
            "来一个咸味的主食",
            "我还是喜欢吃猪肉",
            "来个鸭肉吃吃吧",
            "想吃这里的特色小吃",
            "来这里怎么可以不吃海鲜",
            "上个最贵的菜",
            "想尝尝特色的客家菜"
    };

    private int selectCai;
    private int clickCount = 0;

    private bool isOne = false;

    /// <summary>
    /// Restores the finished layout once, and only after achievement 13 is done. Saved indices
    /// below 3 go to table 1's slots, 3 to 5 go to table 2's slots, and the rest go to table 3's.
    /// </summary>
    public void IsComplete()
    {
        if (!aTBaseMananger.isAcieveFinish[13] || isOne)
            return;

        IList json = GetJson();

        if (json == null)
            return;

        isOne = true;

        for (int i = 0; i < json.Count; i++)
        {
            int _index = int.Parse(json[i].ToString());

            HCUtils.Show(imaCai[_index].gameObject);

            if (_index < 3)
                imaCai[_index].localPosition = pos_1[pos1_index++].localPosition;
            else if (_index < 6)
                imaCai[_index].localPosition = pos_2[pos2_index++].localPosition;
            else
                imaCai[_index].localPosition = pos_3[pos3_index++].localPosition;
        }
    }

    private void RandCai()
    {
        // Draws random indices and rejects repeats until every index of imaCai has been taken
        // once, which gives a random permutation. i only advances when a new index is accepted.
        for (int i = 0; i < imaCai.Length;)
        {
            int _random = Random.Range(0, imaCai.Length);
            if (randIndex.Contains(_random))
            {
                continue;
            }

            randIndex.Add(_random);
            cai.Add(imaCai[_random]);

            i++;
        }
    }

    public override void InitTask()
    {
        base.InitTask();

        pos = new List<List<Transform>>();
        pos.Add(pos_1);
        pos.Add(pos_2);
        pos.Add(pos_3);

        randIndex = new List<int>();
        cai = new List<Transform>();

        for (int i = 0; i < person.Length; i++)
        {
            // personDialog has eight lines, so person must not have more than eight entries.
            person[i].chatStr = personDialog[i];
        }

        RandCai();
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        else
        {
            isChatAni = true;
        }

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle)))
            {
                TriggerTask();

                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                // DialogShow is called by name, so renaming that method silently stops the first
                // dish from being announced.
                Invoke("DialogShow", 3);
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
    /// Item clicks only replay that item's chat. Serving goes through the table buttons instead.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        ((AT_TaskItem_HPJB_YCL)ATelements[clickItemIndex]).ShowChat();
    }

    /// <summary>
    /// Over 3 seconds this reveals the next dish and has the cook announce it. The line comes from
    /// chushiDialog, chosen by the dish's sibling index. One second later the table buttons
    /// reappear. Once 8 dishes are served, the cook gives the closing line and the buttons are skipped.
    /// </summary>
    private void DialogShow()
    {
        HCUtils.TimeTween(3, () =>
        {
            if (clickCount < 8)
            {
                HCUtils.Show(cai[selectCai].gameObject);
                // chushiDialog is indexed by the dish's sibling index, so the dishes' order in the
                // hierarchy must match the order of the first eight lines.
                ATelements[0].chatStr = chushiDialog[cai[selectCai].GetSiblingIndex()];
            }
            else
                ATelements[0].chatStr = chushiDialog[chushiDialog.Length - 1];

            ((AT_TaskItem_HPJB_YCL)ATelements[0]).ShowChat();
        }, () =>
        {
            if (clickCount < 8)
            {
                HCUtils.TimeTween(1, null, () =>
                {
                    ShowBtn();
                });
            }
        });
    }

    /// <summary>
    /// index is the table (0 to 2). The buttons are hidden first so that the same dish cannot be
    /// sent twice.
    /// </summary>
    public void Z_ClickBtn(int index)
    {
        CloseBtn();

        switch (index)
        {
            case 0:
                {
                    cai[selectCai].localPosition = pos[index][pos1_index++].localPosition;

                    if (pos1_index >= 3)
                        selectIndex[index] = 1;
                    break;
                }
            case 1:
                {
                    cai[selectCai].localPosition = pos[index][pos2_index++].localPosition;

                    if (pos2_index >= 3)
                        selectIndex[index] = 1;
                    break;
                }
            case 2:
                {
                    cai[selectCai].localPosition = pos[index][pos3_index++].localPosition;

                    if (pos3_index >= 2)
                        selectIndex[index] = 1;
                    break;
                }
        }


        selectCai++;
        clickCount++;

        // The next dish is only announced when the placement was correct. With clickCount at 8,
        // DialogShow shows the closing line instead of another dish.
        if (IsGameOver(index))
            DialogShow();
    }

    private bool IsGameOver(int index)
    {
        // selectCai has already been advanced, so selectCai - 1 is the dish that was just placed.
        int _index = cai[selectCai - 1].GetSiblingIndex();

        switch (index)
        {
            case 0:
                {
                    if (correct1.Contains(_index))
                        break;

                    // A wrong placement opens the fail window. Closing it opens the retry window,
                    // which offers GameAgain or CloseGame.
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
                        () =>
                        {
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "再来一次吧！再帮帮服务员！", achievementID);
                        }, "上错菜了，客人不开心了！", achievementID);
                    return false;
                }
            case 1:
                {
                    if (correct2.Contains(_index))
                        break;

                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
                        () =>
                        {
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "再来一次吧！再帮帮服务员！", achievementID);
                        }, "上错菜了，客人不开心了！", achievementID);
                    return false;
                }
            case 2:
                {
                    if (correct3.Contains(_index))
                        break;

                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
                        () =>
                        {
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "再来一次吧！再帮帮服务员！", achievementID);
                        }, "上错菜了，客人不开心了！", achievementID);
                    return false;
                }
        }

        // Reached only after a correct placement. On the eighth dish the order is saved and the
        // task completes.
        if (selectCai >= 8)
        {
            InitAndSendJson(randIndex);
            HCUtils.Hide(tC_Game1_HPJB_YCL.obj_Close);
            CompleteTask(Vector3.zero);
        }

        return true;
    }

    /// <summary>
    /// Restarts with the same shuffled order. Every counter and slot index is reset, and every dish
    /// is hidden and moved back to startCaiPos before the first one is announced again.
    /// </summary>
    private void GameAgain()
    {
        selectCai = 0;
        clickCount = 0;
        pos1_index = 0;
        pos2_index = 0;
        pos3_index = 0;

        for (int i = 0; i < imaCai.Length; i++)
        {
            // selectIndex has only three entries, one per table, while the loop runs over every
            // dish.
            if (i < 3)
                selectIndex[i] = -1;

            imaCai[i].localPosition = startCaiPos.localPosition;
            HCUtils.Hide(imaCai[i].gameObject);
        }

        DialogShow();
        InitATItem();
    }

    private void CloseGame()
    {
        TaskManualFail();
    }

    private void InitAndSendJson(List<int> index)
    {
        Dictionary<string, object> _dic = new Dictionary<string, object>();

        // Copies every existing key of the first level's LevelInfo so that saving "Pos" keeps the
        // other stored values.
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            foreach (string _key in (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary).Keys)
            {
                _dic.Add(_key, (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary)[_key]);
            }
        }

        if (_dic.ContainsKey("Pos"))
        {
            _dic["Pos"] = index;
        }
        else
        {
            _dic.Add("Pos", index);
        }

        // Writes the merged dictionary back as JSON into the in-memory save structure.
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(_dic);
    }

    /// <summary>
    /// Returns null when nothing is saved. Otherwise it returns the list stored under "Pos".
    /// </summary>
    private IList GetJson()
    {
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
            return null;

        return HCUtils.DicToList(Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary, "Pos");
    }

    private void CloseBtn()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // A per-iteration copy, so that each tween callback disables its own button instead of
            // the shared loop variable.
            Button tempBtn = btns[i];
            // The button is disabled as soon as the fade starts, so it cannot be clicked while it
            // is fading out.
            btns[i].image.DOFade(0, 1).OnPlay(() =>
            {
                tempBtn.enabled = false;
            });
        }
    }

    private void ShowBtn()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Full tables stay hidden. The other buttons become clickable again only once their
            // fade-in finishes.
            if (selectIndex[i] == -1)
            {
                Button tempBtn = btns[i];
                btns[i].image.DOFade(1, 1).OnComplete(() =>
                {
                    tempBtn.enabled = true;
                });
            }
        }
    }

    /// <summary>
    /// Replaces the base completion. It marks the end, reports the achievement, closes any open
    /// chat, and hides the close object shown by TaskGot.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;

        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);

        if (chatModel != null)
            chatModel.EndChat();

        triggerEle.TaskEnd(true, "下次再来帮我把！");
        HCUtils.Hide(tC_Game1_HPJB_YCL.obj_Close);
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");

        // If the collect box refuses the item, the method returns early and none of the state
        // below changes.
        if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }

        Debug.Log("收集成功！");

        HCUtils.Show(tC_Game1_HPJB_YCL.obj_Close);

        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
    }
}
