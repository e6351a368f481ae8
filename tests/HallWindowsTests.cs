using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hall windows: daily sign-in (issue 6), warehouse and purchasing (issue 7).</summary>
public class HallWindowsTests
{
    /// <summary>
    /// Adds T at the path and, as the prefab would, gives each empty engine-typed inspector field
    /// (GameObject, Text, Image, Button, CanvasGroup, Transform, ParticleSystem, arrays of them) a
    /// child named after the field.
    /// </summary>
    private static T Ui<T>(string path, Action<T> init = null) where T : Component
    {
        return Scene.Add<T>(path, c => { Wire(c, path); init?.Invoke(c); });
    }

    private static void Wire(Component c, string path)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (ft.Namespace == null || !ft.Namespace.StartsWith("UnityEngine") || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                if (f.FieldType.IsArray ? ((Array)f.GetValue(c)).Length > 0 : (UnityEngine.Object)f.GetValue(c) != null) continue;
                var go = Scene.Obj(path + "/" + f.Name);
                object v = ft == typeof(GameObject) ? go : ft == typeof(Transform) ? go.transform : (go.GetComponent(ft) ?? go.AddComponent(ft));
                if (f.FieldType.IsArray) { var a = Array.CreateInstance(ft, 1); a.SetValue(v, 0); v = a; }
                f.SetValue(c, v);
            }
    }

    /// <summary>A button at the path whose onClick runs the action (a persistent listener set in the editor).</summary>
    private static Button Btn(string path, UnityEngine.Events.UnityAction action)
    {
        var b = Scene.Obj(path).GetComponent<Button>() ?? Scene.Obj(path).AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }


    /// <summary>A hall window of type T with its plain window animation and wired fields.</summary>
    private static T Window<T>(string path, Action<T> init = null) where T : HallWindowBase
    {
        return Ui<T>(path, w => { w._windowAni = w.gameObject.AddComponent<HallWindowAni>(); init?.Invoke(w); });
    }

    /// <summary>
    /// What the hall holds once it has started, behind the start's checks: the save and managers
    /// carried over from App, the window registry with the tip windows, the player header and the
    /// hall service (already started: its own start is covered by the hall's tests).
    /// </summary>
    private static HallRoomBuilder Hall(Action<HallRoomBuilder> windows = null, bool keepSave = false, Action<DataManager> save = null)
    {
        Scene.Reset("HallRoom", keepSave);
        var config = Scene.Obj("GameConfig");
        config.SetActive(false);
        config.AddComponent<GameInfo>();
        config.AddComponent<GameConfig>();
        for (int i = 0; i < 3; i++) config.AddComponent<AudioSource>();
        var data = Scene.Add<DataManager>("GameConfig/SaveData");
        config.SetActive(true);
        save?.Invoke(data);
        Scene.Add<CFGMananger>("Managers").SetWCFGDataAsset(Resources.Load<WCFGDataAsset>("DataConfig"));
        Scene.Add<StatisticsMgr>("Managers");
        Scene.Add<ADMgr>("Managers");
        Scene.Obj("prefabs").SetActive(false);
        Scene.Add<Canvas>("prefabs/TipsCanvas");
        var fc = Scene.Obj("prefabs/TipsFc");
        Scene.Obj("prefabs/TipsFc/main").AddComponent<CanvasGroup>();
        Scene.Obj("prefabs/TipsFc/main/img").AddComponent<Image>();
        Scene.Obj("prefabs/TipsFc/main/img/txt").AddComponent<Text>();
        fc.AddComponent<TipsFcService>();
        Scene.Add<TipsMgr>("Managers", m => { m.tipsCanvasPref = Scene.Obj("prefabs/TipsCanvas"); m.tipsFcPref = fc; });
        Scene.Add<RedPointControl>("HallRoom");
        Scene.Set(Scene.Add<HallRoomSprite>("HallRoom"), "staffSprites", new Sprite[4]);
        Scene.Set(HallRoomSprite.Instance, "specialtySprites", new Sprite[144]);
        var builder = Scene.Add<HallRoomBuilder>("HallRoom/Windows", b =>
        {
            b._tipsPopUpsWindow = Window<TipsPopUpsWindow>("HallRoom/Windows/TipsPopUps");
            b._tipsWindow = Window<TipsWindow>("HallRoom/Windows/Tips", t =>
            {
                Scene.Obj("HallRoom/Windows/Tips/_cancleBtnGameObject/txt").AddComponent<Text>();
                Scene.Obj("HallRoom/Windows/Tips/_confirmButtonGameObject/txt").AddComponent<Text>();
            });
            b._orderWindow = Window<OrderWindow>("HallRoom/Windows/Order");
            windows?.Invoke(b);
        });
        var player = Ui<PlayerInfoService>("HallRoom/PlayerInfo", p => { p._maxPSCount = 30; p._redundantTime = 300; });
        Scene.Add<HallRoomService>("HallRoom", h =>
        {
            h._PlayerInfoService = player; h.enabled = false;
            Scene.Set(h, "_recruitmentDataAsset", data.localSaveStruct.RecuitmentDataAssetNew);
        });
        ADMgr.Instance.LoadReward();
        Scene.Frames(2);
        return builder;
    }

    // ---------- issue 6: daily sign-in ----------

    /// <summary>The sign-in window as its prefab holds it: 7 roll slots, 6 multiply signs, 7 fly numbers, prizes and days.</summary>
    private static DailyGetWindow SignInWindow(string path = "HallRoom/DailyGet")
    {
        return Window<DailyGetWindow>(path, w =>
        {
            for (int i = 0; i < 7; i++)
            {
                w.signRollItems.Add(Ui<SignRollItems>(path + "/roll" + i));
                if (i > 0) w.signRollChenghaoItems.Add(Ui<SignRollChengHaoItem>(path + "/cheng" + i));
                w.flyItems.Add(Ui<DailySignInFlyItem>(path + "/fly" + i));
                w.awardItem.Add(Ui<DayAwardItem>(path + "/award" + i));
                w.dayItem.Add(Ui<DayIconItem>(path + "/day" + i));
            }
            w.btn_SinIn = Ui<SignInBtn>(path + "/btn_SinIn");
            w.getWindow = Ui<DailyGetShowTC>(path + "/getWindow");
            w.sprite_Icon = new[] { new Sprite { name = "gold" }, new Sprite { name = "ps" }, new Sprite { name = "worker" }, new Sprite { name = "order" } };
            w.sp_Lan = new Sprite { name = "lan" };
        });
    }

    [Fact]
    public void RulesPopupOpensAndClosesOnlyAfterItsFade()
    {
        Scene.Reset("HallRoom");
        var rule = Ui<DailyRuleInfoTC>("Rule", r => r.canvansGroup = r.main.AddComponent<CanvasGroup>());
        Btn("Daily/btn_Rule", rule.OpenWindow);
        Btn("Rule/zhezhao", rule.Z_CLoseWinowWhite);
        Btn("Rule/obj_Close", rule.Z_CLose);

        Assert.True(EngineLoop.Click("Daily/btn_Rule"));
        Assert.True(rule.main.activeSelf);
        Assert.False(rule.obj_Close.activeSelf);
        EngineLoop.Click("Rule/zhezhao");
        Assert.True(rule.main.activeSelf);

        EngineLoop.Run(0.4f);
        Assert.Equal(1f, rule.canvansGroup.alpha);
        Assert.True(EngineLoop.Click("Rule/obj_Close"));
        Assert.False(rule.main.activeSelf);
        Assert.False(rule.zhezhao.activeSelf);
    }

    private static PlayerDataAsset Player => MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;

    [Fact]
    public void SignInRollsPaysSavesAndLocksTheDay()
    {
        var w = Hall(b => b._dailySignInWindow = SignInWindow(), save: d =>
        {
            var p = d.localSaveStruct.PlayerDataAsset;
            p.IsCanSignIn_Daily = true; p.ContinueSignInDays = 2; p.GoldCount = 100; p.PhysicalStrengthCount = 3;
        })._dailySignInWindow;
        w.BtnCLick_OpenWindow();
        Assert.Equal("签 到", w.btn_SinIn.txt_Btn.text);
        Assert.True(EngineLoop.Click(w.btn_SinIn.btn.gameObject));
        var rolls = new List<int>(Player.LastSignInResult);
        Assert.Equal(3, rolls.Count);
        Assert.All(rolls, n => Assert.InRange(n, 5, 9));
        int product = rolls[0] * rolls[1] * rolls[2];
        Assert.Equal(100 + product, Player.GoldCount);
        Assert.Equal(3 + rolls[2], Player.PhysicalStrengthCount);
        Assert.Equal((3, 1, 1, false), (Player.ContinueSignInDays, Player.SignInDays, Player.SignInToTalDays, Player.IsCanSignIn_Daily));
        Assert.False(w._btnBack.gameObject.activeSelf);

        EngineLoop.Run(8f);
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal("已完成", w.btn_SinIn.txt_Btn.text);
        Assert.Equal(product.ToString(), w.txt_Reward.text);
        Assert.Equal(rolls[2].ToString(), w.txt_PowerReward.text);
        Assert.True(w._btnBack.gameObject.activeSelf);
        EngineLoop.Click(w.btn_SinIn.btn.gameObject);
        Assert.Equal(100 + product, Player.GoldCount);

        EngineLoop.Pause(true);
        w = Hall(b => b._dailySignInWindow = SignInWindow(), keepSave: true)._dailySignInWindow;
        w.BtnCLick_OpenWindow();
        Assert.Equal("已完成", w.btn_SinIn.txt_Btn.text);
        Assert.Equal(product.ToString(), w.txt_Reward.text);
        Assert.Equal(rolls[1].ToString(), w.signRollItems[1].txt_Num.text);
    }

    [Fact]
    public void MilestonePrizesPayOnceWhenReached()
    {
        var w = Hall(b => b._dailySignInWindow = SignInWindow(), save: d =>
        {
            var p = d.localSaveStruct.PlayerDataAsset;
            p.SignInDays = p.SignInToTalDays = p.ContinueSignInDays = 7;
            p.LastSignInResult = new List<int> { 7, 7, 7, 7, 7, 7, 7 };
            p.ContineSignInIsGetReward[1] = true;
            p.GoldCount = 10; p.PhysicalStrengthCount = 4;
        })._dailySignInWindow;
        w.BtnCLick_OpenWindow();
        var recruits = MonoSingleton<DataManager>.Instance.localSaveStruct.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs;
        var orders = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset.OrdersIDs;
        int staff = recruits.Count;

        EngineLoop.Click(w.awardItem[0].btn_Click.gameObject);
        Assert.Equal(510, Player.GoldCount);
        Assert.True(w.getWindow.main.activeSelf);
        Assert.Equal(("金币", "+500"), (w.getWindow.txt_Title.text, w.getWindow.txt_Count.text));
        EngineLoop.Click(w.getWindow.btn_Close.gameObject);
        Assert.False(w.getWindow.main.activeSelf);
        EngineLoop.Click(w.awardItem[2].btn_Click.gameObject);
        Assert.Equal(staff + 1, recruits.Count);
        EngineLoop.Click(w.awardItem[4].btn_Click.gameObject);
        Assert.Equal(2, orders.Count);
        Assert.Equal("订单", w.getWindow.txt_Title.text);

        EngineLoop.Click(w.getWindow.btn_Close.gameObject);
        foreach (int i in new[] { 0, 1, 5, 6 }) EngineLoop.Click(w.awardItem[i].btn_Click.gameObject);
        Assert.Equal((510, 4), (Player.GoldCount, Player.PhysicalStrengthCount));
        Assert.False(w.getWindow.main.activeSelf);
        Assert.Equal(new[] { true, true, true, false, true, false, false }, Player.ContineSignInIsGetReward);
    }

    /// <summary>The lobby icon as the hall start sets it up (HallRoomService.InitSignInInfo calls its Init).</summary>
    private static DailySignInIcon Icon(int playsToday)
    {
        Hall(b => b._dailySignInWindow = SignInWindow(), save: d => { d.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount = playsToday; d.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = true; });
        var icon = Ui<DailySignInIcon>("HallRoom/SignInIcon");
        HallRoomService.Instance.signIn_Icon = icon;
        icon.Init();
        return icon;
    }

    [Fact]
    public void LobbyIconCountsTripsThenOpensTheSignIn()
    {
        var icon = Icon(2);
        Assert.Equal(0.4f, icon.img_Progress.fillAmount);
        Assert.Equal("还差3次旅行", icon.txt_SignIn.text);
        Assert.False(icon.redPoint.activeSelf);
        EngineLoop.Click(icon.btn.gameObject);
        EngineLoop.Run(1.5f);
        Assert.Equal(TipsInfo.travelCountNotEnough, UnityEngine.Object.FindObjectOfType<TipsFcService>().transform.Find("main/img/txt").GetComponent<Text>().text);
        Assert.Equal("", HallRoomBuilder.instance._dailySignInWindow.txt_AccumSignDays.text);

        icon = Icon(5);
        Assert.Equal(("签到奖励", true), (icon.txt_SignIn.text, icon.redPoint.activeSelf));
        EngineLoop.Click(icon.btn.gameObject);
        Assert.False(icon.redPoint.activeSelf);
        Assert.Equal("0天", HallRoomBuilder.instance._dailySignInWindow.txt_AccumSignDays.text);
        Assert.Equal("签 到", HallRoomBuilder.instance._dailySignInWindow.btn_SinIn.txt_Btn.text);
    }

    [Fact]
    public void SixthAndLaterDaysRollThePresetLists()
    {
        foreach (var (streak, day7) in new[] { (5, false), (9, true) })
        {
            var w = Hall(b => b._dailySignInWindow = SignInWindow(), save: d =>
            {
                d.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = true;
                d.localSaveStruct.PlayerDataAsset.ContinueSignInDays = streak;
            })._dailySignInWindow;
            w.BtnCLick_OpenWindow();
            Assert.Equal(!day7, w.signRollItems[6].obj_Lock.activeSelf);
            EngineLoop.Click(w.btn_SinIn.btn.gameObject);
            var cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SignInCFGDataAsset>();
            var rolled = new List<int>(Player.LastSignInResult);
            rolled.Sort();
            Assert.Contains((day7 ? cfg.day7List : cfg.day6List), l => { var x = new List<int>(l.dayInfo); x.Sort(); return x.SequenceEqual(rolled); });
            Assert.Equal(rolled.Aggregate(1, (a, n) => a * n), Player.GoldCount);
        }
    }

    // ---------- issue 7: warehouse and purchasing ----------

    private static WareHourseDataAsset Ware => MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;

    /// <summary>The warehouse window (opened by the studio's warehouse button) over a save holding the given items.</summary>
    private static WareHourseWindow Warehouse(int gold, params int[] idCount)
    {
        WareHourseWindow w = null;
        Hall(b => w = Window<WareHourseWindow>("HallRoom/Windows/WareHourse", x =>
        {
            x._helper = Ui<WareHoursePagesHelper>("HallRoom/Windows/WareHourse/Pages");
            x._helper._modules.Add(Ui<WareWoodModule>("HallRoom/Windows/WareHourse/Pages/_content/item"));
            x._WoodInfo = Ui<WareHourseWoodInfoService>("HallRoom/Windows/WareHourse/Info");
            x._HourseDeleteWindow = Ui<WareHourseDeleteWindow>("HallRoom/Windows/WareHourse/Delete");
        }), save: d =>
        {
            d.localSaveStruct.PlayerDataAsset.GoldCount = gold;
            for (int i = 0; i < idCount.Length; i += 2) d.localSaveStruct.WareHourseDataAsset.ADDItemsSingle(idCount[i], idCount[i + 1]);
        });
        w.BtnCLick_OpenWindow();
        return w;
    }

    private static string Popup => HallRoomBuilder.instance._tipsPopUpsWindow._infoContent.text;
    private static TipsWindow Dialog => HallRoomBuilder.instance._tipsWindow;

    [Fact]
    public void WarehouseShowsItemsCapacityLevelAndSelection()
    {
        var w = Warehouse(0, 5, 10, 2, 4);
        var items = w._helper._modules;
        Assert.Equal(2, items.Count);
        Assert.Equal(("4", "10"), (items[0]._count.text, items[1]._count.text));
        Assert.Equal("库容:14/30", w._countRatio.text);
        Assert.False(w._fullSlider.gameObject.activeSelf);
        Assert.Contains("LV1", w._titleLevel.text);
        Assert.Equal("下一级容量60", w._nextLevelInfo.text);
        Assert.Equal(HCUtils.ConventUnits_K(1000), w._nextLevelCost.text);
        Assert.Contains("特产2", w._WoodInfo._info.text);
        EngineLoop.Run(0.4f);
        Assert.Equal(14f / 30, w._countRatioVisualization.fillAmount, 3);

        EngineLoop.Click(items[1]._button.gameObject);
        Assert.Contains("特产5", w._WoodInfo._info.text);
        Assert.Contains("产地</color>:甘肃", w._WoodInfo._info.text);
        Assert.True(items[1]._selectObj.activeSelf);
        Assert.False(items[0]._selectObj.activeSelf);
    }

    [Fact]
    public void WarehouseUpgradeNeedsGoldAndStopsAtMax()
    {
        var w = Warehouse(1500, 1, 30);
        Assert.True(w._fullSlider.gameObject.activeSelf);
        EngineLoop.Click(w._levelButton.gameObject);
        Assert.Contains("是否升级仓库", Dialog._mainContent.text);
        EngineLoop.Click(Dialog._confirmButtonGameObject.gameObject);
        Assert.Equal((1, 60, 500), (Ware.WarehourseLevel, Ware.WarehourseCount, Player.GoldCount));
        Assert.Equal(TipsInfo.WareHourseLevleCompleted, Popup);
        Assert.Equal("库容:30/60", w._countRatio.text);
        Assert.False(w._fullSlider.gameObject.activeSelf);

        EngineLoop.Click(w._levelButton.gameObject);
        EngineLoop.Click(Dialog._confirmButtonGameObject.gameObject);
        Assert.Equal((1, 60, 500), (Ware.WarehourseLevel, Ware.WarehourseCount, Player.GoldCount));

        Ware.WarehourseLevel = 4;
        EngineLoop.Click(w._levelButton.gameObject);
        Assert.Equal(TipsInfo.WareHourseLevleFull, Popup);
        Assert.Equal(4, Ware.WarehourseLevel);
    }

    [Fact]
    public void OneKeySellPaysForItemsNoOrderNeedsAfterTheAd()
    {
        var w = Warehouse(0, 0, 3);
        MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset.OrdersIDs.Add(0);
        EngineLoop.Click(w._oneKeySellButton.gameObject);
        Assert.Equal(TipsInfo.NoItemsNeedSell, Popup);

        Ware.ADDItemsSingle(5, 10);
        Ware.ADDItemsSingle(2, 4);
        EngineLoop.Click(w._oneKeySellButton.gameObject);
        Assert.Equal("是否甩卖无用特产？", Dialog._mainContent.text);
        EngineLoop.Click(Dialog._cancleBtnGameObject.gameObject);
        EngineLoop.Run(1f);
        Assert.Equal((3, 0, 0), (Ware.WarehourseUseCount(), Ware.GetItemCount(5), Ware.GetItemCount(2)));
        Assert.Equal(10 * 15 + 4 * 12, Player.GoldCount);
        Assert.StartsWith("甩卖获取：+", Dialog._mainContent.text);
        EngineLoop.Click(Dialog._confirmButtonGameObject.gameObject);
        Assert.True(w._HourseDeleteWindow._addGoldEffect.isPlaying);

        Ware.ADDItemsSingle(5, 1);
        lightSDK.AbsMediationAdService.FailNextShow = true;
        EngineLoop.Click(w._oneKeySellButton.gameObject);
        EngineLoop.Click(Dialog._cancleBtnGameObject.gameObject);
        EngineLoop.Run(1f);
        Assert.Equal((1, 198), (Ware.GetItemCount(5), Player.GoldCount));
    }

    /// <summary>The purchasing window with one page of cities 0..2 (each with its 4 state objects and collect button).</summary>
    private static PurchasingWindow Purchasing(Action<LocalSaveStruct> save)
    {
        const string P = "HallRoom/Windows/Purchasing";
        var w = Hall(b => b._purchasingWindow = Window<PurchasingWindow>(P, x =>
        {
            x._oneClickReceiptWindow = Window<OneClickReceiptWindow>(P + "/Receipt");
            x._insufficientBackpackWindow = Window<InsufficientBackpackWindow>(P + "/Backpack");
            x._puschasingStaffService = Window<PuschasingStaffService>(P + "/Staff");
            x._helper = Scene.Add<PurchasingCityScrollViewHelper>(P + "/Scroll");
            x._pages.Add(Scene.Add<PurchasingPageService>(P + "/Scroll/Page0", page =>
            {
                for (int i = 0; i < 3; i++)
                    page._modules.Add(Ui<PurchasingCityModule>(P + "/Scroll/Page0/city" + i, m =>
                    {
                        m._cityID = i;
                        for (int k = 0; k < 4; k++) m._stateObjs.Add(Scene.Obj(P + "/Scroll/Page0/city" + i + "/state" + k));
                    }));
            }));
        }), save: d => save(d.localSaveStruct))._purchasingWindow;
        w.BtnCLick_OpenWindow();
        return w;
    }

    private static void Explore(LocalSaveStruct save, int city, int souvenirs, params int[] specialties)
    {
        var level = save.LevelDataAsset._AllLevelDatas[city];
        for (int i = 0; i < souvenirs; i++) level.SouvenirIsGet[i] = true;
        level.AlreadyCollectedSpecialProductsIDs.AddRange(specialties);
    }

    [Fact]
    public void PurchasingWithNoOpenCityShowsTheClosedPanel()
    {
        var w = Purchasing(s => Explore(s, 0, 4));
        Assert.True(w._closeObj.activeSelf);
        Assert.False(w._openObj.activeSelf);
        Assert.True(w._pages[0]._modules[0]._stateObjs[(int)PurchasingCityState.NotOpen].activeSelf);
        EngineLoop.Click(w._oneClickButton.gameObject);
        Assert.Equal(TipsInfo.NoPurchasingCompleted, Popup);
    }

    [Fact]
    public void PurchasedGoodsLandInTheWarehouseAndOverflowIsListed()
    {
        var w = Purchasing(s =>
        {
            Explore(s, 0, 12, 0, 1);
            Explore(s, 2, 5, 16);
            s.WareHourseDataAsset.ADDItemsSingle(9, 25);
            for (int i = 0; i < 3; i++) s.PurchasingDataAsset.CityPurchasingDatas.Add(new CityPurchasingData { CityState = PurchasingCityState.Completed });
            s.PurchasingDataAsset.CityPurchasingDatas[1].CityState = PurchasingCityState.Purchasing;
        });
        var cities = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset.CityPurchasingDatas;
        Assert.True(w._openObj.activeSelf);
        Assert.Equal("库容:25/30", w._sliderinfo.text);
        Assert.Equal("敦煌", w._pages[0]._modules[0]._cityName.text);
        Assert.True(w._pages[0]._modules[2]._stateObjs[(int)PurchasingCityState.Completed].activeSelf);

        EngineLoop.Click(w._pages[0]._modules[1]._getButton.gameObject);
        Assert.Equal(TipsInfo.NoPurchasingCompleted, Popup);
        EngineLoop.Click(w._pages[0]._modules[2]._getButton.gameObject);
        Assert.Equal("特产16 x2\n", w._oneClickReceiptWindow._info.text);
        EngineLoop.Click(w._oneClickReceiptWindow._confirmButton.gameObject);
        Assert.Equal((2, PurchasingCityState.Purchasing, PurchasingCityState.Completed), (Ware.GetItemCount(16), cities[2].CityState, cities[0].CityState));

        EngineLoop.Click(w._oneClickButton.gameObject);
        Assert.Equal("特产0 x4\n特产1 x4\n", w._oneClickReceiptWindow._info.text);
        EngineLoop.Click(w._oneClickReceiptWindow._confirmButton.gameObject);
        Assert.Equal((3, 0, 30), (Ware.GetItemCount(0), Ware.GetItemCount(1), Ware.WarehourseUseCount()));
        Assert.Equal(PurchasingCityState.Purchasing, cities[0].CityState);
        Assert.Equal("仓库空间不足，以下货物未能入库：\n特产0 x1\n特产1 x4", w._insufficientBackpackWindow._info.text);
        Assert.Equal("库容:30/30", w._sliderinfo.text);
        Assert.True(w._fullSlider.activeSelf);
        Assert.Empty(w._allConpleteModule);
    }
}
