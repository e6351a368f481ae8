/*
 * Drives one city card in the chooser: its lock, unlock and not-open visuals, exploration bar,
 * purchasing-threshold marker, reward box, titles and unlock button. Clones get their ID and
 * backgrounds from ModuleStart, and every module is then set up by InitCityModule, which loads
 * data, rebinds the buttons, picks a state and refreshes the visuals. An unlock goes through a
 * gold check and a confirm dialog, then requires the previous city to be unlocked. It then records
 * the city, resizes the scroll list and re-initialises the card. ChangeRewardState keeps the box
 * state both in _curboxState and in the level save data.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
//选择城市基础模版
public class LevleModuelService : MonoBehaviour
{
    /// <summary>
    /// This is used as the index into the map config, the city config, the sprite list and the
    /// level data.
    /// </summary>
    public int _cityID;

    public LevleModuleState _levleModuleState;
    [Header("是否解锁")]
    public GameObject _lockObj;
    public GameObject _unLockObj;
    public GameObject _noOpenObj;
    [Header("数据引用")]
    private HallDataAsset _hallData;
    private CityCFGDataAsset _cityCfgData;
    private MapCFGDataAsset _mapCfg;
    private LevelDataAsset _levelData;
    private PlayerDataAsset _playerDataAsset;
    [Header("点击按钮")]
    public Button _clickButton;
    public Button _unlockButton;
    public Button _unlockButton1;
    [Header("UI区域")]
    public Image _explorVlaue;
    public Transform _cityTime;
    public Text _timeText;
    public Text _explorratio;
    private Tweener _timeTween;
    [Header("外部引用")]
    public ChooseLevelSvrollViewHelper _Helper;
    [Header("探索度")]
    public List<GameObject> _boxSatate;
    public List<GameObject> _boxInfoState;
    public List<GameObject> _openPurchasingState;
    public RectTransform _openTrna;
    /// <summary>
    /// _minValueOpenPurchasing and _maxValueOpenPurchasing are the x range of the marker along the
    /// exploration bar.
    /// </summary>
    public int _minValueOpenPurchasing;
    public int _maxValueOpenPurchasing;
    public RewardBoxState _curboxState;
    public Text _purchsingTioajian;
    public Button _getRewardButton;
    public Button _getRewardButtonclose;
    [Header("标题")]
    public Text _titleName;
    public Text _titleCityName;

    public Text _unlockTitleName;
    public Text _unlocktitleCityName;

    public Image _mainBg;
    public Image _mainBgLock;
    public Image _downloadBg;
    [Header("解锁按钮")]
    public Text _unlockConst;

    public GameObject _unlockImg;
    public GameObject _zhehzao;
    public Text _unlockImageValue;

    public LevleAssetDownLoader _DownLoader;
    private void FlashOpenPurchsingValue()
    {
        LevelData _level = _levelData.GetLevelDataForID(_cityID);
        int _unlockValue = _mapCfg._mapCfgs[_cityID]._unlockThreshold;
        int _maxValue = _mapCfg._mapCfgs[_cityID]._maxCount;
        // The marker is placed in proportion to threshold/max. For example, min 0, max 300, max
        // count 10 and threshold 6 give 300/10*6 = 180.
        float _unlockProcess = (float)(_maxValueOpenPurchasing - _minValueOpenPurchasing) / _maxValue * _unlockValue;
        // For example, threshold 6 of 10 gives 60%.
        _purchsingTioajian.text = $"达成{Math.Round((float)_unlockValue / _maxValue * 100)}%\n可雇人代购";
        _openTrna.DOAnchorPos3D(new Vector3(_minValueOpenPurchasing + _unlockProcess, _openTrna.anchoredPosition3D.y, 0), 0.45f);
        CheckState();
        // Listeners are cleared first, so repeated InitCityModule calls do not stack GetReward
        // handlers.
        _getRewardButton.onClick?.RemoveAllListeners();
        _getRewardButton.onClick.AddListener(GetReward);
        _getRewardButtonclose.onClick?.RemoveAllListeners();
        _getRewardButtonclose.onClick.AddListener(GetReward);

    }
    private void GetReward()
    {
        //领取奖励!
        Debug.Log("领奖");
        HallRoomBuilder.instance.GetRewardWindow().Init(this);
    }

    private void SetTitle()
    {
        // Only when the province name is something other than that literal are the province and
        // city both shown. Otherwise the city-name texts are hidden and the map name goes into the
        // province texts.
        if (!_mapCfg._mapCfgs[_cityID]._mapProvinceName.Equals("无"))
        {
            _titleName.gameObject.SetActive(true);
            _unlockTitleName.gameObject.SetActive(true);
            _titleName.text = _mapCfg._mapCfgs[_cityID]._mapProvinceName ?? "";
            _titleCityName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
            _unlockTitleName.text = _mapCfg._mapCfgs[_cityID]._mapProvinceName ?? "";
            _unlocktitleCityName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
        }
        else
        {
            _titleCityName.gameObject.SetActive(false);
            _unlocktitleCityName.gameObject.SetActive(false);
            _titleName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
            _unlockTitleName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
        }

    }
    private void CheckState()
    {
        LevelData _level = _levelData.GetLevelDataForID(_cityID);
        //这儿是参考的配置表数据。。
        int _unlockValue = _mapCfg._mapCfgs[_cityID]._unlockThreshold;
        int _maxValue = _mapCfg._mapCfgs[_cityID]._maxCount;
        // From ConditionsNotMet or AchievePurchasing with enough souvenirs, the box moves to
        // AchievePurchasing, and then to Unaccalimed at max. Each step saves the state and
        // refreshes the visuals. For example, with threshold 6 and max 10, a count of 10 passes
        // through both. Receive, or any count below the threshold, keeps the saved state.
        if ((_level.BoxState == RewardBoxState.ConditionsNotMet || _level.BoxState == RewardBoxState.AchievePurchasing) && _level.GetAlreadyGetSouvenirCount() >= _unlockValue)
        {
            //达到代购条件
            ChangeRewardState(RewardBoxState.AchievePurchasing);
            if (_level.GetAlreadyGetSouvenirCount() >= _maxValue)
            {
                ChangeRewardState(RewardBoxState.Unaccalimed);
            }

        }
        else
        {
            _curboxState = _level.BoxState;
            ChangeRewardState(_curboxState);
        }
    }
    public bool IsCanGetReward()
    {
        // Compares by enum order, so it is true for Unaccalimed and for any state declared after
        // it.
        return _curboxState >= RewardBoxState.Unaccalimed;
    }
    private void OpenBox(int _index)
    {
        // _boxInfoState must be at least as long as _boxSatate, and _index must be valid for both
        // lists.
        for (int i = 0; i < _boxSatate.Count; i++)
        {
            _boxSatate[i].SetActive(false);
            _boxInfoState[i].SetActive(false);
        }
        _boxSatate[_index].SetActive(true);
        _boxInfoState[_index].SetActive(true);
    }
    private void OpenPurchsingState(int _index)
    {
        for (int i = 0; i < _openPurchasingState.Count; i++)
        {
            _openPurchasingState[i].SetActive(false);
        }
        _openPurchasingState[_index].SetActive(true);
    }
    private void FlashRewardSatate()
    {
        switch (_curboxState)
        {
            case RewardBoxState.ConditionsNotMet:
                //条件未达成.....
                OpenBox(0);
                OpenPurchsingState(0);
                break;
            case RewardBoxState.AchievePurchasing:
                //达成代购
                OpenBox(0);
                OpenPurchsingState(1);
                break;
            case RewardBoxState.Unaccalimed:
                //未领取
                OpenBox(1);
                OpenPurchsingState(1);
                break;
            case RewardBoxState.Receive:
                //已领取

                OpenBox(2);
                OpenPurchsingState(1);
                break;
        }
    }

    public void ChangeRewardState(RewardBoxState _state)
    {
        _curboxState = _state;
        // The state is written to the save data so it holds across later CheckState calls.
        _levelData.GetLevelDataForID(_cityID).BoxState = _state;
        FlashRewardSatate();
    }

    // Start is called before the first frame update
    void Start()
    {

    }
    public void ModuleStart(int cityid, ChooseLevelSvrollViewHelper _helper)
    {

        _Helper = _helper;
        _cityID = cityid;
        // The background sprite is picked by city ID; the lock and download images reuse it.
        _mainBg.overrideSprite = MonoSingleton<HallRoomSprite>.Instance._cityBigSprites[_cityID];
        _mainBg.SetNativeSize();
        _mainBgLock.overrideSprite = _mainBg.overrideSprite;
        _mainBgLock.SetNativeSize();
        _downloadBg.overrideSprite = _mainBg.overrideSprite;
        _downloadBg.SetNativeSize();
    }
    public void CheckUnlockButtonShow()
    {
        // For example, with 3 cities unlocked, city 3 gives 0 and its button is enabled, while
        // city 4 gives 1 and its button is disabled and scaled to 0.
        if ((_cityID - _hallData.GetAllUnlockCityCount()) >= 1)
        {
            _unlockButton.interactable = false;
            _unlockButton1.interactable = false;

            _unlockButton.transform.DOScale(0, 0.3f).SetEase(Ease.InBack);
        }
        else
        {
            _unlockButton.interactable = true;
            _unlockButton1.interactable = true;
            _unlockButton.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
    }
    public void InitCityModule()
    {
        _hallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _cityCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        _mapCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        this._levelData = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        // Only the player data is kept from an earlier call; the other references are fetched
        // again every time.
        this._playerDataAsset = _playerDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;
        _clickButton.onClick?.RemoveAllListeners();
        _clickButton.onClick?.AddListener(Btn_Click);

        _unlockButton.onClick?.RemoveAllListeners();
        _unlockButton.onClick?.AddListener(Btn_UnlodkCity);
        _unlockButton1.onClick?.RemoveAllListeners();
        _unlockButton1.onClick?.AddListener(Btn_UnlodkCity);
        CheckUnlockButtonShow();
        // A city that is not open shows NoOpne even if its ID is in the unlocked list.
        if (_hallData.GetCityIsOpen(_cityID))
        {//这儿判断城市有没有开放
            if (!_hallData.AlreadyUnlockCitysIDs.Contains(_cityID))
            {
                ChangeState(LevleModuleState.Lock);
            }
            else
            {
                ChangeState(LevleModuleState.Unlock);
            }
        }
        else
        {
            ChangeState(LevleModuleState.NoOpne);
        }
        //每次开始解锁状态都要刷新一次
        FlasgExplorValue();

        if (_levleModuleState == LevleModuleState.Unlock)
        {
            FlashOpenPurchsingValue();
        }
        SetTitle();
        FlashBtnState();
    }
    private void ChangeState(LevleModuleState _state)
    {
        _levleModuleState = _state;
        FlashState();
    }
    private void FlashState()
    {
        switch (_levleModuleState)
        {
            case LevleModuleState.Lock:
                _lockObj.gameObject.SetActive(true);
                _unLockObj.SetActive(false);
                _noOpenObj.SetActive(false);
                break;
            case LevleModuleState.Unlock:
                _lockObj.gameObject.SetActive(false);
                _unLockObj.SetActive(true);
                _noOpenObj.SetActive(false);
                break;
            case LevleModuleState.NoOpne:
                _lockObj.gameObject.SetActive(false);
                _unLockObj.SetActive(false);
                _noOpenObj.SetActive(true);
                break;
        }
    }
    //按钮事件
    private void Btn_Click()
    {
        if (_levleModuleState == LevleModuleState.Unlock)
        {
            // The level window opens only from the downloader's callback, after its update check.
            _DownLoader.CheckIsNeedUpdate(() =>
            {
                HallRoomBuilder.instance.GetLevelChooseWindow().OpenWinow(_cityID);
            });
        }
    }

    private void FlasgExplorValue()
    {
        if (_levleModuleState == LevleModuleState.Unlock)
        {
            LevelData _level = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(_cityID);
            // The percentage text multiplies the fill by 100, so Exploration is read as a 0 to 1
            // fraction; Image.fillAmount is clamped to that range.
            DOTween.To(() =>
            _explorVlaue.fillAmount,
            xx => _explorVlaue.fillAmount = xx,
        _level.Exploration,
       0.6f).SetEase(Ease.Linear).OnUpdate(() => { _explorratio.text = Math.Round(_explorVlaue.fillAmount * 100) + "%"; });
        }
    }
    //解锁城市
    private void Btn_UnlodkCity()
    {

        //根据城市ID找出来配置表中该城市的解锁价格。。然后再和解锁当前城市的价格
        int _const = _cityCfgData._cityCfgs[_cityID]._unlockCost;
        // Gold is checked before the state, and only a Lock card goes on to the confirm dialog.
        if (!_playerDataAsset.CheckGoldCountIsEnough(_const))
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoGold);
            return;
        }
        if (_levleModuleState == LevleModuleState.Lock)
        {
            HallRoomBuilder.instance.GetTipsWindow().
                OpenTipsWindow("是否解锁新关卡？-" + HCUtils.ConventUnits_K(_const), false, true, "返回", "确定", () =>
                {
                    HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();

                    // The previous-city check and the gold spend happen only after the player
                    // confirms.
                    UnlockCity(_const);
                }, null, true, true, true);
        }

    }

    private void FlashBtnState()
    {
        int _const = _cityCfgData._cityCfgs[_cityID]._unlockCost;
        bool isEnough = _playerDataAsset.CheckGoldCountIsEnough(_const);
        _unlockConst.text = HCUtils.ConventUnits_K(_const);
        _unlockImageValue.text = HCUtils.ConventUnits_K(_const);
        // With enough gold, only the image is shown; without it, the cost text and the overlay are
        // shown.
        _unlockConst.gameObject.SetActive(!isEnough);
        _unlockImg.gameObject.SetActive(isEnough);
        _zhehzao.gameObject.SetActive(!isEnough);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    private void UnlockCity(int _cost)
    {
        // City 0 has no previous city, so the check is skipped for it.
        if (_cityID > 0)
        {
            if (!_hallData.AlreadyUnlockCitysIDs.Contains(_cityID - 1))
            {
                //自己的上一个路段都没解锁
                HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.UnlockLastLevel);
                return;
            }
        }
        //判断钱够不够
        if (MonoSingleton<HallRoomService>.Instance.DetermineGoldsIsEnough(_cost))
        {
            // The ID is added before the helper resizes, because FlashContentSize and
            // CheckUnlockButtonShow count unlocked cities.
            ChangeState(LevleModuleState.Unlock);
            _hallData.AlreadyUnlockCitysIDs.Add(_cityID);
            // The last city in the city config does not resize or rescroll the list.
            if (_cityID < _cityCfgData._cityCfgs.Count - 1)
            {
                _Helper.FlashContentSize();
                _Helper.FlashScrollViewVlaue();
            }
            // Re-running InitCityModule reloads the state, exploration bar, purchasing marker,
            // titles and button costs for the unlocked card.
            InitCityModule();

            ShowFlashAllOrders();
        }
        // Runs whatever the check's result: a short balance is not spent, and ChangeGold shows the
        // no-gold tip instead.
        MonoSingleton<HallRoomService>.Instance.ChangeGold(-_cost, null, true);
    }

    private void ShowFlashAllOrders()
    {
        // The free-refresh offer shows once per city, because the flag is set before the dialog
        // opens.
        if (!_levelData._AllLevelDatas[_cityID].IsShowCanFLashAllOrdersPanle)
        {
            _levelData._AllLevelDatas[_cityID].IsShowCanFLashAllOrdersPanle = true;
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow("是否免费刷新所有订单？", false, true, "",
                "确定", () =>
                {
                    HallRoomBuilder.instance.GetOrderWindow(false).FlashAllOrdes_Public();
                    HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
                }, null, false, false, true);
        }
    }
}
