/*
 * Drives a task with a howling wolf, where each achievement item clicked releases two sheep. On
 * Start, if entry 2 of the completion info is set, the wolf is shown and howls. Otherwise the
 * first visit only writes noFirstEntry into level 0's JSON save, and later visits show the wolf
 * one time in three. While isHowl holds, Update plays a howl at random gaps. Without howling the
 * trigger only shows a line. Each new item clicked collects its sheep pair and itself after one
 * second, and CheckResult completes the task at ten items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using Spine.Unity;
using UnityEngine;

public class AT_IssueTask_HD_NMG : AT_IssueTask
{
    /// <summary>
    /// Indexes of items already clicked; it blocks repeats, and its count drives completion.
    /// </summary>
    private List<int> collectGrop = new List<int>();

    public AT_TaskItem[] sheep_group;

    public GameObject wolf;

    private bool isHowl;

    /// <summary>
    /// Seconds elapsed since the last howl.
    /// </summary>
    private float d_t;

    /// <summary>
    /// Gap before the next howl. It stays 0 when the wolf comes from saved completion, so the first
    /// howl then plays on the first frame.
    /// </summary>
    private float howlTime;

    private void Start()
    {
        var aTAchieveIsCompleteInfo = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
        if (aTAchieveIsCompleteInfo[2])
        {
            wolf.SetActive(true);
            isHowl = true;
        }
        else if(GetJson("noFirstEntry"))
        {
            RandomOpenTheTask();
        }
        else
        {
            InitAndSendJson("noFirstEntry");
        }
    }

    private void RandomOpenTheTask()
    {
        // Integer Range(0, 3) yields 0, 1 or 2, so two rolls in three hide the wolf and close the
        // trigger mark.
        if (UnityEngine.Random.Range(0, 3) < 2)
        {
            triggerEle.CloseTMark();
            wolf.SetActive(false);
        }
        else
        {
            wolf.SetActive(true);
            // Integer arguments give a whole number from 10 to 19.
            howlTime = UnityEngine.Random.Range(10, 20);
            isHowl = true;
        }
    }

    protected override void ClickTriggerEle()
    {
        // With no howling wolf the task is never started here: the click only shows the trigger's
        // own line, and isChatAni blocks overlapping bubbles.
        if (!isHowl)
        {
            if (isChatAni)
            {
                return;
            }
            isChatAni = true;
            NormalChatModel normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            normalChatModel.chatStrDuringTime = 2f;
            normalChatModel.ShowChat(triggerEle.ChatPos.position, triggerEle.chatStr, delegate (NormalChatModel mod)
            {
                isChatAni = false;
                mod.InPool();
            }, null, 0, chatOffset);
        }
        else {
            base.ClickTriggerEle();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_GouJiao_NMG");
        // The Spine clip on the item's fourth child plays on every click, including repeat clicks
        // that stop just below.
        Spine.Unity.SkeletonAnimation skeletonAnimation = ATelements[clickItemIndex].MainObj.transform.GetChild(3).GetComponent<Spine.Unity.SkeletonAnimation>();
        skeletonAnimation.state.SetAnimation(0, "animation", false);
        if (collectGrop.IndexOf(clickItemIndex) >= 0)
        {
            return;
        }
        collectGrop.Add(clickItemIndex);
        HCUtils.TimeTween(1f, null, delegate
        {
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_YangJiao_NMG");
            List<int> order = new List<int>();
            // Item k releases sheep 2k and 2k+1, so item 3 releases sheep 6 and 7; sheep_group
            // must reach index 2k+1 for every item.
            order.Add(clickItemIndex * 2);
            order.Add(clickItemIndex * 2 + 1);
            for (int j = 0; j < order.Count; j++)
            {
                sheep_group[order[j]].ElementContent.SetBoxState(false);
                // Sheep only refresh the collect box and the chat line. AddTaskInfo runs once for
                // the item below, so the task count grows by one per item.
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());
                sheep_group[order[j]].TaskMoveUp(Vector3.zero);
                sheep_group[order[j]].ShowEffect();
            }
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
            CheckResult();
        });
    }

    /// <summary>
    /// Rewrites the whole JSON save for level 0 with str added as "true"; existing keys are copied
    /// through as read and an existing str is left untouched.
    /// </summary>
    private void InitAndSendJson(string str)
    {
        Dictionary<string, object> dicInfo = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            IDictionary iDictionary = (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary);
            foreach (string key in iDictionary.Keys)
            {
                dicInfo.Add(key, iDictionary[key]);
            }
        }
        if (!dicInfo.ContainsKey(str))
        {
            dicInfo.Add(str, "true");
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(dicInfo);
    }

    private bool GetJson(string str)
    {
        // An empty save means the flag was never written, so it reads as false.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            return false;
        }
        return HCUtils.DicToBool(Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary, str);
    }

    private void CheckResult()
    {
        if (!isHowl)
        {
            return;
        }
        // Ten distinct items are needed; clearing isHowl stops the howls and keeps this from
        // completing a second time.
        if (collectGrop.Count >= 10)
        {
            CompleteTask(Vector3.zero);
            isHowl = false;
        }
    }

    private void Update()
    {
        if (isHowl) {
            // Frame time accumulates until it passes howlTime; then a howl plays, the timer resets
            // and a new gap is drawn.
            d_t += Time.deltaTime;
            if (d_t >= howlTime)
            {
                d_t = 0;
                howlTime = UnityEngine.Random.Range(10, 20);
                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_LangJiao_NMG");
            }
        }
    }
}
