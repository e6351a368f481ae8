/*
 * Chains three stages of one task, each with its own NPC, chat texts and mini-game panel. setInfo
 * copies the current stage's entries into the base fields before base.Awake and again after each
 * stage. CompleteTask for stages 0 and 1 ends the current NPC's chat, advances count and re-runs
 * InitTask for the next NPC, and only stage 2 reaches the base completion. A manual failure also
 * writes a null Lotus entry into the first level's saved JSON.
 */
using DG.Tweening;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One task played in three stages; count (0-2) picks each stage's NPC, chat texts and mini-game
/// from the _BELVEVO arrays, and the task ends after the third stage.
/// </summary>
public class AT_IssueTask_RCZB_BELVEVO : AT_IssueTask
{
    [Space(10)]
    [InspectorLabelChange("发布员对话", true)]
    public string[] triggerChatStr_BELVEVO;
    [InspectorLabelChange("奖励界面发布员长对话", true)]
    public string[] rewardTankWord_BELVEVO;
    [InspectorLabelChange("任务失败发布员对话(有就写)", true)]
    public string[] taskFailChatStr_BELVEVO;
    [InspectorLabelChange("任务发布NPC", true)]
    public AT_TriggerElement[] triggerEle_BELVEVO;
    /// <summary>
    /// Mini-game panels for stages 0, 1 and 2, started by InitATItem according to count.
    /// </summary>
    public TC_Game2_L1_BELVEVO tC_Game2_L1_BELVEVO;
    public TC_Game2_L2_BELVEVO tC_Game2_L2_BELVEVO;
    public TC_Game2_L3_BELVEVO tC_Game2_L3_BELVEVO;

    /// <summary>
    /// Deactivated on every InitTask call, so at each stage start.
    /// </summary>
    public GameObject[] btns;
    /// <summary>
    /// isTrigger[i] is set when stage i's mini-game is armed, and all three are cleared when a
    /// stage ends or the task fails.
    /// </summary>
    public bool[] isTrigger = new bool[3];

    private bool isOne;
    private bool gameTrue;
    /// <summary>
    /// Stage index, starting at 0 and raised only in CompleteTask, up to 2.
    /// </summary>
    private int count;

    /// <summary>
    /// Each _BELVEVO array must have at least three entries, because count reaches 2.
    /// </summary>
    private void setInfo()
    {
        triggerEle = triggerEle_BELVEVO[count];
        triggerChatStr = triggerChatStr_BELVEVO[count];
        taskFailChatStr = taskFailChatStr_BELVEVO[count];
        rewardTankWord = rewardTankWord_BELVEVO[count];
    }

    public override void Awake()
    {
        // setInfo runs first, so the base fields already hold stage 0's NPC and texts when
        // base.Awake runs.
        setInfo();
        base.Awake();
    }

    public override void InitTask()
    {
        // Does not call base.InitTask: it re-arms the current stage's NPC with ClickTriggerEle,
        // resets setCount to ATelements.Count and hides every btns entry.
        finishElement.isInit = true;
        ChangeATElementState(true);
        setCount = ATelements.Count;
        triggerEle.InitTriggerState(finishElement, this, true);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].SetActive(false);
        }
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            // ClickATTask is asked only once for the whole task; an accepted result is kept and
            // reused for the later stages.
            if (!isOne)
            {
                isOne = true;
                gameTrue = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            }

            if (gameTrue)
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
                // A refusal is not kept, so a later click asks the collect box again.
                isOne = false;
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

    protected override void InitATItem()
    {
        // Starts the current stage's mini-game and shows its skip button; any count outside 0-2
        // does nothing.
        switch (count)
        {
            case 0:
                tC_Game2_L1_BELVEVO.ActiveKettle();
                HCUtils.Show(tC_Game2_L1_BELVEVO.skipButton.gameObject);
                isTrigger[0] = true;
                break;
            case 1:
                tC_Game2_L2_BELVEVO.ActiveBtns();
                HCUtils.Show(tC_Game2_L2_BELVEVO.skipButton.gameObject);
                isTrigger[1] = true;
                break;
            case 2:
                tC_Game2_L3_BELVEVO.SetNote();
                HCUtils.Show(tC_Game2_L3_BELVEVO.skipButton.gameObject);
                isTrigger[2] = true;
                break;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        AddTaskInfo();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // The task completes only when the found count reaches setCount, and a zero setCount never
        // completes here.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // Stages 0 and 1 set up the next NPC; for example, after stage 0, count becomes 1 and
        // setInfo switches to triggerEle_BELVEVO[1] and its texts.
        if (count < 2)
        {
            // Clearing isTaskEnd, isChatAni and isTaskTrigger sends the next NPC's first click
            // through the start branch of ClickTriggerEle; gameTrue is left as it was, so the
            // collect box is not asked again.
            isTaskEnd = false;
            isChatAni = false;
            if (chatModel != null)
                chatModel.EndChat();
            triggerEle.TaskEnd(true, "下次再来帮我把！");
            isTaskTrigger = false;
            count += 1;
            // setInfo must run before the Z change and InitTask, since both act on triggerEle and
            // so must see the new NPC.
            setInfo();
            HCUtils.SetLocalPositionZ(triggerEle.transform, -2);
            InitTask();
            for (int i = 0; i < isTrigger.Length; i++)
            {
                isTrigger[i] = false;
            }
        }
        else
        {
            for (int i = 0; i < isTrigger.Length; i++)
            {
                isTrigger[i] = false;
            }
            // Only the third stage reaches the base completion, after its flags are cleared.
            base.CompleteTask(Vector3.zero);
        }
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // Called with no argument, so the Lotus key is written with a null value.
        InitAndSendJson();
        for (int i = 0; i < isTrigger.Length; i++)
        {
            isTrigger[i] = false;
        }
    }

    /// <summary>
    /// Reads the first level's LevelInfo as a JSON object, copies its pairs, sets Lotus to str and
    /// writes the serialized result back; an empty or null LevelInfo starts from an empty object.
    /// </summary>
    private void InitAndSendJson(string str = null)
    {
        Dictionary<string, object> tempJsonDic = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            IDictionary tempLevelInfo = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (string key in tempLevelInfo.Keys)
            {
                // Every value is kept as read, so other games' lists in the same save survive.
                tempJsonDic.Add(key, tempLevelInfo[key]);
            }
        }
        // The key is assigned when present because Dictionary.Add would throw on a duplicate key.
        if (tempJsonDic.ContainsKey("Lotus"))
        {
            tempJsonDic["Lotus"] = str;
        }
        else
        {
            tempJsonDic.Add("Lotus", str);
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(tempJsonDic);
    }


}
