using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Shows one of the peanut6 objects based on a play counter stored in the level save. Item 6 only
/// counts on the third stage.
/// </summary>
public class AT_IssueTask_YPXD_HGSPB : AT_IssueTask
{
    public List<Transform> peanut6 = new List<Transform>();

    int currentTime; 

    public AT_TaskItem_HGSPB itemComp;
    // Start is called before the first frame update
    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[11])
        {
            currentTime = 2;
        }
        else
        {
            // The stored counter cycles 0 → 1 → 2 → 0 on each load. The value read before
            // incrementing picks the stage.
            currentTime = GetJson("gametimes");
            int idx = currentTime + 1 > 2 ? 0 : currentTime + 1;
            InitAndSendJson("gametimes", idx);
            if (currentTime < 2)
            {
                itemComp.Init_Chat();
            }
        }
        // currentTime is 0 to 2, so peanut6 needs at least three entries.
        HCUtils.Show(peanut6[currentTime]);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if(clickItemIndex == 6)
        {
            // Before stage 2, a click on item 6 only shows the chat and is not counted.
            if (currentTime == 2)
            {
                base.ClickAchieveItem(clickItemIndex);
                return;
            }
            itemComp.ShowChat();
            return;
        }
        base.ClickAchieveItem(clickItemIndex);
    }



    /// <summary>
    /// Rewrites LevelInfo. Every existing key keeps its value as read (other games' values in the
    /// same save survive), str is set to times, and added if it is missing.
    /// </summary>
    private void InitAndSendJson(string str, int times)
    {
        Dictionary<string, object> levelData = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            foreach (string s in (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary).Keys)
            {
                levelData.Add(s, s == str ? times : (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary)[s]);
            }
        }
        if (!levelData.ContainsKey(str))
        {
            levelData.Add(str, times);
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(levelData);
    }

    private int GetJson(string str)
    {
        // An empty save, or a save without the key, reads as 0.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            return 0;
        }
        IDictionary levelData = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
        if (!levelData.Contains(str))
        {
            return 0;
        }

        return HCUtils.DicToInt(levelData, str);
    }
}
