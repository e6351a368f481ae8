/*
 * Drives the hall scene. On Start it loads the saved hall, level and recruitment data, builds the
 * sprite arrays, and picks which of the two areas to show: level choice or economy. It then
 * refreshes the daily sign-in state and launches the first pending hall guide. The areas are
 * switched by raising one canvas's sortingOrder above the other and playing the ItemAni forward or
 * back. The chosen page is written to HallDataAsset.HallRoomCurPage so later visits start from it.
 * The remaining public methods forward gold, stamina, order and staff changes to
 * PlayerInfoService, the order window or the recruitment data, and start one-time guides guarded
 * by NewGuideDataAsset flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HallRoomService : MonoSingleton<HallRoomService>
{
    [Header("切换按钮")] 
    public Button _btn_EnterChooseArea;
    public Button _btn_EnterEconomicArea;

    private ItemAni _hallRoomAni;
    [Header("Cavas")]
    [Space(20)]
    public Canvas _chooseAreaCanvas;
    public Canvas _economicAreaCanvas;
    public Canvas _playerAreaCanvas;

    [Header("数据控制")] 
    public PlayerInfoService _PlayerInfoService;
    [HideInInspector]public HallDataAsset _HallData;
    private WareHourseDataAsset _hourseDataAsset;
    private LevelDataAsset _levelDataAsset;
    private RecuitmentDataAsset_New _recruitmentDataAsset;

    [Header("外部引用")]
    public ChooseLevelsService _ChooseLevelsService;
    public EconomicAreaService _EconomicAreaService;
    public HallRoomDargHelper _HallRoomDargHelper;
    public HallRoomSprite _HallRoomSprite;

    [InspectorLabelChange("每日进入多少把后打开签到界面",true)]
    public int showSignInPanelPlayCount=5;
    [InspectorAddTileAndStyle("签到面板","")]
    public DailySignInIcon signIn_Icon;
    protected override void Awake()
    {
        base.Awake();
    }

    void Start ()
    {
        // Set here just before InitSignInInfo reads it as the last gate for opening the sign-in
        // window.
        isOpenDaliySign = true;
        // InitSprite must run first: it fills the sprite arrays that ChangeRecuritmentCount
        // indexes and initializes the order, purchasing and recruitment windows.
        _HallRoomSprite.InitSprite();
        _HallRoomDargHelper.Init();
        // The data assets are cached here and must be set before FlashHallCurPage and
        // InitSignInInfo read them.
        _HallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _hourseDataAsset = MonoSingleton<DataManager>.instance.localSaveStruct.WareHourseDataAsset;
        // Taken from this GameObject unless already set; Bron, FlashHallCurPage and both Go
        // methods call into it.
        _hallRoomAni = _hallRoomAni ?? GetComponent<ItemAni>();
        _levelDataAsset = _levelDataAsset ?? MonoSingleton<DataManager>.instance.localSaveStruct.LevelDataAsset;
        _recruitmentDataAsset =_recruitmentDataAsset ??  MonoSingleton<DataManager>.instance.localSaveStruct.RecuitmentDataAssetNew;
        _btn_EnterChooseArea.onClick?.AddListener(GoToChooseArea);
        _btn_EnterEconomicArea.onClick?.AddListener(() =>
        {
            GoToEconomicArea();
        });
        _hallRoomAni.Bron();
        SwitchControl(true);
        // Runs before StartNewGuide because it reads the guide flags while they still describe the
        // previous visit. On the very first entry isFirstEnterHall is still false, so the economy
        // area is shown, and only afterwards does StartNewGuide set the flag and start that guide.
        FlashHallCurPage();
        Init();
        Singleton<AudioSourceManager>.Instance.PlayHallRoomBg();
        InitSignInInfo();
        StartNewGuide();
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
    }

    public bool isOpenDaliySign { get; set; }

    private void InitSignInInfo()
    {
        // The days are compared as yyyyMMdd integers, which grow with every later day because
        // year, month and day are written most-significant first. Only the first entry of a new
        // day enters this branch; later entries the same day skip all the resets.
        if (HCUtils.StringToInt((Singleton<HallTimeService>.Instance.GetCurDataTime().ToString("yyyyMMdd"))) > HCUtils.StringToInt(
                MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastLogInTime))
        {
            Debug.Log($"{GetType()}: 刷新签到：Time:+{Singleton<HallTimeService>.Instance.GetCurDataTime()}");
            // The daily level count and ad count restart at zero, so with showSignInPanelPlayCount
            // at its default of 5 the window below cannot open on this first entry of the day.
            MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount=0;
            MonoSingleton<DataManager>.instance.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(0);
            //进入游戏第一次刷新的情况,判断签到按钮是否处于可签到状态
            if (!Singleton<HallTimeService>.Instance.JudgeIsIntervalOneDay(HCUtils.StringTolong(MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastSignInTime), Singleton<HallTimeService>.Instance.GetCurTimeStamp()))
            {
                #region  连续登录逻辑
                Debug.Log("连续登录逻辑");
                #endregion
            }
            else
            {
                #region 非连续登录逻辑
                // Reached when JudgeIsIntervalOneDay returns true for the last sign-in stamp and
                // the current stamp; only this branch clears the consecutive sign-in streak, the
                // other leaves it untouched.
                Debug.Log("非连续登录逻辑");
                MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays =0;
                #endregion
            }
            // Sign-in becomes available for the new day, and LastLogInTime is updated right after
            // so a second call on the same day takes the else branch.
            MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = true;
            //更新最后进入游戏的时间	
            MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastLogInTime =
                Singleton<HallTimeService>.Instance.GetCurDataTime().ToString("yyyyMMdd");
            //签到大于30天后 进入游戏刷新重置
             if(MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays>=30)
                {
                // Once SignInDays reaches 30 the cycle restarts: the count returns to zero and the
                // claimed flags are replaced by a list of seven false entries.
                MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays = 0;
                MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContineSignInIsGetReward = new()
                {
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false
                };

            }
        }
        else
        {
            Debug.Log("今日非第一次进入游戏不刷新签到！");
        }

        // Initialized after the refresh so the icon reads the updated sign-in state.
        signIn_Icon.Init();
        // The window opens automatically only when all four hold: enough levels entered today,
        // sign-in still available, the third hall guide already done, and isOpenDaliySign set.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount >= showSignInPanelPlayCount && MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily&&MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall
            &&isOpenDaliySign)
        {
            HallRoomBuilder.instance.GetDailySignInWindow().BtnCLick_OpenWindow_MuteAudio();
        } 
    }
    
    /// <summary>
    /// Raises the economy canvas above the choose canvas without animation or saving the page;
    /// DownEnconomic does the reverse.
    /// </summary>
    public void UpEnconomic()
    {
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
    }
    
    public void DownEnconomic()
    {
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
    }
    
    private void Init()
    {
        // Both area services are initialized once at startup; the animated Go methods later
        // re-initialize only the area being entered, after its animation.
        _ChooseLevelsService.Init();
        _EconomicAreaService.Init();
    }

    private void FlashHallCurPage()
    {
        // A city with an unclaimed reward pulls a saved economy page back to the choose area; the
        // guide checks below run afterwards and override it.
        if (_levelDataAsset.GetIsHaveRewardCity() && _HallData.HallRoomCurPage == HallRoomCurPage.EconomicArea)
        {
            _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
        }
        if (NewGuideMgr.instance != null)
        {
            // The guide stages force the page: before the first guide the economy area, after
            // isEnterDHSecond but before the second guide the economy area, otherwise until the
            // third guide has run the choose area; after all three the saved page stands.
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall)
            {
                _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
            }
            else
            {
                if (MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isSecondEnterHall)
                {
                    _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
                }
                else
                {
                    if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall)
                    {
                        _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
                    }
                }
            }
        }
        // Only the page switch is applied here; unlike the Go methods, the Direct ones neither
        // lock the buttons nor re-initialize the area service.
        switch (_HallData.HallRoomCurPage)
        {
            case HallRoomCurPage.ChooseArea:
                DirectGoToChooseArea();
                break;
            case HallRoomCurPage.EconomicArea:
                DirectGoToEconomicArea();
                break;
        }
    }

    /// <summary>
    /// Buttons stay disabled during the back animation and are re-enabled in its completion
    /// callback, which is also when the page is saved and ChooseLevelsService re-initialized, so a
    /// click mid-animation cannot start a second switch.
    /// </summary>
    public void GoToChooseArea()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
        SwitchControl(false);
        _hallRoomAni.PlayBack(() =>
        {
            Debug.Log("play show over event!");
            _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
            SwitchControl(true);
            _ChooseLevelsService.Init();
        });
    }

    /// <summary>
    /// Mirrors GoToChooseArea with the show animation; red points are refreshed before it starts,
    /// and the optional _action runs last in the callback, after EconomicAreaService.Init.
    /// </summary>
    public void GoToEconomicArea(Action _action = null)
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
        SwitchControl(false);
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
		_hallRoomAni.PlayShow(() => {
			Debug.Log("play back over event!");
            _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
            SwitchControl(true);
            _EconomicAreaService.Init();
            _action?.Invoke();
        });
    }

    /// <summary>
    /// Switches instantly: canvas order and saved page change at once and the animation gets no
    /// callback; used at startup and by StartDaiGouGuide.
    /// </summary>
    public void DirectGoToEconomicArea()
    {
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
        _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
        _hallRoomAni.PlayShow(null);
    }

    public void DirectGoToChooseArea()
    {
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
        _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
        _hallRoomAni.PlayBack(null);
    }

    private void OnDestroy()
    {
        // Drops the listeners added in Start when this object is destroyed.
        _btn_EnterChooseArea.onClick.RemoveAllListeners();
        _btn_EnterEconomicArea.onClick?.RemoveAllListeners();
    }

    /// <summary>
    /// Enables or disables both area buttons together.
    /// </summary>
    private void SwitchControl(bool _isopen)
    {
        _btn_EnterChooseArea.interactable = _isopen;
        _btn_EnterEconomicArea.interactable = _isopen;
    }

    public void AddGold()
    {
        // Adds a fixed 1000000 gold through PlayerInfoService.
        _PlayerInfoService.ChangeGoldCount(1000000);
    }

    public void ChangeGold(int _coldcount,Action _updateAction=null,bool _isPlayAudio=true)
    {
        _PlayerInfoService.ChangeGoldCount(_coldcount,_updateAction,_isPlayAudio);
    }

    public void ChangePhysicalStrength(int _coldcount)
    {
        // Negative amounts go through ChangePhysicalStrengthCount with 0 and false, while zero or
        // positive amounts go through AddPS.
        if (_coldcount < 0)
        {
            _PlayerInfoService.ChangePhysicalStrengthCount(_coldcount,0,false);
            return;
        }
        _PlayerInfoService.AddPS(_coldcount);
    }

    public void ChangeOrderCount(int _count)
    {
        // Negative counts are logged and rejected; zero is forwarded to the order window like any
        // other count.
        if (_count < 0)
        {
            Debug.LogError("订单数量输入有误，请输入大于0的数");
            return;
        }
        HallRoomBuilder.instance.GetOrderWindow(true).AddOrderCountOutSide(_count);
    }

    public void ChangeRecuritmentCount(int _count)
    {
        if (_count < 0)
        {
            Debug.LogError("小人数量输入有误，请输入大于0的数");
            return;
        }
        // Each iteration adds one random index in [0, _staffSprites.Length), as the int overload
        // of Random.Range excludes its upper bound, so duplicates are possible: a count of 3 with
        // 10 staff sprites adds three entries each between 0 and 9. The array comes from the
        // HallRoomSprite singleton and is filled by InitSprite.
        for (int i = 0; i < _count; i++)
        {
            int _peopleIndex = UnityEngine.Random.Range(0, MonoSingleton<HallRoomSprite>.Instance._staffSprites.Length);
            _recruitmentDataAsset.AlreadyRecruitedPersonIDs.Add(_peopleIndex);
        }
    }
    

    public bool DeterminePhysicalStrengthIsEnough(int _cost)
    {
        return _PlayerInfoService.DeterminePhysicalStrengthIsEnough(_cost);
    }

    public void KillSTTween()
    {
        _PlayerInfoService.KillBill();
    }
    
    public bool DetermineGoldsIsEnough(int _cost)
    {
        return _PlayerInfoService.DetermineGoldsIsEnough(_cost);
    }

    /// <summary>
    /// 打开所有的CANVASE
    /// </summary>
    /// <param name="_isOpenAllCanvas"></param>
    public void HallAllCanvasControl(bool _isOpenAllCanvas)
    {
        // All three canvases are switched together, including the player area canvas that the area
        // switches never touch.
        _chooseAreaCanvas.enabled = _isOpenAllCanvas;
        _economicAreaCanvas.enabled = _isOpenAllCanvas;
        _playerAreaCanvas.enabled = _isOpenAllCanvas;
    }

    /// <summary>
    /// 更新金币值
    /// </summary>
    /// <param name="_sourcesPos">消耗金币的载体位置</param>
    public void FlashGoldVlaue(Vector3 _sourcesPos)
    {
        _PlayerInfoService.FlashGoldValue(_sourcesPos);
    }

    public void FlashPsValue(Vector3 _sourcesPos)
    {
        _PlayerInfoService.FlashPSVlaue(_sourcesPos);
    }

    /// <summary>
    /// 开启大厅的新手指引
    /// </summary>
    protected void StartNewGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            // At most one hall guide stage starts per call, in the order first, second, third;
            // each flag is set before StartGuide so that stage does not start again on a later
            // entry.
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall)
            {
                //第一次进入大厅
                MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall = true;
                NewGuideMgr.instance.StartGuide((int)NewGuideType.FIRST_ENTER_HALL);

                return;
            }
            else
            {
                if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isSecondEnterHall)
                {
                    //第二次进入大厅
                    if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
                    {
                        // The second stage waits until isEnterDHSecond is set; until then this
                        // returns and the third stage cannot start either.
                        return;
                    }

                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset
                        .isSecondEnterHall = true;
                    NewGuideMgr.instance.StartGuide((int)NewGuideType.SECOND_ENTER_HALL);



                    return;
                }
                else
                {
                    if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall)
                    {
                        MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall = true;
						NewGuideMgr.instance.StartGuide((int)NewGuideType.THIRD_ENTER_HALL);
						return;
                    }
                }
            }
        }
        else
        {
            HCUtils.DLog("当前场景无新手指引");
        }
    }
    
    /// <summary>
    /// 代购内容的新手指引
    /// </summary>
    public void StartDaiGouGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isIntroduceDaigou)
            {
                // The choose area is shown instantly before the guide starts, and the flag is
                // saved first so this guide starts only once.
                DirectGoToChooseArea();
                MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isIntroduceDaigou = true;
                NewGuideMgr.instance.StartGuide((int)NewGuideType.AT_CHOOSE_AREA_CUSTOM);
            }
        }
        else
        {
            HCUtils.DLog("当前场景无新手指引");
        }
    }
    
    /// <summary>
    /// 开启进入仓库的
    /// </summary>
    public void StartWareHourseGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterWareHourse)
            {
                MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterWareHourse = true;
                NewGuideMgr.instance.StartGuide((int)NewGuideType.ENTTER_WAREHOURSE_GUIDE);
            }
        }
    }
    
    /// <summary>
    /// 城市解锁后领取城市箱子奖励的教学
    /// </summary>
    public void StartGetBoxGuide(int cityID)
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset
                    .isGetBox)
            {
                // Searches the level modules for the one whose _cityID matches and handles only
                // the first match.
                for (int i = 0; i < _ChooseLevelsService.GetLevelMoudleServices.Count; i++)
                {
                    LevleModuelService moudle = _ChooseLevelsService.GetLevelMoudleServices[i];
                    if (moudle._cityID == cityID)
                    {
                        try
                        {
                            // The reward button's nav node is renamed LEVEL_BOX_GET and registered
                            // so the guide can find it by that name.
                            NewGuideNavNode _Node = moudle._getRewardButton.GetComponent<NewGuideNavNode>();
                    
                            _Node.guideName = GuideNavNodeName.LEVEL_BOX_GET;
                            NewGuideNavNode.AddNavNodeInDic(_Node.guideName, _Node);

                            _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
                            MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isGetBox = true;
                            NewGuideMgr.instance.StartGuide((int) NewGuideType.SHOW_BOX_AND_GET);
                        }
                        catch
                        {
                        }
                        // Any exception in the block above is swallowed; if it happens before
                        // isGetBox is set, the flag stays false and a later call can try again.
                        // The loop stops after the matching module either way.
                        break;
                    }
                }
            }
        }
    }
}
