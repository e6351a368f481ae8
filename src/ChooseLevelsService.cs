/*
 * Builds one LevleModuelService per map config entry and runs the one-time tips for the city being
 * entered. Init caches save data and config, builds and initialises the modules, then may show a
 * purchasing tip and a full-exploration tip and may start the purchasing guide. The two tip checks
 * set flags in the level save data, so each tip shows at most once per city. The class also pauses
 * and resumes the DOTweenPath tweens, loads another city's scene, and refreshes every module's
 * unlock button.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
public class ChooseLevelsService : MonoBehaviour
{
    /// <summary>
    /// The index equals the city ID: index 0 is _firstModule and the rest are clones.
    /// ChooseLevelSvrollViewHelper.Positioning indexes this list by city ID.
    /// </summary>
    private List<LevleModuelService> _levleModuels;
    public LevleModuelService _firstModule;
    public List<DOTweenPath> _listPath;
    private LevelDataAsset _levelData;
    private HallDataAsset _hallData;
    private MapCFGDataAsset _mapCfg;


    [Header("ChooseLevelSvrollViewHelper")]
    public ChooseLevelSvrollViewHelper _LevelSvrollViewHelper;
    [Header("CityModuleObj")]
    public LevleModuelService _cityModuleObj;
    [Header("构建细节")]
    public Transform _moudleParentTrna;
    /// <summary>
    /// Returns the list itself and is null until Init has built it.
    /// </summary>
    public List<LevleModuelService> GetLevelMoudleServices => _levleModuels;
    private void ChoosePalInit()
    {
        BuildCityModules();
        for (int i = 0; i < _levleModuels.Count; i++)
        {
            _levleModuels[i].InitCityModule();
        }
    }
    private void BuildCityModules()
    {
        _levleModuels = _levleModuels ?? new List<LevleModuelService>();
        // The list is rebuilt only when its count differs from the config, so a repeated Init with
        // an unchanged config reuses the existing modules.
        if (_levleModuels.Count != _mapCfg._mapCfgs.Count)
        {
            _levleModuels.Clear();
            // _firstModule does not go through ModuleStart, so its _cityID and background come
            // from the scene as set up.
            _levleModuels.Add(_firstModule);
            for (int i = 1; i < _mapCfg._mapCfgs.Count; i++)
            {
                LevleModuelService service1 = Instantiate<LevleModuelService>(_cityModuleObj);
                // ModuleStart sets the ID, helper and background sprites. InitCityModule runs
                // later, in ChoosePalInit, after every module exists.
                service1.ModuleStart(i, _LevelSvrollViewHelper);
                // Passing false keeps the prefab's local layout under the new parent.
                service1.transform.SetParent(_moudleParentTrna, false);
                _levleModuels.Add(service1);
            }
        }
    }

    public void Init()
    {
        // Each reference is fetched only on the first Init and kept for later calls.
        _levelData = _levelData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        _hallData = _hallData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _mapCfg = _mapCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        ChoosePalInit();
        // Both tips are for the city last entered, and the purchasing check runs before the reward
        // check.
        ShowCurCityPurchasingInit(_hallData.CurEnterCityID);
        ShowCurCityCanGetRewardInit(_hallData.CurEnterCityID);
        PurchasingNewGuideInit();
    }

    private void PurchasingNewGuideInit()
    {
        NewGuideDataAsset newGuide = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
        StatisticsDataAsset statistical = MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset;
        // The guide starts only on the third hall entry, only before the purchasing introduction
        // has been done, and only after city 1 has been played at least once; it also turns off
        // the daily sign window.
        if (newGuide.isThirdEnterHall && !newGuide.isIntroduceDaigou)
        {
            if (statistical.GetFingerCityPlayCount(1) > 0)
            {
                MonoSingleton<HallRoomService>.Instance.isOpenDaliySign = false;
                MonoSingleton<HallRoomService>.Instance.StartDaiGouGuide();
            }
        }
    }

    public void PuasePaths()
    {
        for (int i = 0; i < _listPath.Count; i++)
        {
            _listPath[i].tween.Pause();
        }
    }
    public void PlayPaths()
    {
        for (int i = 0; i < _listPath.Count; i++)
        {
            _listPath[i].tween.Play();
        }
    }
    private void ShowCurCityPurchasingInit(int _cityID)
    {
        // -1 and city 0 never get the purchasing tip.
        if (_cityID == -1 || _cityID == 0)
            return;
        // The check itself sets the shown flag, so the tip is used up even when one of the returns
        // below skips it.
        if (CheckCityIsStartPurchasing(_cityID))
        {
            //代购弹窗埋点
            try
            {
                // Any exception from the statistics lookup or event is caught and logged, and the
                // tip still goes ahead.
                MonoSingleton<StatisticsMgr>.Instance.SetEvent("jsdg_jrcs", MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset.AlReadyCityPlayCount[_cityID].ToString());
            }
            catch { Debug.LogError("埋点有问题!"); }
            string des = "该景点已开启代购模式，\n可在工作室代购界面进行\n操作。";
            NewGuideDataAsset newGuide = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
            StatisticsDataAsset statistical = MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset;
            // This is the same condition that PurchasingNewGuideInit uses to start the guide, so
            // the tip gives way to that guide.
            if (newGuide.isThirdEnterHall && !newGuide.isIntroduceDaigou)
            {
                if (statistical.GetFingerCityPlayCount(1) > 0)
                {
                    return;
                }
            }

            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(des, false, true, "", "确定", () =>
            {
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                if (_hallData.IsFirstShowPurchasingWindow)
                {
                    _hallData.IsFirstShowPurchasingWindow = false;
                }
                MonoSingleton<HallRoomService>.Instance.isOpenDaliySign = false;
            }, null, false, true, true);
        }
    }
    private void ShowCurCityCanGetRewardInit(int _cityID)
    {
        // Unlike the purchasing tip, city 0 can show the reward tip.
        if (_cityID == -1)
            return;
        if (CheckCityIsFullExplortion(_cityID))
        {
            string des = "探索度达到100%，\n快点击宝箱领取奖励吧！";
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(des, false, true, "", "确定", () =>
            {
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                _hallData.IsFirstShowPurchasingWindow = false;
                MonoSingleton<HallRoomService>.Instance.isOpenDaliySign = false;
                // Closing the tip hands off to the box guide for this city.
                MonoSingleton<HallRoomService>.Instance.StartGetBoxGuide(_cityID);
            }, null, false, true, true);
        }
    }
    /// <summary>
    /// Example with threshold 6 and max 10: 7 souvenirs sets the flag and returns true. 10
    /// souvenirs also sets the flag but returns false, leaving that case to
    /// CheckCityIsFullExplortion, which uses its own flag. Once the flag is set, the method always
    /// returns false.
    /// </summary>
    private bool CheckCityIsStartPurchasing(int _curCityID)
    {
        LevelData _level = _levelData._AllLevelDatas[_curCityID];
        if (_level.GetAlreadyGetSouvenirCount() >= _mapCfg._mapCfgs[_curCityID]._maxCount && !_level.IsShowCanPurchasingPanel)
        {
            _level.IsShowCanPurchasingPanel = true;
            return false;
        }
        else if (_level.GetAlreadyGetSouvenirCount() >= _mapCfg._mapCfgs[_curCityID]._unlockThreshold && _level.GetAlreadyGetSouvenirCount() < _mapCfg._mapCfgs[_curCityID]._maxCount && !_level.IsShowCanPurchasingPanel)
        {
            _level.IsShowCanPurchasingPanel = true;
            return true;
        }
        return false;
    }
    private bool CheckCityIsFullExplortion(int _curCityID)
    {
        LevelData _level = _levelData._AllLevelDatas[_curCityID];
        // Returns true only the first time the city reaches its max souvenir count, because it
        // sets IsShowCanGetRewardPanle at the same moment.
        if (_level.GetAlreadyGetSouvenirCount() >= _mapCfg._mapCfgs[_curCityID]._maxCount && !_level.IsShowCanGetRewardPanle)
        {
            _level.IsShowCanGetRewardPanle = true;
            return true;
        }
        return false;
    }
    public void EnterOtherCity(int _id)
    {
        // The ID must be a key of LevelNameDic.LevleNameDictionary, or the lookup throws.
        MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[_id]);
    }
    public void FlashCityUnlockButton()
    {
        for (int i = 0; i < _levleModuels.Count; i++)
        {
            _levleModuels[i].CheckUnlockButtonShow();
        }
    }
}
