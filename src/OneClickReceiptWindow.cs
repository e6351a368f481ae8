/*
 * Receipt panel for finished purchasing runs. InitData builds parallel id and count lists from
 * every city's collected specialties, with each count taken from the window's GetBaseCount for
 * that city's souvenir total; it lists the goods as text and opens the window. The confirm button
 * is wired while the window is captured. It stores the goods in the warehouse, restarts purchasing
 * in the received cities, refreshes the parent window and reports any goods that did not fit.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 一键收货面板：列出代购完成城市带回的特产，确认后入库
/// </summary>
public class OneClickReceiptWindow : HallWindowBase
{
    public Text _info;
    public Button _confirmButton;

    private List<int> _cityIDs = new List<int>();
    private List<int> _itemIDs = new List<int>();
    private List<int> _itemCounts = new List<int>();
    private PurchasingDataAsset _data;
    private PurchasingWindow _window;

    /// <summary>
    /// 每个城市带回玩家在该城市已收集的特产，每种数量按纪念品收集数查代购增幅
    /// </summary>
    public void InitData(List<int> _ids, PurchasingDataAsset _purchasingData, PurchasingWindow _purchasingWindow)
    {
        // The caller's list is kept by reference, not copied, and Btn_Receipt later filters
        // completed modules against it.
        _cityIDs = _ids;
        _data = _purchasingData;
        _window = _purchasingWindow;
        _itemIDs = new List<int>();
        _itemCounts = new List<int>();
        SpecialtyCFGDataAsset _cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();
        _info.text = "";
        for (int i = 0; i < _cityIDs.Count; i++)
        {
            LevelData _level = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(_cityIDs[i]);
            // One count per city: every specialty from the same city gets the same amount.
            int _count = _window.GetBaseCount(_level.GetAlreadyGetSouvenirCount(), _cityIDs[i]);
            foreach (int _id in _level.AlreadyCollectedSpecialProductsIDs)
            {
                _itemIDs.Add(_id);
                _itemCounts.Add(_count);
                _info.text += _cfg._SpecialtyCfgs[_id].specialtyName + " x" + _count + "\n";
            }
        }
        OpenWindow();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _confirmButton.onClick.AddListener(Btn_Receipt);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _confirmButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 入库，放不下的货物由空间不足面板列出；收货的城市重新开始代购
    /// </summary>
    private void Btn_Receipt()
    {
        // Whatever comes back in _newIds and _newCounts is passed to the insufficient-space panel
        // at the end, but only when it is non-empty.
        MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.ReceiptInspection(_itemIDs, _itemCounts, out List<int> _newIds, out List<int> _newCounts);
        // 登记所有完成的城市模块，收过货的城市从完成列表移出并重新开始代购
        _window.ChnageAllCompleteCity();
        // FindAll returns a separate list, so removing modules from _allConpleteModule inside this
        // loop does not disturb the iteration.
        foreach (PurchasingCityModule _module in _window._allConpleteModule.FindAll(m => _cityIDs.Contains(m._cityID)))
        {
            _data.CityPurchasingDatas[_module._cityID].CityState = PurchasingCityState.Purchasing;
            _data.CityPurchasingDatas[_module._cityID].StartTime = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
            _window._allConpleteModule.Remove(_module);
        }
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        BtnClick_CloseWindow();
        _window.InitPages();
        _window.FlahsWareInfo();
        if (_newIds.Count > 0)
        {
            _window._insufficientBackpackWindow.Init(_newIds, _newCounts);
        }
    }
}
