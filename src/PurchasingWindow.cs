/*
 * Drives the purchasing panel. InitWindow pulls save data, configs and sprites from singletons,
 * closes the sub-windows, initializes every page with this window and the purchasing data,
 * refreshes the warehouse readout and then picks the open or closed panel. Collecting goods goes
 * through the pages: the one-click and single-city handlers ask each page for completed city IDs
 * and hand the merged list to the receipt window. GetBaseCount maps a running count to a tiered
 * growth value from the purchasing config.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
///
/// <summary>
///  代购界面
/// </summary>
///
public class PurchasingWindow : HallWindowBase
{
    [Space(20)]
    public PurchasingCityScrollViewHelper _helper;
    /// <summary>
    /// Each page is initialized with this window and queried for completed cities, so the order of
    /// this list sets the order of IDs in the merged lists.
    /// </summary>
    public List<PurchasingPageService> _pages;
    public PurchasingDataAsset _purchasingData { get; private set;}
    public PurchasingWindow _purchasingWindow {get;private set;}
    [Space(20)]
    public Button _oneClickButton;
    [Header("Windows")]
    [Space(20)]
    public OneClickReceiptWindow _oneClickReceiptWindow;
    public InsufficientBackpackWindow _insufficientBackpackWindow;
    public PuschasingStaffService _puschasingStaffService;
    [Header("数据")]
    public Sprite[] _Sprites;
    public PurchasingCFGDataAsset _purchasingCfgData;
    public List<PurchasingCityModule> _allConpleteModule {get;private set;}
    public WareHourseDataAsset _hourseDataAsset {get;private set;}
    public MapCFGDataAsset _MapCfgDataAsset {get;private set;}
    [Header("仓库信息显示")]
    public Image _slider;
    public Text _sliderinfo;
    public Text _levleInfo;
    public GameObject _fullSlider;

    [Header("未开启代购条件")]
    public GameObject _closeObj;
    public GameObject _openObj;
    public HallDataAsset _HallDataAsset {get;private set;}
    /// <summary>
    /// Shows exactly one of the open and closed panels, chosen by IsOpenPage.
    /// </summary>
    void FlashObj()
    {
        if (IsOpenPage())
        {
            _openObj.SetActive(true);
            _closeObj.SetActive(false);
            return;

        }
        _openObj.SetActive(false);
        _closeObj.SetActive(true);
    }
    /// <summary>
    /// Relies on the enum order of PurchasingCityState: any state at or above Locked counts as
    /// open. With an empty city list this returns false, so the closed panel is shown.
    /// </summary>
    bool IsOpenPage()
    {
        for (int i = 0; i < _purchasingData.CityPurchasingDatas.Count; i++)
        {
            if (_purchasingData.CityPurchasingDatas[i].CityState >= PurchasingCityState.Locked)
            {
                return true;
            }
        }
        return false;
    }
    public void FlahsWareInfo()
    {
        // The label is used count over capacity, both read from the warehouse save asset.
        _sliderinfo.text = "库容:" + _hourseDataAsset.WarehourseUseCount() + "/" + _hourseDataAsset.WarehourseCount;
        // The stored level is zero-based, so a stored 0 is displayed as LV1.
        _levleInfo.text = string.Format("仓库等级: <color=#F2B31F>LV{0}</color>", _hourseDataAsset.WarehourseLevel + 1);
        // The cast to float keeps the ratio from becoming integer division, so 30 used of 50 gives
        // 0.6 instead of 0. The fill tweens from its current value to that ratio over 0.3 seconds.
        DOTween.To(() => { return _slider.fillAmount; }, xx => _slider.fillAmount = xx, (float)_hourseDataAsset.WarehourseUseCount() / _hourseDataAsset.WarehourseCount, 0.3f);
        // The full marker turns on once usage reaches or passes capacity.
        _fullSlider.gameObject.SetActive(_hourseDataAsset.WarehourseUseCount() >= _hourseDataAsset.WarehourseCount);
    }

    protected override void InitWindow()
    {
        base.InitWindow();
        _Sprites = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        _purchasingData = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        _purchasingWindow = HallRoomBuilder.instance.GetPurchasingWindow();
        // The null-coalescing assignment keeps the existing reference on later inits, so only the
        // first init reads the warehouse asset from the save.
        _hourseDataAsset = _hourseDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        _MapCfgDataAsset = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        // The list is created only once and survives later inits.
        _allConpleteModule = _allConpleteModule ?? new List<PurchasingCityModule>();
        _purchasingCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<PurchasingCFGDataAsset>();
        _HallDataAsset = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        // Closes the receipt and backpack sub-windows so the panel never reopens with one of them
        // still showing.
        _oneClickReceiptWindow.BtnClick_CloseWindow();
        _insufficientBackpackWindow.BtnClick_CloseWindow();
        // Must follow the load of _purchasingData above, because each page receives that asset.
        InitPages();
        FlahsWareInfo();
        FlashObj();
    }
    public void InitPages()
    {
        for (int i= 0;i < _pages.Count;i++)
        {
            _pages[i].InitPage(this, _purchasingData);
        }
    }
    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        // Paired with RemoveAllListeners in ReleaseWindow, so each capture leaves a single handler
        // on the button.
        _oneClickButton.onClick?.AddListener(OneClickGetAllWoods);
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _oneClickButton.onClick?.RemoveAllListeners();
        _insufficientBackpackWindow.BtnClick_CloseWindow();
        _oneClickReceiptWindow.BtnClick_CloseWindow();
        // Release also closes the staff window, which InitWindow does not touch.
        _puschasingStaffService.BtnClick_CloseWindow();
    }
    /// <summary>
    /// Concatenates the completed city IDs of all pages in page order. A page returning null is
    /// skipped, duplicates are kept, and each page is asked twice: once for the check and once for
    /// the add.
    /// </summary>
    List<int> GetALlCompletedCityIDs()
    {
        List<int> _ids = new List<int>();
        for (int i =0;i < _pages.Count;i++)
        {
            if (_pages[i].GetCompletedCity() != null)
            {
                _ids.AddRange(_pages[i].GetCompletedCity());
            }
        }
        return _ids;
    }
    /// <summary>
    /// The same merge filtered to one city ID. Several pages may each contribute entries for it.
    /// </summary>
    List<int> GetALlCompletedCityIDsSingle(int _cityid)
    {
        List<int> _ids = new List<int>();
        for (int i = 0; i < _pages.Count; i++)
        {
            if (_pages[i].GetCompletedCitySingle(_cityid) != null)
            {
                _ids.AddRange(_pages[i].GetCompletedCitySingle(_cityid));
            }
        }
        return _ids;
    }

    /// <summary>
    /// Forwards the completed-city update to every page.
    /// </summary>
    public void ChnageAllCompleteCity()
    {
        for (int i = 0; i < _pages.Count; i++)
        {
            _pages[i].CompletedCityModuel();
        }
    }

    public void OneClickGetAllWoods()
    {
        // On an empty list, only a button sound and a tip follow, and no statistics event is
        // logged.
        if (GetALlCompletedCityIDs().Count == 0)
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoPurchasingCompleted);
            return;
        }
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_yjsh");
        // The list is rebuilt here, so the pages are queried a second time rather than reusing the
        // result of the check.
        _oneClickReceiptWindow.InitData(GetALlCompletedCityIDs(),_purchasingData,_purchasingWindow);
    }
    public void SingleGetWoods(int _cityID)
    {
        // Unlike the one-click path, this plays no button sound and logs no statistics event.
        if (GetALlCompletedCityIDsSingle(_cityID).Count == 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoPurchasingCompleted);
            return;
        }
       
        _oneClickReceiptWindow.InitData(GetALlCompletedCityIDsSingle(_cityID), _purchasingData, _purchasingWindow);
    }
    /// <summary>
    /// Picks a growth entry per tier of ten and clamps to the last entry. _allcount / 10 is integer
    /// division, so RoundToInt receives an already truncated value. With five entries, 25 gives
    /// ratio 2 and index 2, while 60 gives ratio 6, which is at least 4, so index 4 is used.
    /// </summary>
    public int GetBaseCount(int _allcount,int _cityID)
    {
        int ratio = Mathf.RoundToInt(_allcount / 10);
        // The growth list of the city looked up by _cityID must be non-empty. With zero entries
        // the clamp branch would read index -1.
        int growthCount = _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth.Count;
        if (ratio >= growthCount - 1)
        {
            return _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth[growthCount - 1];
        }
        return _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth[ratio];
    }
}
