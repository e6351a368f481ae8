/*
 * Shows and pays out a city level's reward box. Init takes the level service, looks up the city's
 * config, fills in the gold, physical-strength and recruitment amounts, and hides any row whose
 * amount is zero. Data assets are cached lazily in InitWindow, and the per-open state (_tempCFG,
 * _tempLevle) is cleared there and in ReleaseWindow. The claim listener is added in CaptureWindow
 * and removed in ReleaseWindow; pressing the button applies the amounts, flashes the counters and
 * marks the box as received before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetRewardWindow : HallWindowBase
{
    public Button _getRewardButton;


    [Header("数据")]
    private LevelDataAsset _LevelDataAsset;

    private CityCFGDataAsset _cityCfg;

    private PlayerDataAsset _playerData;

    [Header("UI"), Space(20)]
    public Text _goldVlaueText;
    public Text _spValueText;
    public Text _recuritmentText;


    public GameObject _goldObj;
    public GameObject _spObj;
    public GameObject _recutitementObj;

    CityCFG _tempCFG;
    LevleModuelService _tempLevle;

    [Header("UI"), Space(20)]
    public ParticleSystem _goldEffect;

    private void SetValue(CityCFG _cfg)
    {
        _tempCFG = _cfg;
        // Amounts are shown with a plus sign through ConventUnits_K; FlashTextState then hides
        // every type whose amount is not above 0.
        _goldVlaueText.text = "+" + HCUtils.ConventUnits_K(_cfg._getGoldCount);
        _spValueText.text = "+" + HCUtils.ConventUnits_K(_cfg._getPhysicalStrengthCount);
        _recuritmentText.text = "+" + HCUtils.ConventUnits_K(_cfg._getRecuritmentCount);
        FlashTextState();
    }
    private void FlashTextState()
    {
        _goldObj.SetActive(_tempCFG._getGoldCount > 0);
        _spObj.SetActive(_tempCFG._getPhysicalStrengthCount > 0);
        _recutitementObj.SetActive(_tempCFG._getRecuritmentCount > 0);
    }
    protected override void InitWindow()
    {
        base.InitWindow();
        // The ?? keeps the first lookup across reopens, while the per-open fields below are
        // cleared each time.
        _LevelDataAsset = _LevelDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        _cityCfg = _cityCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        _playerData = _playerData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;
        _tempCFG = null;
        _tempLevle = null;
        _goldEffect.gameObject.SetActive(false);
        _goldEffect.transform.localPosition = Vector3.zero;
    }
    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _getRewardButton.onClick.AddListener(() => {
            Btn_ClickGetReward(); }
        );
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _getRewardButton.onClick.RemoveAllListeners();
        _tempCFG = null;
        _tempLevle = null;

    }
    public void Init(LevleModuelService _levle)
    {
        OpenWindow();
        _tempLevle = _levle;
        // The button can be pressed only if the level reports that its reward can be claimed. The
        // city config is indexed by the level's _cityID.
        _getRewardButton.interactable = _levle.IsCanGetReward();
        CityCFG _cfg = _cityCfg._cityCfgs[_levle._cityID];
        SetValue(_cfg);

        
    }

    private void ADDRecuritmentCount(int _count)
    {
        MonoSingleton<HallRoomService>.Instance.ChangeRecuritmentCount(_count);
    }

    public void Btn_ClickGetReward()
    {
        // Relies on Init having set _tempCFG and _tempLevle. Gold and physical strength go
        // straight into save data, and recruitment goes through HallRoomService.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("tsd_bxlq", _tempCFG._cityID.ToString());

        _playerData.GoldCount += _tempCFG._getGoldCount;
        _playerData.PhysicalStrengthCount += _tempCFG._getPhysicalStrengthCount;
        ADDRecuritmentCount(_tempCFG._getRecuritmentCount);
        if (_tempCFG._getPhysicalStrengthCount > 0)
        {
            MonoSingleton<HallRoomService>.Instance._PlayerInfoService.FlashPSVlaue(_getRewardButton.transform.position);
        }

        if (_tempCFG._getGoldCount > 0)
        {
            MonoSingleton<HallRoomService>.Instance._PlayerInfoService.FlashGoldValue(_getRewardButton.transform.position);
        }
        _tempLevle.ChangeRewardState(RewardBoxState.Receive);
        CloseWindow();
    }

}
