using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡结算窗口：显示本局领取的纪念品与特产，领取后存档并返回大厅
/// </summary>
public class SettlementResultTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Text txt_SouCount;
    public Text txt_GoldCount;
    public Text txt_SpecialCount;

    private List<int> souIDs = new List<int>();
    private List<int> specialIDs = new List<int>();
    private List<int> specialCounts = new List<int>();
    private bool isGet;

    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void OpenWindow(List<int> _souIDs, List<int> _specialIDs, List<int> _specialCounts)
    {
        // Keeps the caller's lists by reference.
        souIDs = _souIDs;
        specialIDs = _specialIDs;
        specialCounts = _specialCounts;
        isGet = false;
        int gold = 0;
        // Shows the same gold total that Z_BtnClick_Get later adds.
        for (int i = 0; i < souIDs.Count; i++)
            gold += MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveMoney(souIDs[i]);
        int count = 0;
        for (int i = 0; i < specialCounts.Count; i++)
            count += specialCounts[i];
        txt_SouCount.text = souIDs.Count.ToString();
        txt_GoldCount.text = gold.ToString();
        txt_SpecialCount.text = count.ToString();
        Singleton<AudioSourceManager>.Instance.PlayAudioGameSuc();
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
    }

    /// <summary>
    /// 领取：纪念品记为完成并得到金币，特产放入仓库，存档后回到大厅
    /// </summary>
    public void Z_BtnClick_Get()
    {
        if (isGet)
            return;
        // Set first, so a second click cannot pay gold or add stock twice.
        isGet = true;
        LevelSceneMananger level = MonoSingleton<LevelSceneMananger>.Instance;
        LocalSaveStruct save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        for (int i = 0; i < souIDs.Count; i++)
        {
            save.PlayerDataAsset.GoldCount += level.BaseIDGetAchieveMoney(souIDs[i]);
            // Only souvenirs taken during the level are in souIDs.
            level.BaseIDSetAchieveIsComplete(souIDs[i]);
        }
        // This is the level's saved list; adding to it here lets purchasing bring these
        // specialties back later.
        List<int> collected = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(level.levelID).AlreadyCollectedSpecialProductsIDs;
        for (int i = 0; i < specialIDs.Count; i++)
        {
            save.WareHourseDataAsset.ADDItemsSingle(specialIDs[i], specialCounts[i]);
            // Each specialty is recorded once, however many were collected.
            if (!collected.Contains(specialIDs[i]))
                collected.Add(specialIDs[i]);
        }
        level.JudgeIsAllSouGet();
        // Saves before BackHome, so the rewards are stored before the scene changes.
        MonoSingleton<DataManager>.Instance.Save();
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        level.BackHome();
    }
}
