using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;

/// <summary>The hall (issue 4) and its city map (issue 5).</summary>
public class HallTests
{
    private static AudioSource Music => GameConfig.Instance.GetComponents<AudioSource>()[0];
    private static PlayerDataAsset Player => HallScene.Save.localSaveStruct.PlayerDataAsset;
    private static bool Click(Component c) => EngineLoop.Click(c.gameObject);

    // ---------- issue 4: the hall ----------

    [Fact]
    public void HallStartsOnTheSavedPageAndSwitchingAreaSavesIt()
    {
        var hall = HallScene.Build(save: d => d.localSaveStruct.HallDataAsset.HallRoomCurPage = HallRoomCurPage.ChooseArea);
        Assert.Equal(1, hall._chooseAreaCanvas.sortingOrder);
        Assert.Equal(19, hall._ChooseLevelsService.GetLevelMoudleServices.Count);
        Scene.Frames(2);
        Assert.True(Music.isPlaying);
        Assert.Equal("BGM_" + LevelNameDic.LevleNameDictionary[-1], Music.clip.name);

        Assert.True(Click(hall._btn_EnterEconomicArea));
        Assert.False(hall._btn_EnterChooseArea.interactable);
        EngineLoop.Run(0.6f);
        Assert.Equal(HallRoomCurPage.EconomicArea, hall._HallData.HallRoomCurPage);
        Assert.Equal(1, hall._economicAreaCanvas.sortingOrder);
        Assert.True(Click(hall._btn_EnterChooseArea));
        EngineLoop.Run(0.6f);
        Assert.Equal(HallRoomCurPage.ChooseArea, HallScene.Save.localSaveStruct.HallDataAsset.HallRoomCurPage);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstStartOfADayResetsItsCountersAndAMissedDayBreaksTheStreak()
    {
        HallScene.Build(save: d =>
        {
            var p = d.localSaveStruct.PlayerDataAsset;
            p.LastLogInTime = "20231113";
            p.LastSignInTime = (HallScene.Now - 2 * 86400).ToString();
            p.TodayEnterLevelCount = 4; p.ContinueSignInDays = 3; p.IsCanSignIn_Daily = false;
            p.SignInDays = 30; p.ContineSignInIsGetReward[0] = true;
            d.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(2);
        });
        Assert.Equal(0, Player.TodayEnterLevelCount);
        Assert.Equal(0, Player.ContinueSignInDays);
        Assert.True(Player.IsCanSignIn_Daily);
        Assert.Equal("20231115", Player.LastLogInTime);
        Assert.Equal(0, Player.SignInDays);
        Assert.DoesNotContain(true, Player.ContineSignInIsGetReward);
        Assert.Equal(0, HallScene.Save.localSaveStruct.PersistenceDataAsset.GetTodaySeeAdCount());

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
        EngineLoop.Run(5.5f);
        Assert.Equal(7, Player.PhysicalStrengthCount);

        hall.ChangeGold(-2000);
        Assert.Equal(TipsInfo.NoGold, HallScene.Toast);
        Assert.Equal(1500, Player.GoldCount);
        EngineLoop.Run(2f);
        hall.ChangePhysicalStrength(-8);
        Assert.Equal(TipsInfo.NoPhysicalStrength, HallScene.Toast);
        var tips = HallScene.Windows.GetTipsWindow();
        Assert.True(HallScene.Shown(tips));
        Assert.True(Click(tips._cancleBtnGameObject));
        EngineLoop.Run(2f);
        Assert.Equal(17, Player.PhysicalStrengthCount);
        Assert.False(HallScene.Shown(tips));

        EngineLoop.Run(2f);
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
        tips.OpenTipsWindow("sure?", true, true, "返回", "确认", () => confirmed++);
        Assert.True(HallScene.Shown(tips));
        Assert.Equal("sure?", tips._mainContent.text);
        Assert.True(Click(tips._confirmButtonGameObject));
        Assert.Equal(1, confirmed);
        Assert.True(Click(tips._cancleBtnGameObject));    // no cancel action: cancel closes
        Assert.False(HallScene.Shown(tips));
        tips.OpenTipsWindow("again", _cancleaction: () => cancelled++);
        Assert.True(Click(tips._cancleBtnGameObject));
        Assert.Equal((1, 1), (confirmed, cancelled));

        var popup = HallScene.Windows.GetTipsPopUpsWindow();
        popup.ShowTipsPopUpsWindow("hello");
        Assert.True(HallScene.Shown(popup));
        EngineLoop.Run(1.2f);
        Assert.True(HallScene.Shown(popup));
        EngineLoop.Run(0.6f);
        Assert.False(HallScene.Shown(popup));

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
        var hall = HallScene.Build();
        Assert.True(Click(hall._PlayerInfoService._btnEnterSettingWindow));
        var set = HallScene.Windows.GetSettingWindow();
        Assert.True(HallScene.Shown(set));
        Assert.Equal(1f, set._volumeSlider.value);
        set._volumeSlider.value = 0.3f;
        set._soundSlider.value = 0.6f;
        Assert.Equal((0.3f, 0.6f), (HallScene.Save.localSaveStruct.HallDataAsset.VolumeSize, HallScene.Save.localSaveStruct.HallDataAsset.SoundSize));
        Assert.Equal(0.3f, Music.volume);

        int gold = Player.GoldCount;
        set._InputField.text = HallScene.GoldCode;
        Assert.True(Click(set._RedemptionCodeButton));
        Assert.Equal(gold + 100000, Player.GoldCount);
        set._InputField.text = HallScene.CloseAdCode;
        Click(set._RedemptionCodeButton);
        Assert.True(ADMgr.Instance.isShowAd);
        set._InputField.text = "nope";
        Click(set._RedemptionCodeButton);
        Assert.Equal(TipsInfo.Codeillegal, HallScene.Toast);

        var cheat = Scene.Obj(HallScene.Root + "/Windows/Setting/cheat").AddComponent<Button>();
        cheat.onClick.AddListener(set.Z_EnterCheatGame);
        Assert.True(Click(cheat));
        Assert.Equal("Cheat", PlayerPrefs.GetString("LoadName"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RedPointsFollowOrdersPurchasingAndRecruitment()
    {
        var hall = HallScene.Build();
        var points = RedPointControl.Instance._redPoints;
        Assert.All(points, p => Assert.False(p._redPoint.gameObject.activeSelf));

        var save = HallScene.Save.localSaveStruct;
        save.OrderDataAsset.OrdersIDs.Add(0);
        save.WareHourseDataAsset.ADDItemsSingle(0, 3);      // order 0 wants 3 of item 0
        save.PurchasingDataAsset.CityPurchasingDatas.Add(new CityPurchasingData { CityState = PurchasingCityState.Completed });
        save.RecuitmentDataAssetNew.ToBeInterviewedPersonCount = 5;
        var tips = HallScene.Windows.GetTipsWindow();
        tips.OpenTipsWindow("x");
        Click(tips._cancleBtnGameObject);                    // closing a window refreshes them
        Assert.All(points, p => Assert.True(p._redPoint.gameObject.activeSelf));

        save.PurchasingDataAsset.CityPurchasingDatas[0].CityState = PurchasingCityState.NotOpen;
        hall.GoToEconomicArea();
        Assert.False(points[1]._redPoint.gameObject.activeSelf);
        Assert.False(points[2]._redPoint.gameObject.activeSelf);   // recruitment needs purchasing open
        Assert.True(points[0]._redPoint.gameObject.activeSelf);
    }

    [Fact]
    public void CityDownloadCheckRunsTheActionOrShowsTheErrorTip()
    {
        var hall = HallScene.Build();
        var loader = hall._ChooseLevelsService._firstModule._DownLoader;
        int ran = 0;
        loader.CheckIsNeedUpdate(() => ran++);
        Scene.Frames(2);
        Assert.Equal(1, ran);
        Addressables.Offline = true;
        loader.CheckIsNeedUpdate(() => ran++);
        Scene.Frames(2);
        Assert.Equal(1, ran);
        Assert.Equal(TipsInfo.assetError, HallScene.Toast);
    }
}
