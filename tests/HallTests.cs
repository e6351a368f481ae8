/*
 * Drives the hall scene through xunit tests. Each test calls HallScene.Build to lay out a fresh
 * hall over a save it can edit first, then moves the engine on with Scene.Frames or EngineLoop.Run
 * and clicks with EngineLoop.Click. It asserts on the DataManager save, on UI text, on canvases
 * and on toasts. The helpers read live singletons, so after a keepSave rebuild they refer to the
 * newest hall and the save it kept. Addressables.Offline, the GAME_CONTENT_PATH variable and
 * PlayerPrefs are process-wide, and tests set them as they need. Most tests end by requiring that
 * EngineLoop logged no exception.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;

/// <summary>The hall and its city map.</summary>
public class HallTests
{
    /// <summary>
    /// The first AudioSource on the GameConfig singleton; tests read its clip to see what the hall
    /// started and its volume to see what the settings slider set.
    /// </summary>
    private static AudioSource Music => GameConfig.Instance.GetComponents<AudioSource>()[0];
    private static PlayerDataAsset Player => HallScene.Save.localSaveStruct.PlayerDataAsset;
    /// <summary>
    /// Returns EngineLoop.Click's bool; tests assert true for clicks that must land, and at 653 a
    /// non-interactable button gives false.
    /// </summary>
    private static bool Click(Component c) => EngineLoop.Click(c.gameObject);

    // ---------- the hall ----------

    [Fact]
    public void HallStartsOnTheSavedPageAndSwitchingAreaSavesIt()
    {
        // The saved page is set to the city map before the hall starts, so the first frame is
        // expected to raise that area's canvas to sortingOrder 1.
        var hall = HallScene.Build(save: d => d.localSaveStruct.HallDataAsset.HallRoomCurPage = HallRoomCurPage.ChooseArea);
        Assert.Equal(1, hall._chooseAreaCanvas.sortingOrder);
        // 19 city modules, matching the 19 big city sprites HallScene puts in the sprite store.
        Assert.Equal(19, hall._ChooseLevelsService.GetLevelMoudleServices.Count);
        // Two more frames pass before the music is checked; the clip name is built from the
        // level-name table's entry for key -1.
        Scene.Frames(2);
        Assert.True(Music.isPlaying);
        Assert.Equal("BGM_" + LevelNameDic.LevleNameDictionary[-1], Music.clip.name);

        // While the area switch animates, the other area's button is expected to be disabled; 0.6
        // s of engine time lets the switch finish and the page be recorded.
        Assert.True(Click(hall._btn_EnterEconomicArea));
        Assert.False(hall._btn_EnterChooseArea.interactable);
        EngineLoop.Run(0.6f);
        Assert.Equal(HallRoomCurPage.EconomicArea, hall._HallData.HallRoomCurPage);
        Assert.Equal(1, hall._economicAreaCanvas.sortingOrder);
        Assert.True(Click(hall._btn_EnterChooseArea));
        EngineLoop.Run(0.6f);
        // Checked on the save itself after switching back, so the page change must reach the
        // stored hall data.
        Assert.Equal(HallRoomCurPage.ChooseArea, HallScene.Save.localSaveStruct.HallDataAsset.HallRoomCurPage);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstStartOfADayResetsItsCountersAndAMissedDayBreaksTheStreak()
    {
        // The last login is two days back in the same text form the hall writes, and the last
        // sign-in is 2 × 86400 s before the clock, so this start is the first of a new day after a
        // skipped one.
        HallScene.Build(save: d =>
        {
            var p = d.localSaveStruct.PlayerDataAsset;
            p.LastLogInTime = "20231113";
            p.LastSignInTime = (HallScene.Now - 2 * 86400).ToString();
            p.TodayEnterLevelCount = 4; p.ContinueSignInDays = 3; p.IsCanSignIn_Daily = false;
            p.SignInDays = 30; p.ContineSignInIsGetReward[0] = true;
            d.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(2);
        });
        // Build is expected to zero the daily counters, write the start's day as the login day,
        // and clear the streak, the sign-in days, the reward flags and today's ad count.
        Assert.Equal(0, Player.TodayEnterLevelCount);
        Assert.Equal(0, Player.ContinueSignInDays);
        Assert.True(Player.IsCanSignIn_Daily);
        Assert.Equal("20231115", Player.LastLogInTime);
        Assert.Equal(0, Player.SignInDays);
        Assert.DoesNotContain(true, Player.ContineSignInIsGetReward);
        Assert.Equal(0, HallScene.Save.localSaveStruct.PersistenceDataAsset.GetTodaySeeAdCount());

        // Counters set after the first start of the day; a second start one hour later reuses this
        // save and must leave them as they are.
        Player.TodayEnterLevelCount = 2; Player.ContinueSignInDays = 1; Player.IsCanSignIn_Daily = false;
        EngineLoop.Pause(true);
        HallScene.Build(keepSave: true, now: HallScene.Now + 3600);
        Assert.Equal(2, Player.TodayEnterLevelCount);
        Assert.Equal(1, Player.ContinueSignInDays);
        Assert.False(Player.IsCanSignIn_Daily);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HeaderShowsGoldAndStaminaRegeneratesAndRefillsByAd()
    {
        // Stamina 3, next point due 25 s before the clock; the scene hook sets _redundantTime to
        // 10 and _psRareThreshold to 30 before any Start runs.
        var hall = HallScene.Build(save: d =>
        {
            d.localSaveStruct.PlayerDataAsset.GoldCount = 1500;
            d.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = 3;
            d.localSaveStruct.PlayerDataAsset.NextTimephysicalStrengthTimeStamp = HallScene.Now - 25;
        }, scene: h => { h._PlayerInfoService._redundantTime = 10; h._PlayerInfoService._psRareThreshold = 30; });
        var header = hall._PlayerInfoService;
        EngineLoop.Run(0.5f);
        Assert.Equal(HCUtils.ConventUnits_K(1500), header._goldCount.text);
        Assert.Equal("6/30", header._physicalStrengthCount.text);   // 2 intervals offline + the due point
        // One more point within 5.5 s takes the 6 shown above to 7.
        EngineLoop.Run(5.5f);
        Assert.Equal(7, Player.PhysicalStrengthCount);

        // A spend larger than the balance (2000 > 1500) is refused with the no-gold toast, and the
        // balance stays 1500.
        hall.ChangeGold(-2000);
        Assert.Equal(TipsInfo.NoGold, HallScene.Toast);
        Assert.Equal(1500, Player.GoldCount);
        EngineLoop.Run(2f);
        // Spending 8 with only 7 is refused with the no-stamina toast, and the refill offer opens
        // in the tips window.
        hall.ChangePhysicalStrength(-8);
        Assert.Equal(TipsInfo.NoPhysicalStrength, HallScene.Toast);
        var tips = HallScene.Windows.GetTipsWindow();
        Assert.True(HallScene.Shown(tips));
        // Here the cancel-side button runs the ad refill: 7 plus the _adReward of 10 set in
        // HallScene gives 17, and the window closes.
        Assert.True(Click(tips._cancleBtnGameObject));
        EngineLoop.Run(2f);
        Assert.Equal(17, Player.PhysicalStrengthCount);
        Assert.False(HallScene.Shown(tips));

        EngineLoop.Run(2f);
        // 17 + 13 reaches the 30 cap; asking for more then only brings the stamina-full toast.
        hall.ChangePhysicalStrength(13);
        Assert.Equal("30/30", header._physicalStrengthCount.text);
        Assert.True(Click(header._addPhysicalStrength));
        Assert.Equal(TipsInfo.PhysicalStrengtFull, HallScene.Toast);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ConfirmDialogRunsItsCallbacksAndToastsShowHoldAndClose()
    {
        HallScene.Build();
        var tips = HallScene.Windows.GetTipsWindow();
        int confirmed = 0, cancelled = 0;
        // Text, two flags, the two button labels and a confirm callback; each confirm click runs
        // the callback once.
        tips.OpenTipsWindow("sure?", true, true, "返回", "确认", () => confirmed++);
        Assert.True(HallScene.Shown(tips));
        Assert.Equal("sure?", tips._mainContent.text);
        Assert.True(Click(tips._confirmButtonGameObject));
        Assert.Equal(1, confirmed);
        Assert.True(Click(tips._cancleBtnGameObject));    // no cancel action: cancel closes
        Assert.False(HallScene.Shown(tips));
        // Only a cancel action, passed by name; cancelling runs it and leaves confirmed at 1.
        tips.OpenTipsWindow("again", _cancleaction: () => cancelled++);
        Assert.True(Click(tips._cancleBtnGameObject));
        Assert.Equal((1, 1), (confirmed, cancelled));

        var popup = HallScene.Windows.GetTipsPopUpsWindow();
        // The popup must still show after 1.2 s and be gone by 1.8 s of engine time.
        popup.ShowTipsPopUpsWindow("hello");
        Assert.True(HallScene.Shown(popup));
        EngineLoop.Run(1.2f);
        Assert.True(HallScene.Shown(popup));
        EngineLoop.Run(0.6f);
        Assert.False(HallScene.Shown(popup));

        // The bottom toast comes from TipsMgr's prefab, built inactive in HallScene.Managers. Its
        // text is checked after 1.2 s, and its main object must be off by 3.7 s.
        var fc = MonoSingleton<TipsMgr>.Instance.GetTipsFc();
        fc.OpenWindow("bottom");
        var main = fc.transform.Find("main").gameObject;
        Assert.True(main.activeSelf);
        EngineLoop.Run(1.2f);
        Assert.Equal("bottom", main.transform.Find("img/txt").GetComponent<Text>().text);
        EngineLoop.Run(2.5f);
        Assert.False(main.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SettingsSaveVolumesAndRedeemCodes()
    {
        // The header's settings button opens the settings window, whose volume slider starts at 1.
        var hall = HallScene.Build();
        Assert.True(Click(hall._PlayerInfoService._btnEnterSettingWindow));
        var set = HallScene.Windows.GetSettingWindow();
        Assert.True(HallScene.Shown(set));
        Assert.Equal(1f, set._volumeSlider.value);
        // Only the slider values are set; both sizes must land in the hall data, and the first
        // must be applied to the music source.
        set._volumeSlider.value = 0.3f;
        set._soundSlider.value = 0.6f;
        Assert.Equal((0.3f, 0.6f), (HallScene.Save.localSaveStruct.HallDataAsset.VolumeSize, HallScene.Save.localSaveStruct.HallDataAsset.SoundSize));
        Assert.Equal(0.3f, Music.volume);

        int gold = Player.GoldCount;
        // The code strings match those HallScene puts in the window's fields; the gold code must
        // add 100000.
        set._InputField.text = HallScene.GoldCode;
        Assert.True(Click(set._RedemptionCodeButton));
        Assert.Equal(gold + 100000, Player.GoldCount);
        set._InputField.text = HallScene.CloseAdCode;
        Click(set._RedemptionCodeButton);
        Assert.True(ADMgr.Instance.isShowAd);
        // An unknown code gets the illegal-code toast.
        set._InputField.text = "nope";
        Click(set._RedemptionCodeButton);
        Assert.Equal(TipsInfo.Codeillegal, HallScene.Toast);

        // HallScene wires the Cheat button to Z_EnterCheatGame; the test expects "Cheat" stored as
        // the LoadName preference.
        Assert.True(EngineLoop.Click(HallScene.Root + "/Windows/Setting/Cheat"));
        Assert.Equal("Cheat", PlayerPrefs.GetString("LoadName"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RedPointsFollowOrdersPurchasingAndRecruitment()
    {
        // The three red points come in HallScene's order: orders, purchasing, recruitment. With
        // the default save, all start hidden.
        var hall = HallScene.Build();
        var points = RedPointControl.Instance._redPoints;
        Assert.All(points, p => Assert.False(p._redPoint.gameObject.activeSelf));

        var save = HallScene.Save.localSaveStruct;
        // The order, a completed purchasing city and 5 people waiting for interview should each
        // light one point.
        save.OrderDataAsset.OrdersIDs.Add(0);
        save.WareHourseDataAsset.ADDItemsSingle(0, 3);      // order 0 wants 3 of item 0
        save.PurchasingDataAsset.CityPurchasingDatas.Add(new CityPurchasingData { CityState = PurchasingCityState.Completed });
        save.RecuitmentDataAssetNew.ToBeInterviewedPersonCount = 5;
        var tips = HallScene.Windows.GetTipsWindow();
        tips.OpenTipsWindow("x");
        Click(tips._cancleBtnGameObject);                    // closing a window refreshes them
        Assert.All(points, p => Assert.True(p._redPoint.gameObject.activeSelf));

        // Turning the purchasing city back to NotOpen and switching area refreshes again:
        // purchasing and recruitment go dark, orders stay lit.
        save.PurchasingDataAsset.CityPurchasingDatas[0].CityState = PurchasingCityState.NotOpen;
        hall.GoToEconomicArea();
        Assert.False(points[1]._redPoint.gameObject.activeSelf);
        Assert.False(points[2]._redPoint.gameObject.activeSelf);   // recruitment needs purchasing open
        Assert.True(points[0]._redPoint.gameObject.activeSelf);
    }

    [Fact]
    public void CityDownloadCheckRunsTheActionOrShowsTheErrorTip()
    {
        // The first city's downloader with no content server set; actions are expected after two
        // frames.
        var hall = HallScene.Build();
        var loader = hall._ChooseLevelsService._firstModule._DownLoader;
        int ran = 0;
        loader.CheckIsNeedUpdate(() => ran++);
        loader.CheckModuleState(null, () => ran++);     // nothing to download: the not-needed action
        Scene.Frames(2);
        Assert.Equal(2, ran);
        // Addressables.Offline is a static switch; once set, the check runs no action and shows
        // the asset-error toast, so ran stays 2.
        Addressables.Offline = true;
        loader.CheckIsNeedUpdate(() => ran++);
        Scene.Frames(2);
        Assert.Equal(2, ran);
        Assert.Equal(TipsInfo.assetError, HallScene.Toast);
    }

    [Fact]
    public void ACityOnTheContentServerDownloadsBehindTheSliderOrShowsTheNetErrorOffline()
    {
        // The content server is a unique temporary folder named through GAME_CONTENT_PATH. It
        // holds a folder named for city 0 with one 40-byte bundle.
        var remote = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        var city = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(remote, LevelNameDic.LevleNameDictionary[0])).FullName;
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(city, "a.bundle"), new byte[40]);
        System.Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", remote);
        try
        {
            var loader = HallScene.Build()._ChooseLevelsService._firstModule._DownLoader;
            int ran = 0;
            loader.CheckIsNeedUpdate(() => ran++);
            // After six frames the download must be midway, with the slider shown and its fill
            // between 0.1 and 0.9; eight more frames finish it and hide the slider.
            Scene.Frames(6);
            Assert.True(loader._downLoadSliderObj.activeSelf);
            Assert.InRange(loader._downLoadSlider.fillAmount, 0.1f, 0.9f);
            Scene.Frames(8);
            Assert.False(loader._downLoadSliderObj.activeSelf);
            loader.CheckIsNeedUpdate(() => ran++);      // downloaded: the action runs
            Scene.Frames(2);
            // ran ends at 1, so only one of the two calls' actions has run by now.
            Assert.Equal(1, ran);

            // A second bundle makes the city need an update again; going offline during that
            // download hides the slider and gives the network-error toast.
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(city, "b.bundle"), new byte[40]);
            loader.CheckIsNeedUpdate(() => ran++);
            Scene.Frames(3);
            Addressables.Offline = true;
            Scene.Frames(2);
            Assert.False(loader._downLoadSliderObj.activeSelf);
            Assert.Equal(TipsInfo.downLoadNetError, HallScene.Toast);
        }
        finally
        {
            // Cleared even when an assert fails, so later tests see no content server and no
            // leftover folder.
            System.Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", null);
            System.IO.Directory.Delete(remote, true);
        }
    }

    [Fact]
    public void AnUnclaimedBoxOpensTheCityMapAndCountsBelowZeroAreIgnored()
    {
        // City 0's box is left unclaimed, and the last sign-in was exactly one day before the
        // clock.
        var hall = HallScene.Build(save: d =>
        {
            d.BaseIDGetLevelData(0).BoxState = RewardBoxState.Unaccalimed;   // saved page: the studio (default)
            var p = d.localSaveStruct.PlayerDataAsset;
            p.LastLogInTime = "20231114"; p.LastSignInTime = (HallScene.Now - 86400).ToString(); p.ContinueSignInDays = 3;
        });
        // The unclaimed box overrides the saved page and opens the hall on the city map.
        Assert.Equal(HallRoomCurPage.ChooseArea, hall._HallData.HallRoomCurPage);
        Assert.Equal(1, hall._chooseAreaCanvas.sortingOrder);
        Assert.Equal(3, Player.ContinueSignInDays);            // signed in yesterday: the streak holds
        Assert.True(Player.IsCanSignIn_Daily);

        var save = HallScene.Save.localSaveStruct;
        // Negative changes with nothing to remove leave both lists empty; positive ones then add
        // that many entries.
        hall.ChangeOrderCount(-1);
        hall.ChangeRecuritmentCount(-1);
        Assert.Empty(save.OrderDataAsset.OrdersIDs);
        Assert.Empty(save.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs);
        hall.ChangeOrderCount(2);
        hall.ChangeRecuritmentCount(3);
        Assert.Equal(2, save.OrderDataAsset.OrdersIDs.Count);
        Assert.Equal(3, save.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs.Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void OrdersAreDrawnOnlyFromUnlockedCities()
    {
        // With city 1 unlocked, 40 new orders are drawn. Every drawn order's config level must be
        // 0 or 1, and at least one must be 1.
        var hall = HallScene.Build(save: d => d.localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.Add(1));
        hall.ChangeOrderCount(40);
        var ids = HallScene.Save.localSaveStruct.OrderDataAsset.OrdersIDs;
        var cfgs = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allOrderCfgs;
        Assert.All(ids, id => Assert.InRange(cfgs[id]._orderLevel, 0, 1));
        Assert.Contains(ids, id => cfgs[id]._orderLevel == 1);
    }

    [Fact]
    public void OnlineCatchUpCreditsOnePointAndAFailedAdGivesNoStamina()
    {
        // Stamina 3 with its point due 2000 s ago. The hook sets _isOnlineTime, and under it the
        // test expects a single point instead of the offline catch-up.
        var hall = HallScene.Build(save: d =>
        {
            d.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = 3;
            d.localSaveStruct.PlayerDataAsset.NextTimephysicalStrengthTimeStamp = HallScene.Now - 2000;
        }, scene: h => h._PlayerInfoService._isOnlineTime = true);
        Assert.Equal(4, Player.PhysicalStrengthCount);

        // The ad service's next show fails. After the refill click, stamina stays 4 and the tips
        // window is still shown.
        lightSDK.AbsMediationAdService.FailNextShow = true;
        Assert.True(Click(hall._PlayerInfoService._addPhysicalStrength));
        Assert.True(Click(HallScene.Windows.GetTipsWindow()._cancleBtnGameObject));
        EngineLoop.Run(1f);
        Assert.Equal(4, Player.PhysicalStrengthCount);
        Assert.True(HallScene.Shown(HallScene.Windows.GetTipsWindow()));
    }

    // ---------- the city map ----------

    private static LevleModuelService City(int id) => HallScene.Hall._ChooseLevelsService.GetLevelMoudleServices[id];

    /// <summary>
    /// Marks the first count souvenirs of a city as collected in the given save.
    /// </summary>
    private static void Souvenirs(DataManager d, int city, int count)
    {
        for (int i = 0; i < count; i++) d.BaseIDGetLevelData(city).SouvenirIsGet[i] = true;
    }

    [Fact]
    public void CityListShowsEachCitysStateAndScrollsToTheCurrentOne()
    {
        // Cities 0 to 2 are unlocked, and city 2 is current with 3 souvenirs.
        var hall = HallScene.Build(save: d =>
        {
            d.localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.AddRange(new[] { 1, 2 });
            d.localSaveStruct.HallDataAsset.CurEnterCityID = 2;
            Souvenirs(d, 2, 3);
        });
        // Three states are expected, each showing its own view object: unlocked city 2, locked
        // city 3 and not-open city 18.
        Assert.Equal(LevleModuleState.Unlock, City(2)._levleModuleState);
        Assert.True(City(2)._unLockObj.activeSelf);
        Assert.Equal(LevleModuleState.Lock, City(3)._levleModuleState);
        Assert.True(City(3)._lockObj.activeSelf);
        Assert.Equal(LevleModuleState.NoOpne, City(18)._levleModuleState);
        Assert.True(City(18)._noOpenObj.activeSelf);
        Assert.Equal("内蒙古", City(2)._titleName.text);     // no province: the city name takes the title

        var helper = hall._ChooseLevelsService._LevelSvrollViewHelper;
        // Height is (unlocked count + 2) steps of 420 plus the 50 start padding; the step is
        // module height 400 plus spacing 20, both set in HallScene. With three unlocked: 5 × 420 +
        // 50 = 2150.
        Assert.Equal((3 + 2) * 420 + 50, helper._ScrollRect.content.sizeDelta.y);
        EngineLoop.Run(0.7f);
        // 3 of city 2's 15 souvenirs reads as 20%.
        Assert.Equal("20%", City(2)._explorratio.text);
        // city 2 sits at 50 + 2*420 = 890; centred on the 1920 canvas: -(50 + 1*20 + |960-890|)
        Assert.Equal(-140f, helper._ScrollRect.content.anchoredPosition3D.y, 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UnlockingACityTakesItsCostAfterConfirmAndGrowsTheList()
    {
        // 1200 gold; city 2 can't be unlocked before city 1.
        var hall = HallScene.Build(save: d => d.localSaveStruct.PlayerDataAsset.GoldCount = 1200);
        var tips = HallScene.Windows.GetTipsWindow();
        Assert.False(City(2)._unlockButton.interactable);
        // The unlock asks for confirmation first, and the cost is taken only after confirm: 1200 −
        // 1000 = 200.
        Assert.True(Click(City(1)._unlockButton));
        Assert.True(HallScene.Shown(tips));
        Assert.True(Click(tips._confirmButtonGameObject));
        Assert.Equal(LevleModuleState.Unlock, City(1)._levleModuleState);
        Assert.Equal(new List<int> { 0, 1 }, HallScene.Save.localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs);
        Assert.Equal(200, Player.GoldCount);
        // Two unlocked cities: 4 × 420 + 50.
        Assert.Equal(4 * 420 + 50, hall._ChooseLevelsService._LevelSvrollViewHelper._ScrollRect.content.sizeDelta.y);
        Assert.True(City(2)._unlockButton.interactable);
        // After the unlock the tips window asks a further question, which is confirmed below.
        Assert.Equal("是否免费刷新所有订单？", tips._mainContent.text);
        Click(tips._confirmButtonGameObject);

        EngineLoop.Run(0.5f);
        Assert.True(Click(City(2)._unlockButton));          // 2000 > 200
        Assert.Equal(TipsInfo.NoGold, HallScene.Toast);
        // The no-gold case toasts without opening the confirm dialog.
        Assert.False(HallScene.Shown(tips));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UnlockingACityAfterALockedOneShowsUnlockLastLevel()
    {
        // City 3 is unlocked while city 2 is still locked, with enough gold to pay.
        HallScene.Build(save: d =>
        {
            d.localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.Add(3);
            d.localSaveStruct.PlayerDataAsset.GoldCount = 5000;
        });
        // Confirming on city 2 gives the UnlockLastLevel toast, takes no gold and leaves city 2
        // locked.
        Assert.True(Click(City(2)._unlockButton));
        Click(HallScene.Windows.GetTipsWindow()._confirmButtonGameObject);
        Assert.Equal(TipsInfo.UnlockLastLevel, HallScene.Toast);
        Assert.Equal(5000, Player.GoldCount);
        Assert.Equal(LevleModuleState.Lock, City(2)._levleModuleState);
    }

    [Fact]
    public void CityRewardBoxPaysOnceAndIsMarkedReceived()
    {
        HallScene.Build(save: d =>
        {
            // All 15 souvenirs of city 0 make its box claimable.
            Souvenirs(d, 0, 15);
            d.localSaveStruct.PlayerDataAsset.GoldCount = 100;
            d.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = 5;
        });
        var box = HallScene.Windows.GetRewardWindow();
        Assert.True(City(0)._boxSatate[1].activeSelf);       // unclaimed box
        // Claiming pays 100 + 1000 gold, 5 + 10 stamina and two recruited people. It marks the box
        // Receive and switches the module to box state 2.
        Assert.True(Click(City(0)._getRewardButton));
        Assert.True(HallScene.Shown(box));
        Assert.Equal("+" + HCUtils.ConventUnits_K(1000), box._goldVlaueText.text);
        Assert.True(Click(box._getRewardButton));
        Assert.Equal((1100, 15), (Player.GoldCount, Player.PhysicalStrengthCount));
        Assert.Equal(2, HallScene.Save.localSaveStruct.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs.Count);
        Assert.Equal(RewardBoxState.Receive, HallScene.Save.BaseIDGetLevelData(0).BoxState);
        Assert.False(HallScene.Shown(box));
        Assert.True(City(0)._boxSatate[2].activeSelf);

        // Opening the box again shows the window with its claim button disabled, so nothing is
        // paid twice.
        Assert.True(Click(City(0)._getRewardButton));
        Assert.False(box._getRewardButton.interactable);
        Assert.False(Click(box._getRewardButton));
        Assert.Equal(1100, Player.GoldCount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LevelChooseWindowShowsTheCityAndEntersItForOneStamina()
    {
        HallScene.Build(save: d =>
        {
            d.BaseIDGetLevelData(0).AlreadyCollectedSpecialProductsIDs.Add(3);
            Souvenirs(d, 0, 2);
            d.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = 10;
        });
        var window = HallScene.Windows.GetLevelChooseWindow();
        // The city button waits on the download check, which answers within two frames, before
        // showing the window.
        Assert.True(Click(City(0)._clickButton));
        Scene.Frames(2);                                      // the download check answers
        Assert.True(HallScene.Shown(window));
        Assert.Equal("敦煌", window._titleName.text);
        // Special item 3 is collected, so it is unlocked and 4 is not; its icon is 3 plus the
        // specialty atlas suffix from HallScene. Of the souvenirs, the first two are unlocked.
        Assert.False(window.specialItem[3].obj_Lock.activeSelf);
        Assert.True(window.specialItem[4].obj_Lock.activeSelf);
        Assert.Equal("3_t_160", window.specialItem[3].img_Icon.sprite.name);
        Assert.False(window.souvenirItem[1].obj_Lock.activeSelf);
        Assert.True(window.souvenirItem[2].obj_Lock.activeSelf);

        // Entering costs one stamina (10 → 9) and counts one entry for today. It stores city 0 as
        // current and its level name as LoadName.
        Assert.True(EngineLoop.Click(HallScene.Root + "/Windows/LevelChoose/Enter"));
        Assert.Equal(9, Player.PhysicalStrengthCount);
        Assert.Equal(1, Player.TodayEnterLevelCount);
        Assert.Equal(0, HallScene.Save.localSaveStruct.HallDataAsset.CurEnterCityID);
        Assert.Equal(LevelNameDic.LevleNameDictionary[0], PlayerPrefs.GetString("LoadName"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EnteringWithoutStaminaOffersARefillAndAFullWarehouseWarnsFirst()
    {
        HallScene.Build(save: d =>
        {
            d.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = 0;
            var ware = d.localSaveStruct.WareHourseDataAsset;
            // Fills the warehouse to 5 free places, below the _wareHourseThreshold of 10 set in
            // HallScene.
            ware.ADDItemsSingle(0, ware.WarehourseRemainingCount - 5);
        });
        var window = HallScene.Windows.GetLevelChooseWindow();
        window.OpenWinow(0);
        // The warehouse warning comes before the stamina check; continuing past it gives the
        // no-stamina toast and refill offer, and no level is entered.
        Assert.True(EngineLoop.Click(HallScene.Root + "/Windows/LevelChoose/Enter"));
        var warning = window._levelChooseWarehourseNoSpace;
        Assert.True(warning.main.activeSelf);
        Assert.Equal(0, Player.PhysicalStrengthCount);
        Assert.True(Click(warning.btn_Continue));
        Assert.False(warning.main.activeSelf);
        Assert.Equal(TipsInfo.NoPhysicalStrength, HallScene.Toast);
        Assert.Equal("是否恢复满体力？", HallScene.Windows.GetTipsWindow()._mainContent.text);
        Assert.Equal(0, Player.TodayEnterLevelCount);
        Assert.Equal("", PlayerPrefs.GetString("LoadName"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReturningFromACityTipsItsPurchasingAndFullExplorationOnce()
    {
        HallScene.Build(save: d =>
        {
            // As on return from city 1: unlocked, current, with 6 souvenirs collected.
            d.localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.Add(1);
            d.localSaveStruct.HallDataAsset.CurEnterCityID = 1;
            Souvenirs(d, 1, 6);
        });
        var tips = HallScene.Windows.GetTipsWindow();
        // The purchasing-mode tip must be open right after Build.
        Assert.True(HallScene.Shown(tips));
        Assert.StartsWith("该景点已开启代购模式", tips._mainContent.text);
        Assert.True(Click(tips._confirmButtonGameObject));
        Assert.False(HallScene.Shown(tips));
        var scroll = HallScene.Hall._ChooseLevelsService._LevelSvrollViewHelper;
        scroll.PositionFingerCity(5);                         // beyond the current city: ignored
        EngineLoop.Run(0.7f);
        // City 1 sits at 50 + 420 = 470; centred as above, −(50 + 0 × 20 + |960 − 470|) = −540.
        Assert.Equal(-540f, scroll._ScrollRect.content.anchoredPosition3D.y, 3);   // still on city 1

        // With all 15 souvenirs, a rebuild over the same save gives the full-exploration tip, and
        // city 1's box becomes claimable.
        Souvenirs(HallScene.Save, 1, 15);
        EngineLoop.Pause(true);
        HallScene.Build(keepSave: true);
        tips = HallScene.Windows.GetTipsWindow();
        Assert.StartsWith("探索度达到100%", tips._mainContent.text);
        Assert.True(Click(tips._confirmButtonGameObject));
        Assert.True(City(1)._boxSatate[1].activeSelf);

        // A third start over the same save shows neither tip, so each is shown once.
        EngineLoop.Pause(true);
        HallScene.Build(keepSave: true);
        Assert.False(HallScene.Shown(HallScene.Windows.GetTipsWindow()));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
