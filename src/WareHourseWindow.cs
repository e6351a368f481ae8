/*
 * Runs the warehouse panel. InitWindow loads the save asset and three configs, fills in capacity
 * if it is unset, builds the item pages and shows level and capacity with a tweened fill.
 * Upgrading goes through a tips dialog whose confirm runs Btn_Level, which checks gold, raises
 * level and capacity, and deducts the cost. One-key selling removes items that no order needs, but
 * only after a completed ad; the summed price is added as gold and counted up on this panel's
 * label. The save asset is changed directly.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
///
/// <summary>
///  仓库面板
/// </summary>
///
public class WareHourseWindow : HallWindowBase
{
    [Header("页面生成帮助")]
    [Space(20)]
    public WareHoursePagesHelper _helper;
    public WareHourseDataAsset _wareHourseData {get;private set;}

    [Header("界面")]
    public Text _nextLevelInfo;

    public Text _countRatio;
    public Image _countRatioVisualization;

    public Image _fullSlider;

    public Text _nextLevelCost;

    public Text _titleLevel;

    public WareHourseWoodInfoService _WoodInfo;
    [Header("按钮")]
    public Button _levelButton;

    [Header("一键甩卖按钮")]
    public Button _oneKeySellButton;


    WareHourseCFGDataAsset _hourseCfgData;
    SpecialtyCFGDataAsset _specialtyCfgData;
    MapCFGDataAsset _mapCfgData;
    public Sprite[] _Sprites{get;private set;}
    [Header("临时特产")]
    [HideInInspector]
    public WareWoodModule _tempModule;

    [Header("二级面板")]
    public WareHourseDeleteWindow _HourseDeleteWindow;

    [Header("金币提示")]
    public Text _goldValue;
    /// <summary>
    /// The gold number shown during the count-up tween; it is resynced from the player info panel
    /// afterwards.
    /// </summary>
    int _curGoldVlaue;
   /// <summary>
   /// Mirrors both the shown count and the label text of the player info panel.
   /// </summary>
   public void SetGoldVaule()
    {
        _curGoldVlaue= MonoSingleton<HallRoomService>.Instance._PlayerInfoService._curshowGoldCount;
        _goldValue.text= MonoSingleton<HallRoomService>.Instance._PlayerInfoService._goldCount.text;
    }
    void ShowWareHourseGoldValue(int _changecount)
    {
        // Tweens the displayed integer from its current value to current plus the change over 0.3
        // seconds and rewrites the label on each update; 1200 plus 300 counts up to 1500. On
        // completion it resyncs with the player info values.
        DOTween.To(() => { return _curGoldVlaue; }, xx => _curGoldVlaue = xx, _curGoldVlaue + _changecount, 0.3f).OnUpdate(() =>
        {
            _goldValue.text = _curGoldVlaue.ToString();
        }).OnComplete(() => {
            SetGoldVaule();
         });
    }

    protected override void InitWindow()
    {
        base.InitWindow();
        _wareHourseData = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        _specialtyCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();
        _mapCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _hourseCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<WareHourseCFGDataAsset>();
        _Sprites = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        _helper.InitHelper(this);
        // Must run before FlashLevelAndCount, which divides by the capacity this may fill in.
        InitWareCount();
        _tempModule = null;
        FlashLevelAndCount();
        _WoodInfo.ClearContent();
        // Selects the first page item so the panel opens with a selection.
        _helper.ClickFingerPageItemModule(0);
        SetGoldVaule();
        MonoSingleton<HallRoomService>.Instance.StartWareHourseGuide();
    }
    void InitWareCount()
    {
        // -1 marks a capacity that was never stored; it is then taken from the config row of the
        // current level, so level 0 gets row 0's capacity.
        if (_wareHourseData.WarehourseCount == -1)
        {
            _wareHourseData.WarehourseCount = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._warehouseCapacity;
        }
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _levelButton.onClick?.AddListener(Bnt_CallTipsWindow);
        _oneKeySellButton?.onClick.AddListener(Btn_OneKeySell);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _levelButton.onClick?.RemoveAllListeners();
        _oneKeySellButton?.onClick.RemoveAllListeners();
        // Resets the fill so the next open tweens up from empty.
        _countRatioVisualization.fillAmount = 0;
    }

    public void SetWoodInfo(int _woodId,WareWoodModule _module)
    {
        SpecialtyCFG _tempSpecialty = _specialtyCfgData._SpecialtyCfgs[_woodId];
        MapCFG _tempMapCfg = _mapCfgData._mapCfgs[_tempSpecialty.cityBelongSpecialty];

        // The province name is used unless it equals the placeholder compared here, in which case
        // the map name is shown instead.
        string mapName = _tempMapCfg._mapProvinceName.Equals("无") ? _tempMapCfg._mapName:_tempMapCfg._mapProvinceName;
        _WoodInfo.SetInfo(_module,this, "<color=#FF4500>物品</color>:"+_tempSpecialty.specialtyName+"        <color=#FF4500>产地</color>:"+mapName+ "\n<color=#FF4500>详情</color>:" + _tempSpecialty.specialtyDescription);
    }

    //刷新
    public void FlashWareHourse()
    {
        _WoodInfo.ClearContent();
         _helper.InitHelper(this);
        FlashLevelAndCount();
        _helper.ClickFingerPageItemModule(0);
    }
    void FlashLevelAndCount()
    {
        // The displayed level is the stored level plus one.
        _titleLevel.text = string.Format("仓库等级: <color=#F2B31F>LV{0}</color>", _wareHourseData.WarehourseLevel + 1);
        //处理下一等级的说明
        if (_wareHourseData.WarehourseLevel >= _hourseCfgData._wareHourseCfgs.Count - 1)
        {
             _nextLevelInfo.text = "已经满级";
              _nextLevelCost.text = "满级";
        }
        else
        {
            _nextLevelInfo.text = "下一级容量" + _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel + 1]._warehouseCapacity;
            _nextLevelCost.text = HCUtils.ConventUnits_K(_hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost);
        }

        _countRatio.text = "库容:" + WareHourseAlreadyOccupied() + "/" + WareHourseAllCount();
        // Float division of occupied by capacity; 45 of 60 tweens the fill to 0.75.
        DOTween.To(() => { return _countRatioVisualization.fillAmount; }, xx => _countRatioVisualization.fillAmount = xx, ((float)WareHourseAlreadyOccupied()/(float)WareHourseAllCount()), 0.3f).OnComplete(() =>
        {
            
        });
        _fullSlider.gameObject.SetActive(WareHourseAlreadyOccupied() >= WareHourseAllCount());
    }
    void FlashOutInfo(Text _outlevle,Text _rongliang,Image _slider )
    {
        _outlevle.text = "仓库等级:LV." + _wareHourseData.WarehourseLevel;
        _rongliang.text = "当前容量 " + WareHourseAlreadyOccupied() + "/" + WareHourseAllCount();
        DOTween.To(() => { return _slider.fillAmount; }, xx => _slider.fillAmount = xx, ((float)WareHourseAlreadyOccupied() / (float)WareHourseAllCount()), 0.3f);
    }
    public bool DetermineWareHourseIsFull()
    {
        return WareHourseAlreadyOccupied() >= WareHourseAllCount();
    }
    public int WareHourseRemainingAmount()
    {
        // Goes negative if occupancy exceeds capacity.
        return WareHourseAllCount() - WareHourseAlreadyOccupied();
    }
    public int WareHourseAlreadyOccupied()
    {
        // Occupancy is the sum over all item counts; [3, 0, 7] gives 10.
        int total = 0;
        for (int i = 0; i < _wareHourseData.CurObtainWoodsCount.Count; i++)
        {
            total += _wareHourseData.CurObtainWoodsCount[i];
        }
        return total;
    }
    public int WareHourseAllCount()
    {
        return _wareHourseData.WarehourseCount;
    }

    void Bnt_CallTipsWindow()
    {
        int _cost = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost;
        // At or past the last row, the level is clamped to the last index and only the full tip is
        // shown.
        if (_wareHourseData.WarehourseLevel >= _hourseCfgData._wareHourseCfgs.Count - 1)
        { 
            //已经满级
             _wareHourseData.WarehourseLevel = _hourseCfgData._wareHourseCfgs.Count - 1;
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.WareHourseLevleFull);
            return;
        }
        // The dialog has no cancel button, and its confirm runs Btn_Level.
        HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow("是否升级仓库：-" + HCUtils.ConventUnits_K(_cost), false, true, "返回", "确定",Btn_Level);
    }
    //甩卖全部
    void Btn_OneKeySell()
    {
        // Only proceeds when some item is not required by any order.
        if (_wareHourseData.GetOrderNotRequiredIDs().Count <= 0) 
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoItemsNeedSell);
            return;
        }
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("cangku_qcsm");
        _HourseDeleteWindow.InitAddGoldEffect();
        TipsWindow _window = HallRoomBuilder.instance.GetTipsWindow();
        // Per OpenTipsWindow's order, the cancel-slot button carries the first label and starts
        // the ad, while the confirm-slot button only closes the dialog.
        _window.OpenTipsWindow("是否甩卖无用特产？",true,true,"甩卖","返回",_window.BtnClick_CloseWindow,()=> {
            _window.BtnClick_CloseWindow();
            EnterAD();
        }, false);
    }
    void EnterAD()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewAdCompletd, 0, 3);
    }
    void OnViewAdCompletd(bool _f)
    {
         // Only a true result sells; otherwise nothing changes.
         if (_f)
        {
            int _reward=0;
            SpecialtyCFGDataAsset _spcificCfg= MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();
            // The ID list is fetched again here rather than reused from the check in
            // Btn_OneKeySell.
            List<int> _tempIds= _wareHourseData.GetOrderNotRequiredIDs();
            for (int i = 0; i < _tempIds.Count; i++)
            {
                
                // Removes all stock of the item and outputs how many were removed. The reward adds
                // price times that count: two items priced 50 with 4 removed and 20 with 0 removed
                // give 200.
                _wareHourseData.DeductItemsSingleAllCount(_tempIds[i], out int _tempValue);
                if (_tempValue > 0)
                {
                _reward += _spcificCfg._SpecialtyCfgs[_tempIds[i]].specialtySellingPrice * _tempValue;
                }
            }
            // The panel and gold are updated first, while the coin sound, effect and count-up wait
            // for the dialog's confirm.
            FlashWareHourse();
            MonoSingleton<HallRoomService>.Instance.ChangeGold(_reward, null,false);
             TipsWindow _window = HallRoomBuilder.instance.GetTipsWindow();
             _window.OpenTipsWindow("甩卖获取：+" + HCUtils.ConventUnits_K_1(_reward), false, true, "", "了解",()=>{
                Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
                _HourseDeleteWindow.PlayAddGoldEffect();
                ShowWareHourseGoldValue(_reward);
                _window.BtnClick_CloseWindow();
             });
        }
    }
    /// <summary>
    /// The cost comes from the current level's row. With enough gold, the level goes up by one,
    /// capacity becomes the new row's value and the cost is deducted; for example, level 1 costing
    /// 500 with 800 gold becomes level 2. The refresh and dialog close run in both cases.
    /// </summary>
    void Btn_Level()
    {
        int _cost = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost;
        if (MonoSingleton<HallRoomService>.Instance.DetermineGoldsIsEnough(_cost))
        {
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("cangku_sjcs");
            _wareHourseData.WarehourseLevel += 1;
            int _newcount =_hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._warehouseCapacity;
            _wareHourseData.WarehourseCount = _newcount;
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("cangku_sj_n", _wareHourseData.WarehourseLevel.ToString());
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.WareHourseLevleCompleted);
            // Passes a negative amount to deduct the cost, with SetGoldVaule as the callback to
            // resync the label.
            MonoSingleton<HallRoomService>.Instance.ChangeGold(-_cost, SetGoldVaule);
        }
        FlashLevelAndCount();
        HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
    }
}
