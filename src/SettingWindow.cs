/*
 * Runs the settings panel. InitWindow fills the player ID, loads the saved volume levels into the
 * two sliders, caches the device ID and hides its display. CaptureWindow and ReleaseWindow attach
 * and remove the slider and button handlers as a pair. Moving a slider writes straight into the
 * saved hall data and forwards the level to the audio manager. The redemption button matches the
 * input field against three inspector-set strings.
 */
using FenvaDex.Union;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class SettingWindow : HallWindowBase
{
    /// <summary>
    /// The save asset the slider handlers write into.
    /// </summary>
    HallDataAsset _hallData;
    [Header("Sliders")]
    public Slider _volumeSlider;
    public Slider _soundSlider;
    [Header("设备信息")]
    public Text _didInfo;
    public Button _didButton;
    public CanvasGroup _didinfoGroup;
    [Header("版本号")]
    public Text _gameVersion;
    [Header("PlayerID")]
    public Text _playerID;
    public Button _cotyPlayerIDButton;
    public Button _RedemptionCodeButton;
    public InputField _InputField;
    /// <summary>
    /// The three strings below are set in the inspector and compared exactly against the input
    /// field.
    /// </summary>
    [Header("兑换码测试")]
    public string   _addGold; 
    public string   _closeAD; 
    public string   _openAD;
    /// <summary>
    /// Cached in InitWindow and read only when the device ID button is pressed.
    /// </summary>
    private string _deviceId;

    void Btn_ShowDID()
    {
        // Fades the group from the alpha 0 set in InitWindow up to 1 over 0.3 seconds.
        _didInfo.text = string.Format("DeviceID:\n{0}", _deviceId);
        _didInfo.gameObject.SetActive(true);
          _didinfoGroup.DOFade(1, 0.3f);
    }

    protected override void InitWindow()
    {
        base.InitWindow();
        _playerID.text = MonoSingleton<GameConfig>.Instance.GetGameInfo().GetUUID();
        _hallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        InirSliderData();
        _deviceId = MonoSingleton<GameInit>.Instance.ssids;
        // Hidden and transparent on every init, so the ID appears only after pressing the button
        // again.
        _didinfoGroup.alpha = 0;
        _didInfo.text = "";
        _didInfo.gameObject.SetActive(false);
        SetGameVersion();
    }
    protected override void OpenWindow()
    {
        // The statistics event is logged before the base open runs.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("shezhi");
        base.OpenWindow();
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _volumeSlider.onValueChanged?.RemoveAllListeners();
        _soundSlider.onValueChanged?.RemoveAllListeners();
        _didButton.onClick.RemoveAllListeners();
        _cotyPlayerIDButton.onClick?.RemoveAllListeners();
        _RedemptionCodeButton.onClick?.RemoveAllListeners();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _volumeSlider.onValueChanged?.AddListener(OnVolumeChange);
        _soundSlider.onValueChanged?.AddListener(OnSoundChange);
        _didButton.onClick.AddListener(Btn_ShowDID);
        _cotyPlayerIDButton.onClick?.AddListener(Btn_CopyPlayerID);
        _RedemptionCodeButton.onClick?.AddListener(Btn_RedemptionCode);
    }

    void OnVolumeChange(float _size)
    {
        // The slider value is stored as-is, so its range is whatever the slider allows.
        _hallData.VolumeSize = _size;
        Singleton<AudioSourceManager>.Instance.OnMusicVChange(_size);
    }

    void OnSoundChange(float _size)
    {
        _hallData.SoundSize = _size;
        Singleton<AudioSourceManager>.Instance.OnEffectVChange(_size);
    }
    void InirSliderData()
    {
        // Copies the saved levels into the controls so they match the audio state when the panel
        // opens.
        _volumeSlider.value = _hallData.VolumeSize;
        _soundSlider.value = _hallData.SoundSize;
    }
    void SetGameVersion()
    {
        _gameVersion.text = "版本号："+Application.version;
    }
    void Btn_CopyPlayerID()
    {
           // The copy button does not copy anything; it only shows the not-open tip.
           HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NotOpen);
    }
    void Btn_RedemptionCode()
    {
            // string.Equals is an ordinal, case-sensitive comparison. The codes are checked in
            // order: gold, then the two ad fields. The first match applies its action and returns,
            // a miss shows the invalid-code tip, and the input is never cleared.
            if(_InputField.text.Equals(_addGold))
            {
                MonoSingleton<HallRoomService>.Instance.ChangeGold(100000, null, true);
                return;
            }
            if(_InputField.text.Equals(_closeAD))
            {
                // Each ad branch sets the ADMgr flag first and then calls SetAdState to apply it.
                MonoSingleton<ADMgr>.Instance.isShowAd = true;
                MonoSingleton<ADMgr>.Instance.SetAdState();
                return;
            }
             if(_InputField.text.Equals(_openAD))
            {
                MonoSingleton<ADMgr>.Instance.isShowAd = false;
                MonoSingleton<ADMgr>.Instance.SetAdState();
                return;
            }
           HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.Codeillegal);
    }
    public void Z_EnterCheatGame()
    {
            MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[-10]);
    }
}
