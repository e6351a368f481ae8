/*
 * Keeps a mini-game door shut until an old man has been talked to, and stores that in level 0's
 * JSON save under isCanEntry. On Start the flag sets the old man's position and whether the door
 * is open. Clicking him shows his line and, the first time, opens the door, saves the flag and
 * moves him two seconds later. Clicking the open door opens game panel 3; a shut door shows its
 * own line. Accepting the trigger task sets up the items and starts tc_comp with this task.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using UnityEngine;

public class AT_IssueTask_XMGB_NMG : AT_IssueTask
{
    public AT_TaskItem_NMG oldMan;

    public AT_TaskItem_NMG door;

    public TC_Game3_XiaoMengGuBao_NMG tc_comp;

    private bool isOpenDoor;

    private void Start()
    {
        if (GetJson("isCanEntry"))
        {
            isOpenDoor = true;
            // This is the spot he moves to after being talked to, so a returning player finds him
            // already moved.
            oldMan.transform.localPosition = new Vector3(3.7f, -7, 0);
        }
        else {
            isOpenDoor = false;
            oldMan.transform.localPosition = new Vector3(-2.8f, 1.5f, 0);
        }
        oldMan.ElementContent.SetL_ClickAction(delegate {
            oldMan.ClickChat();
            if (!isOpenDoor)
            {
                // isOpenDoor flips right away, so the door opens during the two-second wait before
                // he moves.
                HCUtils.TimeTween(2, null, delegate {
                    oldMan.transform.localPosition = new Vector3(3.7f, -7, 0);
                });
                isOpenDoor = true;
                // Saving the flag makes the door start open on later visits.
                InitAndSendJson("isCanEntry");
            }
        });
        door.ElementContent.SetL_ClickAction(delegate {
            if (isOpenDoor)
            {
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
            }
            else
            {
                door.ClickChat();
            }
        });
    }

    protected override void ClickTriggerEle()
    {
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
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
                // tc_comp receives this task only after acceptance, once the item handlers are
                // set.
                tc_comp.StartGame(this);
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

    /// <summary>
    /// Rewrites the whole JSON save for level 0 with str added as "true"; other keys are kept as
    /// read, so other games' lists in the same save survive.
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
        // An existing key keeps its stored value; the save string is still rewritten.
        if (!dicInfo.ContainsKey(str))
        {
            dicInfo.Add(str, "true");
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(dicInfo);
    }

    private bool GetJson(string str)
    {
        // An empty save means the door has never been opened.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            return false;
        }
        return HCUtils.DicToBool(Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary, str);
    }
}
