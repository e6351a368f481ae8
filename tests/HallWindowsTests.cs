/*
 * Drives the hall's sign-in, warehouse and purchasing windows through clicks and engine time on a
 * hall made by HallScene.Build, then checks the save and the texts the windows show. Each scenario
 * helper edits a fresh save before the hall starts and, in its scene callback, plugs the window's
 * child items into the registry before the first frame, so their Start methods see them. The save,
 * the window registry, the clock and the red points are reached through singletons, so every
 * assertion reads the state of the latest build. Tests chain clicks in the order a player makes
 * them and move time with EngineLoop.Run or the hall clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hall windows on the hall scene: daily sign-in, warehouse and purchasing.</summary>
public class HallWindowsTests
{
    /// <summary>
    /// These shortcuts read the singletons on each use, so after a rebuild they point at the new
    /// save and registry, not the earlier ones.
    /// </summary>
    private static LocalSaveStruct Save => HallScene.Save.localSaveStruct;
    private static PlayerDataAsset Player => Save.PlayerDataAsset;
    private static WareHourseDataAsset Ware => Save.WareHourseDataAsset;
    private static TipsWindow Dialog => HallScene.Windows._tipsWindow;
    /// <summary>
    /// Returns whether EngineLoop delivered the click; some tests assert it to show the button
    /// could be reached.
    /// </summary>
    private static bool Click(Component c) => EngineLoop.Click(c.gameObject);

    // ---------- daily sign-in ----------

    private const string Daily = HallScene.Root + "/Windows/DailyGet";

    /// <summary>
    /// The hall started a second time today (counters kept) with 5 plays done, the third-visit guide
    /// passed and sign-in open, as <paramref name="save"/> changes it (or the kept save as it is); the
    /// registry holds the sign-in window as its prefab does: 7 roll slots, 6 multiply signs, 7 fly
    /// numbers, prizes and days.
    /// </summary>
    private static DailyGetWindow SignInHall(Action<LocalSaveStruct> save = null, bool keepSave = false)
    {
        // With keepSave the edit callback is dropped, so the save parameter is ignored and the
        // hall sees the counters exactly as the earlier run left them.
        HallScene.Build(keepSave: keepSave, save: keepSave ? null : d =>
        {
            var p = d.localSaveStruct.PlayerDataAsset;
            // The last login matches the build clock's day, so the start counts as a repeat visit
            // and keeps today's counters; five plays is this helper's default, which tests lower
            // to hold the sign-in back.
            p.LastLogInTime = "20231115"; p.TodayEnterLevelCount = 5; p.IsCanSignIn_Daily = true;
            d.localSaveStruct.NewGuideDataAsset.isThirdEnterHall = true;
            // Runs after the defaults, so a caller's edits override them.
            save?.Invoke(d.localSaveStruct);
        }, scene: _ => HallScene.Windows._dailySignInWindow = HallScene.Window<DailyGetWindow>(Daily, w =>
        {
            // Each of the seven days gets a roll slot, fly number, prize and day icon, while
            // multiply signs sit between slots, so day 0 gets none and there are six.
            for (int i = 0; i < 7; i++)
            {
                w.signRollItems.Add(HallScene.Ui<SignRollItems>(Daily + "/roll" + i));
                if (i > 0) w.signRollChenghaoItems.Add(HallScene.Ui<SignRollChengHaoItem>(Daily + "/cheng" + i));
                w.flyItems.Add(HallScene.Ui<DailySignInFlyItem>(Daily + "/fly" + i));
                // Wire leaves array fields null, because it only fills lists and engine-typed
                // fields, so these arrays are set empty by hand.
                w.awardItem.Add(HallScene.Ui<DayAwardItem>(Daily + "/award" + i, a => { a.txt_Days = new Text[0]; a.obj_Title = new GameObject[0]; }));
                w.dayItem.Add(HallScene.Ui<DayIconItem>(Daily + "/day" + i, d => d.txt_Shows = new Text[0]));
            }
            w.btn_SinIn = HallScene.Ui<SignInBtn>(Daily + "/btn_SinIn");
            w.getWindow = HallScene.Ui<DailyGetShowTC>(Daily + "/getWindow");
            // Sprite is not a Component, so Wire skips these fields and they must be assigned
            // here.
            w.sprite_Icon = new[] { new Sprite { name = "gold" }, new Sprite { name = "ps" }, new Sprite { name = "worker" }, new Sprite { name = "order" } };
            w.sp_Lan = new Sprite { name = "lan" };
        }));
        // The window comes from the registry, where the scene callback put it before the first
        // frame.
        return HallScene.Windows._dailySignInWindow;
    }

    [Fact]
    public void LobbyIconCountsTripsThenOpensTheSignIn()
    {
        // With 2 plays the icon expects 2/5 = 0.4 fill and a text saying 3 more trips (5 − 2) are
        // needed.
        var w = SignInHall(s => s.PlayerDataAsset.TodayEnterLevelCount = 2);
        var icon = HallScene.Hall.signIn_Icon;
        Assert.Equal(0.4f, icon.img_Progress.fillAmount);
        Assert.Equal("还差3次旅行", icon.txt_SignIn.text);
        Assert.False(icon.redPoint.activeSelf);
        Assert.False(HallScene.Shown(w));
        // A click before enough plays only raises a floating tip; after 1.5 seconds the tip
        // instance is found and the window stays closed.
        Click(icon.btn);
        EngineLoop.Run(1.5f);
        Assert.Equal(TipsInfo.travelCountNotEnough, UnityEngine.Object.FindObjectOfType<TipsFcService>().GetComponentInChildren<Text>().text);
        Assert.False(HallScene.Shown(w));

        // A new build starts from a fresh save, so the play count is back to the default five.
        w = SignInHall(s => s.NewGuideDataAsset.isThirdEnterHall = false);   // before the third visit: no automatic opening
        icon = HallScene.Hall.signIn_Icon;
        Assert.Equal(("签到奖励", true, false), (icon.txt_SignIn.text, icon.redPoint.activeSelf, HallScene.Shown(w)));
        Click(icon.btn);
        // Opening by hand clears the red point; the window shows zero accumulated days and the
        // sign-in label.
        Assert.False(icon.redPoint.activeSelf);
        Assert.True(HallScene.Shown(w));
        Assert.Equal("0天", w.txt_AccumSignDays.text);
        Assert.Equal("签 到", w.btn_SinIn.txt_Btn.text);
    }

    [Fact]
    public void SignInOpensByItselfRollsPaysSavesAndLocksTheDay()
    {
        // A streak of 2 means this sign-in makes day 3.
        var w = SignInHall(s => { s.PlayerDataAsset.ContinueSignInDays = 2; s.PlayerDataAsset.GoldCount = 100; s.PlayerDataAsset.PhysicalStrengthCount = 3; });
        Assert.True(HallScene.Shown(w));
        Assert.Equal("签 到", w.btn_SinIn.txt_Btn.text);
        Assert.True(Click(w.btn_SinIn.btn));
        // Copied so later checks compare against the rolls of this sign-in.
        var rolls = new List<int>(Player.LastSignInResult);
        Assert.Equal(3, rolls.Count);
        Assert.All(rolls, n => Assert.InRange(n, 5, 9));
        int product = rolls[0] * rolls[1] * rolls[2];
        // Gold grows by the product of the three rolls and strength by the third roll; rolls 5, 6,
        // 7 give 100 + 210 = 310 gold and 3 + 7 = 10 strength.
        Assert.Equal(100 + product, Player.GoldCount);
        Assert.Equal(3 + rolls[2], Player.PhysicalStrengthCount);
        // The streak moves from 2 to 3, both day counters reach 1, and today's sign-in flag is
        // cleared.
        Assert.Equal((3, 1, 1, false), (Player.ContinueSignInDays, Player.SignInDays, Player.SignInToTalDays, Player.IsCanSignIn_Daily));
        // The back button stays hidden while the roll animation plays.
        Assert.False(w._btnBack.gameObject.activeSelf);

        // Eight seconds let the animation end; the exception list shows no coroutine failed along
        // the way.
        EngineLoop.Run(8f);
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal("已完成", w.btn_SinIn.txt_Btn.text);
        Assert.Equal(product.ToString(), w.txt_Reward.text);
        Assert.Equal(rolls[2].ToString(), w.txt_PowerReward.text);
        Assert.True(w._btnBack.gameObject.activeSelf);
        // A second click after signing in pays nothing.
        Click(w.btn_SinIn.btn);
        Assert.Equal(100 + product, Player.GoldCount);
        // Day 1's prize adds 500 gold on top of the sign-in payout.
        Click(w.awardItem[0].btn_Click);   // day 1 reached by this sign-in: its prize is claimable now
        Assert.Equal(600 + product, Player.GoldCount);

        EngineLoop.Pause(true);
        // Rebuilding over the kept save: today is already signed, so the window does not open by
        // itself, and opening it restores the finished state and rolls from LastSignInResult.
        w = SignInHall(keepSave: true);
        Assert.False(HallScene.Shown(w));
        Click(HallScene.Hall.signIn_Icon.btn);
        Assert.Equal("已完成", w.btn_SinIn.txt_Btn.text);
        Assert.Equal(product.ToString(), w.txt_Reward.text);
        Assert.Equal(rolls[1].ToString(), w.signRollItems[1].txt_Num.text);
    }

    [Fact]
    public void SixthAndLaterDaysRollThePresetLists()
    {
        // A streak of 5 makes the sixth day, with the seventh slot still locked; a streak of 9 is
        // past the seventh day, so that slot is unlocked.
        foreach (var (streak, day7) in new[] { (5, false), (9, true) })
        {
            var w = SignInHall(s => s.PlayerDataAsset.ContinueSignInDays = streak);
            Assert.Equal(!day7, w.signRollItems[6].obj_Lock.activeSelf);
            Click(w.btn_SinIn.btn);
            var cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SignInCFGDataAsset>();
            // Both sides are sorted because the roll order need not match a preset list's order.
            var rolled = Player.LastSignInResult.OrderBy(n => n).ToList();
            Assert.Contains(day7 ? cfg.day7List : cfg.day6List, l => l.dayInfo.OrderBy(n => n).SequenceEqual(rolled));
            // The fresh save holds no gold, so the gold equals the product of the rolls.
            Assert.Equal(rolled.Aggregate(1, (a, n) => a * n), Player.GoldCount);
        }
    }

    [Fact]
    public void MilestonePrizesPayOnceWhenReached()
    {
        var w = SignInHall(s =>
        {
            // Seven days signed, today already done and prize 3 already taken, so only the other
            // milestones remain to claim.
            var p = s.PlayerDataAsset;
            p.IsCanSignIn_Daily = false;
            p.SignInDays = p.SignInToTalDays = p.ContinueSignInDays = 7;
            p.LastSignInResult = new List<int> { 7, 7, 7, 7, 7, 7, 7 };
            p.ContineSignInIsGetReward[3] = true;
            p.GoldCount = 10; p.PhysicalStrengthCount = 4;
        });
        Click(HallScene.Hall.signIn_Icon.btn);
        var recruits = Save.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs;
        int staff = recruits.Count;

        Click(w.awardItem[0].btn_Click);
        // 10 + 500 = 510, and the prize popup names the gold reward.
        Assert.Equal(510, Player.GoldCount);
        Assert.True(w.getWindow.main.activeSelf);
        Assert.Equal(("金币", "+500"), (w.getWindow.txt_Title.text, w.getWindow.txt_Count.text));
        Click(w.getWindow.btn_Close);
        Assert.False(w.getWindow.main.activeSelf);
        Click(w.awardItem[1].btn_Click);
        // Strength goes from 4 to 9, so this prize gives 5.
        Assert.Equal((9, "体力"), (Player.PhysicalStrengthCount, w.getWindow.txt_Title.text));
        Click(w.awardItem[2].btn_Click);
        // Prize 2 recruits one more staff member.
        Assert.Equal(staff + 1, recruits.Count);
        Click(w.awardItem[4].btn_Click);
        // Prize 4 adds orders, leaving two order IDs in the save.
        Assert.Equal(2, Save.OrderDataAsset.OrdersIDs.Count);
        Assert.Equal("订单", w.getWindow.txt_Title.text);

        Click(w.getWindow.btn_Close);
        // Prizes 0 and 3 are already taken and 5 and 6 are not reached with a 7-day streak, so
        // none pays or opens the popup.
        foreach (int i in new[] { 0, 3, 5, 6 }) Click(w.awardItem[i].btn_Click);
        Assert.Equal((510, 9), (Player.GoldCount, Player.PhysicalStrengthCount));
        Assert.False(w.getWindow.main.activeSelf);
        Assert.Equal(new[] { true, true, true, true, true, false, false }, Player.ContineSignInIsGetReward);
    }

    [Fact]
    public void RulesPopupOpensAndClosesOnlyAfterItsFade()
    {
        SignInHall();
        // The rules popup is added after the first frame, with a canvas group for its fade; its
        // buttons are wired by hand.
        var rule = HallScene.Ui<DailyRuleInfoTC>(Daily + "/Rule", r => r.canvansGroup = r.main.AddComponent<CanvasGroup>());
        HallScene.Button(Daily + "/btn_Rule", rule.OpenWindow);
        HallScene.Button(Daily + "/Rule/zhezhao", rule.Z_CLoseWinowWhite);
        HallScene.Button(Daily + "/Rule/obj_Close", rule.Z_CLose);

        Assert.True(EngineLoop.Click(Daily + "/btn_Rule"));
        Assert.True(rule.main.activeSelf);
        // While the popup fades in, its close button is hidden and a click on the mask leaves it
        // open.
        Assert.False(rule.obj_Close.activeSelf);
        EngineLoop.Click(Daily + "/Rule/zhezhao");
        Assert.True(rule.main.activeSelf);

        // After 0.4 seconds the fade is done (alpha 1) and the close button works, hiding both the
        // popup and its mask.
        EngineLoop.Run(0.4f);
        Assert.Equal(1f, rule.canvansGroup.alpha);
        Assert.True(EngineLoop.Click(Daily + "/Rule/obj_Close"));
        Assert.False(rule.main.activeSelf);
        Assert.False(rule.zhezhao.activeSelf);

        var lamp = Scene.Add<DailyPaoMaDeng>(Daily + "/Lamp", l => { l.obj1 = Scene.Obj(Daily + "/Lamp/a"); l.obj2 = Scene.Obj(Daily + "/Lamp/b"); });
        // The marquee starts with obj1 showing and swaps to obj2 within 0.6 seconds.
        Assert.Equal((true, false), (lamp.obj1.activeSelf, lamp.obj2.activeSelf));   // the marquee starts on obj1
        EngineLoop.Run(0.6f);
        Assert.Equal((false, true), (lamp.obj1.activeSelf, lamp.obj2.activeSelf));
    }

    // ---------- warehouse and purchasing ----------

    /// <summary>The warehouse window, opened by the studio's warehouse button, over a save holding the given items.</summary>
    private static WareHourseWindow Warehouse(int gold, params int[] idCount)
    {
        const string P = HallScene.Root + "/Windows/WareHourse";
        var hall = HallScene.Build(save: d =>
        {
            d.localSaveStruct.PlayerDataAsset.GoldCount = gold;
            // idCount holds id, count pairs; (5, 10, 2, 4) stores 10 of item 5 and 4 of item 2.
            for (int i = 0; i < idCount.Length; i += 2) d.localSaveStruct.WareHourseDataAsset.ADDItemsSingle(idCount[i], idCount[i + 1]);
        }, scene: h =>
        {
            var w = h._EconomicAreaService._wareHourseWindow;
            // The page helper, one item module, the info panel and the delete window are wired
            // before the first frame so the window's Start sees them.
            w._helper = HallScene.Ui<WareHoursePagesHelper>(P + "/Pages");
            w._helper._modules.Add(HallScene.Ui<WareWoodModule>(P + "/Pages/_content/item"));
            w._WoodInfo = HallScene.Ui<WareHourseWoodInfoService>(P + "/Info");
            w._HourseDeleteWindow = HallScene.Ui<WareHourseDeleteWindow>(P + "/Delete");
        });
        // The window is opened the way a player does, through the studio's warehouse button.
        Click(hall._EconomicAreaService._wareHourseButton);
        return hall._EconomicAreaService._wareHourseWindow;
    }

    [Fact]
    public void WarehouseShowsItemsCapacityLevelAndSelection()
    {
        var w = Warehouse(0, 5, 10, 2, 4);
        var items = w._helper._modules;
        Assert.True(HallScene.Shown(w));
        Assert.Equal(2, items.Count);
        // Item 2 comes first in the list, so its count 4 precedes item 5's 10; 4 + 10 = 14 of the
        // level-1 capacity 30.
        Assert.Equal(("4", "10"), (items[0]._count.text, items[1]._count.text));
        Assert.Equal("库容:14/30", w._countRatio.text);
        Assert.False(w._fullSlider.gameObject.activeSelf);
        Assert.Contains("LV1", w._titleLevel.text);
        Assert.Equal("下一级容量60", w._nextLevelInfo.text);
        // The next level doubles capacity to 60 and costs 1000 gold, shown in HCUtils' unit
        // format.
        Assert.Equal(HCUtils.ConventUnits_K(1000), w._nextLevelCost.text);
        Assert.Contains("特产2", w._WoodInfo._info.text);
        EngineLoop.Run(0.4f);
        // The fill bar reaches 14/30 only after 0.4 seconds of its animation.
        Assert.Equal(14f / 30, w._countRatioVisualization.fillAmount, 3);

        // Selecting item 5 moves the highlight and rewrites the info panel with that item's text.
        Click(items[1]._button);
        Assert.Contains("特产5", w._WoodInfo._info.text);
        Assert.Contains("产地</color>:甘肃", w._WoodInfo._info.text);
        Assert.True(items[1]._selectObj.activeSelf);
        Assert.False(items[0]._selectObj.activeSelf);
    }

    [Fact]
    public void WarehouseUpgradeNeedsGoldAndStopsAtMax()
    {
        // 30 of item 1 fill the 30 slots, so the full marker shows.
        var w = Warehouse(1500, 1, 30);
        Assert.True(w._fullSlider.gameObject.activeSelf);
        Click(w._levelButton);
        Assert.Contains("是否升级仓库", Dialog._mainContent.text);
        Click(Dialog._confirmButtonGameObject);
        // Confirming spends 1000 of 1500 gold: level 1, capacity 60, 500 gold left.
        Assert.Equal((1, 60, 500), (Ware.WarehourseLevel, Ware.WarehourseCount, Player.GoldCount));
        Assert.Equal(TipsInfo.WareHourseLevleCompleted, HallScene.Toast);
        Assert.Equal("库容:30/60", w._countRatio.text);
        Assert.False(w._fullSlider.gameObject.activeSelf);

        Click(w._levelButton);
        Click(Dialog._confirmButtonGameObject);
        // A second upgrade with only 500 gold changes nothing.
        Assert.Equal((1, 60, 500), (Ware.WarehourseLevel, Ware.WarehourseCount, Player.GoldCount));

        // At level 4 the button only toasts that the warehouse is at its top level.
        Ware.WarehourseLevel = 4;
        Click(w._levelButton);
        Assert.Equal(TipsInfo.WareHourseLevleFull, HallScene.Toast);
        Assert.Equal(4, Ware.WarehourseLevel);
    }

    [Fact]
    public void OneKeySellPaysForItemsNoOrderNeedsAfterTheAd()
    {
        var w = Warehouse(0, 0, 3);
        // Order 0 needs item 0, so the 3 of item 0 count as needed and there is nothing to sell.
        Save.OrderDataAsset.OrdersIDs.Add(0);
        Click(w._oneKeySellButton);
        Assert.Equal(TipsInfo.NoItemsNeedSell, HallScene.Toast);

        Ware.ADDItemsSingle(5, 10);
        Ware.ADDItemsSingle(2, 4);
        Click(w._oneKeySellButton);
        Assert.Equal("是否甩卖无用特产？", Dialog._mainContent.text);
        // The dialog's cancel button takes the ad path; after 1 second the sale is done.
        Click(Dialog._cancleBtnGameObject);
        EngineLoop.Run(1f);
        Assert.Equal((3, 0, 0), (Ware.WarehourseUseCount(), Ware.GetItemCount(5), Ware.GetItemCount(2)));
        // Items 5 and 2 sell for 15 and 12 each: 10 × 15 + 4 × 12 = 198; only the 3 needed item 0
        // remain.
        Assert.Equal(10 * 15 + 4 * 12, Player.GoldCount);
        Assert.StartsWith("甩卖获取：+", Dialog._mainContent.text);
        Click(Dialog._confirmButtonGameObject);
        Assert.True(w._HourseDeleteWindow._addGoldEffect.isPlaying);

        Ware.ADDItemsSingle(5, 1);
        // A failed ad show leaves the added item 5 unsold and the gold at 198.
        lightSDK.AbsMediationAdService.FailNextShow = true;
        Click(w._oneKeySellButton);
        Click(Dialog._cancleBtnGameObject);
        EngineLoop.Run(1f);
        Assert.Equal((1, 198), (Ware.GetItemCount(5), Player.GoldCount));
    }

    /// <summary>
    /// The purchasing window, opened by the studio's purchasing button, with one page of cities 0..2
    /// (each with its 4 state objects and collect button).
    /// </summary>
    private static PurchasingWindow Purchasing(Action<LocalSaveStruct> save)
    {
        const string P = HallScene.Root + "/Windows/Purchasing/Scroll";
        var hall = HallScene.Build(save: d => save(d.localSaveStruct), scene: _ =>
        {
            var x = HallScene.Windows._purchasingWindow;
            x._helper = Scene.Add<PurchasingCityScrollViewHelper>(P);
            // One page of three city modules, each with four state objects indexed by
            // PurchasingCityState.
            x._pages.Add(Scene.Add<PurchasingPageService>(P + "/Page0", page =>
            {
                for (int i = 0; i < 3; i++)
                    page._modules.Add(HallScene.Ui<PurchasingCityModule>(P + "/Page0/city" + i, m =>
                    {
                        m._cityID = i;
                        for (int k = 0; k < 4; k++) m._stateObjs.Add(Scene.Obj(P + "/Page0/city" + i + "/state" + k));
                    }));
            }));
        });
        Click(hall._EconomicAreaService._purchasingButton);
        return HallScene.Windows._purchasingWindow;
    }

    private static void Explore(LocalSaveStruct save, int city, int souvenirs, params int[] specialties)
    {
        // Marks the first souvenirs of the city as found and adds the listed specialties as
        // collected.
        var level = save.LevelDataAsset._AllLevelDatas[city];
        for (int i = 0; i < souvenirs; i++) level.SouvenirIsGet[i] = true;
        level.AlreadyCollectedSpecialProductsIDs.AddRange(specialties);
    }

    [Fact]
    public void PurchasingWithNoOpenCityShowsTheClosedPanel()
    {
        // Four souvenirs are not enough to open city 0, so the closed panel shows and one-click
        // collect only toasts.
        var w = Purchasing(s => Explore(s, 0, 4));
        Assert.True(HallScene.Shown(w));
        Assert.True(w._closeObj.activeSelf);
        Assert.False(w._openObj.activeSelf);
        Assert.True(w._pages[0]._modules[0]._stateObjs[(int)PurchasingCityState.NotOpen].activeSelf);
        Click(w._oneClickButton);
        Assert.Equal(TipsInfo.NoPurchasingCompleted, HallScene.Toast);
    }

    [Fact]
    public void PurchasedGoodsLandInTheWarehouseAndOverflowIsListed()
    {
        var w = Purchasing(s =>
        {
            Explore(s, 0, 12, 0, 1);
            Explore(s, 2, 5, 16);
            s.WareHourseDataAsset.ADDItemsSingle(9, 25);
            // Three cities start completed except city 1, which began purchasing at the build
            // clock and is not done yet.
            for (int i = 0; i < 3; i++) s.PurchasingDataAsset.CityPurchasingDatas.Add(new CityPurchasingData { CityState = PurchasingCityState.Completed });
            s.PurchasingDataAsset.CityPurchasingDatas[1].CityState = PurchasingCityState.Purchasing;
            s.PurchasingDataAsset.CityPurchasingDatas[1].StartTime = HallScene.Now;
        });
        var cities = Save.PurchasingDataAsset.CityPurchasingDatas;
        Assert.True(w._openObj.activeSelf);
        // The 25 of item 9 take 25 of the 30 slots.
        Assert.Equal("库容:25/30", w._sliderinfo.text);
        Assert.Equal("敦煌", w._pages[0]._modules[0]._cityName.text);
        Assert.True(w._pages[0]._modules[2]._stateObjs[(int)PurchasingCityState.Completed].activeSelf);

        Click(w._pages[0]._modules[1]._getButton);
        Assert.Equal(TipsInfo.NoPurchasingCompleted, HallScene.Toast);
        Click(w._pages[0]._modules[2]._getButton);
        // City 2 (5 souvenirs) yields 2 of its specialty 16; collecting it starts a new round
        // while city 0 stays completed.
        Assert.Equal("特产16 x2\n", w._oneClickReceiptWindow._info.text);
        Click(w._oneClickReceiptWindow._confirmButton);
        Assert.Equal((2, PurchasingCityState.Purchasing, PurchasingCityState.Completed), (Ware.GetItemCount(16), cities[2].CityState, cities[0].CityState));

        Click(w._oneClickButton);
        // City 0 (12 souvenirs) yields 4 of each specialty, 8 in all, with 27 of 30 slots used.
        Assert.Equal("特产0 x4\n特产1 x4\n", w._oneClickReceiptWindow._info.text);
        Click(w._oneClickReceiptWindow._confirmButton);
        // Only 3 fit: item 0 gets 3 and item 1 none, so the overflow lists 1 of item 0 and 4 of
        // item 1, and city 0 starts a new round anyway.
        Assert.Equal((3, 0, 30), (Ware.GetItemCount(0), Ware.GetItemCount(1), Ware.WarehourseUseCount()));
        Assert.Equal(PurchasingCityState.Purchasing, cities[0].CityState);
        Assert.Equal("仓库空间不足，以下货物未能入库：\n特产0 x1\n特产1 x4", w._insufficientBackpackWindow._info.text);
        Assert.Equal("库容:30/30", w._sliderinfo.text);
        Assert.True(w._fullSlider.activeSelf);
        Assert.Empty(w._allConpleteModule);
    }

    [Fact]
    public void ALockedCitySentOutCompletesAtItsPurchasingTimeAndIsCollectedIntoANewRound()
    {
        var w = Purchasing(s => Explore(s, 0, 5, 3));
        var city = Save.PurchasingDataAsset.CityPurchasingDatas[0];
        var clock = Singleton<HallTimeService>.Instance;
        // Red point 1 in RedPointControl is the purchasing button's, by the order the scene lists
        // them.
        var red = RedPointControl.Instance._redPoints[1]._redPoint.gameObject;
        var open = HallScene.Hall._EconomicAreaService._purchasingButton;
        // Moves the clock and opens and closes the window, since pages are built on opening and
        // red points refresh on closing.
        void Look(long t) { clock.SetStartTime(t); Click(open); Click(w._btnBack); }     // pages built, red points on closing
        Click(w._pages[0]._modules[0]._staffButton);
        Click(w._puschasingStaffService._confirmButton);
        Assert.Equal((PurchasingCityState.Purchasing, HallScene.Now), (city.CityState, city.StartTime));
        Click(w._btnBack);
        // A purchase takes 3600 seconds: at 3599 it is still running with no red point, at 3600 it
        // is completed and the red point shows.
        Look(HallScene.Now + 3599);
        Assert.Equal((PurchasingCityState.Purchasing, false), (city.CityState, red.activeSelf));
        Look(HallScene.Now + 3600);
        Assert.Equal((PurchasingCityState.Completed, true), (city.CityState, red.activeSelf));
        Click(open);
        Click(w._oneClickButton);
        Click(w._oneClickReceiptWindow._confirmButton);
        // Collecting gives 2 of specialty 3 and starts the next round at the current clock, 3600
        // seconds after the first.
        Assert.Equal((2, PurchasingCityState.Purchasing, HallScene.Now + 3600), (Ware.GetItemCount(3), city.CityState, city.StartTime));
    }
}
