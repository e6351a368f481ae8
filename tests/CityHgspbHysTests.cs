using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Small steps shared by the HGSPB/HYS and TW/NX/LS city tests, on top of LevelScene.</summary>
static class CityC
{
    public static LevelSceneMananger Level { get { return LevelScene.Level; } }

    /// <summary>The city level; the touch camera's double-tap window is set short so taps 0.3 s apart stay single.</summary>
    public static LevelSceneMananger Build(string scene)
    {
        var level = LevelScene.Build(scene);
        Camera.main.GetComponent<TouchInputController>().doubleclickDurationThreshold = 0.25f;
        return level;
    }

    /// <summary>An issue task T in slot with its NPC and n items of type TI (under "T{slot}").</summary>
    public static T Issue<T, TI>(int slot, int n, Action<T> init = null) where T : AT_IssueTask where TI : AT_TaskItem
    {
        var npc = LevelScene.Npc("T" + slot + "/npc");
        return LevelScene.Task("T" + slot, slot, npc, Items<TI>("T" + slot, n), init);
    }

    public static T Issue<T>(int slot, int n, Action<T> init = null) where T : AT_IssueTask
    {
        return Issue<T, AT_TaskItem>(slot, n, init);
    }

    public static AT_TaskItem[] Items<TI>(string path, int n) where TI : AT_TaskItem
    {
        return Enumerable.Range(0, n).Select(i => (AT_TaskItem)LevelScene.Element<TI>(path + "/item" + i)).ToArray();
    }

    /// <summary>A game panel T as game n of the level (lower numbers padded with plain panels).</summary>
    public static T Panel<T>(int n, Action<T> init = null) where T : BaseGamePanel
    {
        var mgr = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>();
        while (mgr.gamePanels.Count <= n) mgr.gamePanels.Add(null);
        string p = "Canvas_UI/GamePanels/P" + n;
        var panel = Scene.Add<T>(p, t =>
        {
            t.main = Scene.Obj(p + "/main");
            t.zhezhao = Scene.Obj(p + "/zhezhao");
            t.obj_Close = Scene.Add<Button>(p + "/main/close").gameObject;
            init?.Invoke(t);
        });
        mgr.gamePanels[n] = panel;
        for (int i = 0; i < mgr.gamePanels.Count; i++)
            if (mgr.gamePanels[i] == null) mgr.gamePanels[i] = Panel<BaseGamePanel>(i);
        return panel;
    }

    public static Button Btn(string path) { return Scene.Add<Button>(path); }

    /// <summary>Accepts the task at its NPC.</summary>
    public static void Accept(AT_IssueTask t) { LevelScene.Tap(t.triggerEle); EngineLoop.Run(0.3f); }

    public static void Tap(AT_TaskBase t, params int[] items)
    {
        foreach (int i in items) { LevelScene.Tap(t.ATelements[i]); EngineLoop.Run(0.3f); }
    }

    /// <summary>Collects the reward as the player would (NPC "?" then the souvenir); true if the box stored it.</summary>
    public static bool Collect(AT_TaskBase t)
    {
        EngineLoop.Run(1.2f);
        if (t is AT_IssueTask i && i.triggerEle.ElementContent.Box2D.enabled) { LevelScene.Tap(i.triggerEle); EngineLoop.Run(0.3f); }
        LevelScene.Tap(t.finishElement);
        EngineLoop.Run(0.3f);
        return Level.GetAchievingIsComplete(t.achievementID);
    }

    /// <summary>The task left the box as failed (or timed out) and its NPC shows the "failed" mark.</summary>
    public static bool Failed(AT_IssueTask t)
    {
        EngineLoop.Run(0.5f);
        return !Level.GetAchieveIsAchieving(t.achievementID) && t.triggerEle.WMark.activeSelf;
    }

    public static bool FailShown { get { return LevelScene.Popups.GetChallangeFailTC_YJTc().main.activeSelf; } }
    public static void FailOk() { LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow(); }
    public static void Again() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_Again(); }
    public static void GiveUp() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp(); }
    public static void SucOk() { LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow(); }
    public static void Press(Button b) { EngineLoop.Click(b.gameObject); EngineLoop.Run(0.1f); }
    public static void Press(Component c) { EngineLoop.Click(c.gameObject); EngineLoop.Run(0.1f); }
    public static void AdReady() { MonoSingleton<ADMgr>.Instance.LoadReward(); EngineLoop.Run(0.2f); }
    public static ElementContent Entry(string path) { return LevelScene.Element<IElmement>(path).ElementContent; }
    public static Button[] Buttons(string path, int n) { return Enumerable.Range(0, n).Select(i => Btn(path + "/b" + i)).ToArray(); }
    public static void TapEl(Component c) { LevelScene.Tap(c); EngineLoop.Run(0.3f); }
}

public class CityHgspbHysTests
{
    /// <summary>The HGSPB level with its own AT manager and audio clips (frog croak, splash).</summary>
    static ATBaseMananger_HGSPB Hgspb()
    {
        CityC.Build("HGSPB");
        var old = LevelScene.AT;
        UnityEngine.Object.DestroyImmediate(old);
        UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<AudioDataSource>());
        Scene.Add<AudioDataSource_HGSPB>("Audio", a =>
        {
            a.clip_bg = new AudioClip { name = "clip_bg" };
            a.Audio_QingWaJiao_HGSPB = new AudioClip { name = "frog" };
            a.Audio_ShuiHua_HGSPB = new AudioClip { name = "splash" };
        });
        return Scene.Add<ATBaseMananger_HGSPB>("ATMgr", a => { a.sprite_Achieve = old.sprite_Achieve; a.sprite_HeadIcon = old.sprite_HeadIcon; });
    }

    static bool Played(string clip) { return GameObject.Find("GameConfig").GetComponents<AudioSource>().Any(a => a.lastOneShot != null && a.lastOneShot.name == clip); }

    [Fact]
    public void HgspbLoadShowsLsItem7OnlyWhenSlot10IsDone()
    {
        foreach (bool done in new[] { false, true })
        {
            var mgr = Hgspb();
            var ls = CityC.Issue<AT_IssueTask_LS_HGSPB>(1, 8);
            mgr.ls_comp = ls;
            ls.ATelements[7].gameObject.SetActive(false);
            LevelScene.Data.BaseIDGetLevelData(11).SouvenirIsGet[10] = done;
            LevelScene.Load();
            Assert.Equal(done, ls.ATelements[7].gameObject.activeSelf);
        }
    }

    [Fact]
    public void LotteryButtonWinsOnRollAbove6ElseFailsAndPressesOnce()
    {
        foreach (int roll in new[] { 8, 3 })
        {
            Hgspb();
            var btn = CityC.Entry("L/btn");
            var t = CityC.Issue<AT_BaseTask_LHCTX_HGSPB>(0, 0, x => { x.click_button = btn; x.content = Scene.Obj("L/content").transform; });
            LevelScene.Load();
            CityC.TapEl(btn);
            Assert.True(t.finishElement.gameObject.activeSelf == false);
            CityC.Accept(t);
            Scene.Set(t, "randomValue", roll);
            CityC.TapEl(btn);
            CityC.TapEl(btn);
            if (roll > 6) Assert.True(CityC.Collect(t)); else Assert.True(CityC.Failed(t));
        }
    }

    static readonly int[] XsWin = { 0, 1, 2, 6, 3, 8, 4, 5, 1, 5, 11, 10, 12, 7, 7, 6, 6, 5, 13, 9, 8, 9, 15, 14, 14, 10, 9, 10, 5, 10 };
    static readonly int[] XsDead = { 0, 1, 2, 6, 3, 4, 7, 12, 9, 10, 14, 15 };

    [Fact]
    public void MergePuzzleCompletesOnTwoType3TilesRetriesAtADeadEndAndSkipsByAd()
    {
        Hgspb();
        var btn = CityC.Entry("XS/btn");
        TC_Game0_XiangShui_HGSPB game = null;
        var t = LevelScene.Task<AT_BaseTask_XS_HGSPB>("XS", 2, null, new AT_TaskItem[0], x => { x.button = btn; x.tc_comp = game; });
        game = CityC.Panel<TC_Game0_XiangShui_HGSPB>(0, g =>
        {
            g.skip_button = Scene.Obj("XSP/skip").transform;
            g.content = Scene.Obj("XSP/content").transform;
            for (int i = 0; i < 16; i++)
            {
                Scene.Add<Image>("XSP/content/c" + i);
                Scene.Add<Button>("XSP/content/c" + i);
                Scene.Add<Game0_XiangShui_Item>("XSP/content/c" + i, c => c.sprites = LevelScene.Sprites("xs", 4).ToList());
            }
        });
        t.tc_comp = game;
        LevelScene.Load();
        CityC.TapEl(btn);
        Assert.True(game.main.activeSelf);
        Transform C(int i) { return game.content.GetChild(i); }
        foreach (int i in XsDead) CityC.Press(C(i));
        Assert.True(CityC.FailShown);
        CityC.FailOk();
        CityC.Again();
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(0, C(i).GetComponent<Game0_XiangShui_Item>().PicType));
        CityC.Press(C(0));
        CityC.Press(C(15));
        Assert.Equal(0.8f, C(15).localScale.x, 3);
        CityC.Press(C(15));
        foreach (int i in XsWin) CityC.Press(C(i));
        Assert.False(game.skip_button.gameObject.activeSelf);
        Assert.True(CityC.Collect(t));

        Hgspb();
        btn = CityC.Entry("XS/btn");
        t = LevelScene.Task<AT_BaseTask_XS_HGSPB>("XS", 2, null, new AT_TaskItem[0], x => x.button = btn);
        game = CityC.Panel<TC_Game0_XiangShui_HGSPB>(0, g => { g.skip_button = Scene.Obj("XSP/skip").transform; g.content = Scene.Obj("XSP/content").transform; });
        t.tc_comp = game;
        LevelScene.Load();
        CityC.AdReady();
        CityC.TapEl(btn);
        game.OnClickSkipButton();
        EngineLoop.Run(1f);
        LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow();
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void ShadowPlacingRevealsThePhoneAfterAWrongTargetRetry()
    {
        Hgspb();
        var entry = CityC.Entry("AS/entry");
        var t = CityC.Issue<AT_IssueTask_ASLR_HGSPB>(5, 1, x => x.entry_button = entry);
        var phone = t.ATelements[0];
        phone.gameObject.SetActive(false);
        var game = CityC.Panel<TC_Game2_AnShunLaRan_HGSPB>(2, g =>
        {
            g.content = Scene.Obj("ASP/items").transform;
            g.content1 = Scene.Obj("ASP/shadows").transform;
            for (int i = 0; i < 3; i++) { Scene.Obj("ASP/items/i" + i); Scene.Obj("ASP/shadows/s" + i).transform.localPosition = new Vector3(i, 1, 0); }
            g.selete_btn = CityC.Btn("ASP/select");
            g.target_btn1 = CityC.Btn("ASP/t1");
            g.target_btn2 = CityC.Btn("ASP/t2");
            g.target_btn3 = CityC.Btn("ASP/t3");
            g.targets1 = new System.Collections.Generic.List<int> { 2 };
            g.targets2 = new System.Collections.Generic.List<int> { 1 };
            g.targets3 = new System.Collections.Generic.List<int> { 0 };
            g.phone = phone.transform;
            g.taskComp = t;
        });
        LevelScene.Load();
        CityC.TapEl(entry);
        Assert.False(game.main.activeSelf);
        CityC.Accept(t);
        CityC.TapEl(entry);
        CityC.Press(game.selete_btn);
        CityC.Press(game.target_btn2);
        Assert.True(CityC.FailShown);
        CityC.FailOk();
        CityC.Again();
        foreach (var target in new[] { game.target_btn1, game.target_btn2, game.target_btn3 })
        {
            CityC.Press(game.selete_btn);
            CityC.Press(target);
        }
        Assert.True(phone.gameObject.activeSelf);
        CityC.Tap(t, 0);
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void DeliveryChainCompletesAfterTheSixthPersonTalksAndIgnoresLaterPeople()
    {
        Hgspb();
        var t = CityC.Issue<AT_IssueTask_BJH_HGSPB>(6, 6);
        LevelScene.Load();
        CityC.Accept(t);
        CityC.Tap(t, 3, 0, 1, 2);
        CityC.Tap(t, 3);
        EngineLoop.Run(3f);
        CityC.Tap(t, 3, 4, 5);
        Assert.False(LevelScene.Box.GetAchieveIsFinishAll(6));
        EngineLoop.Run(2.5f);
        Assert.True(CityC.Collect(t));
    }

    static AT_IssueTask_JC_HGSPB Frogs()
    {
        Hgspb();
        var t = CityC.Issue<AT_IssueTask_JC_HGSPB>(7, 6, x =>
        {
            x.sprites1 = LevelScene.Sprites("frog", 6).ToList();
            x.sprites2 = LevelScene.Sprites("croak", 6).ToList();
            x.chats = Enumerable.Range(0, 6).Select(i => Scene.Obj("JC/chat" + i).transform).ToList();
        });
        LevelScene.Load();
        CityC.Accept(t);
        return t;
    }

    static int Croaking(AT_TaskBase t) { return t.ATelements.FindIndex(f => f.ElementContent.SprteR.sprite != null && f.ElementContent.SprteR.sprite.name.StartsWith("croak")); }

    [Fact]
    public void FrogTappedOnTheFourthCroakCompletesAnEarlierTapFails()
    {
        var t = Frogs();
        EngineLoop.Run(12.5f);
        Assert.True(Played("frog"));
        CityC.Tap(t, Croaking(t));
        Assert.True(CityC.Collect(t));

        t = Frogs();
        EngineLoop.Run(6.5f);
        CityC.Tap(t, Croaking(t));
        Assert.True(CityC.FailShown);
        CityC.FailOk();
        Assert.True(CityC.Failed(t));

        t = Frogs();
        EngineLoop.Run(22f);
        Assert.True(CityC.Failed(t));
    }

    [Fact]
    public void JmjzItem5CountsOnlyAfterP66IsTapped()
    {
        Hgspb();
        var p65 = LevelScene.Element<ChatElement>("JM/p65");
        var p66 = LevelScene.Element<AT_TaskItem_HGSPB>("JM/p66");
        var pji = LevelScene.Element<AT_TaskItem_HGSPB>("JM/pji", null, e => e.chatStr = "hi");
        var t = CityC.Issue<AT_IssueTask_JMJZ_HGSPB>(13, 6, x => { x.p65 = p65; x.p66 = p66; x.pJI = pji; });
        LevelScene.Load();
        CityC.Accept(t);
        CityC.Tap(t, 5);
        Assert.True(t.ATelements[5].ElementContent.Box2D.enabled);
        CityC.TapEl(p66.ElementContent);
        Assert.Equal(new Vector3(-4.4f, -1f, 0), p66.transform.localPosition);
        CityC.Tap(t, 0, 1, 2, 3, 4, 5);
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void KlnlFeatherMovesOnFirstTapAndCountsOnTheNextWhileBirdsFly()
    {
        Hgspb();
        var anim = Scene.Add<Animation>("KL/birds");
        var t = CityC.Issue<AT_IssueTask_KLNL_HGSPB>(8, 8, x => x.anim = anim);
        t.at_taskItem = t.ATelements[7];
        LevelScene.Load();
        EngineLoop.Run(30f);
        Assert.StartsWith("bird", anim.playingClip);
        CityC.Accept(t);
        CityC.Tap(t, 0, 1, 2, 3, 4, 5, 6, 7);
        Assert.Equal(new Vector3(5f, 5.6f, 0), t.ATelements[7].transform.localPosition);
        Assert.False(LevelScene.Box.GetAchieveIsFinishAll(8));
        CityC.Tap(t, 7);
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void FishCatchingNeedsEightSurfacedFishAndTheFisherman()
    {
        Hgspb();
        var fish = CityC.Items<AT_TaskItem_HGSPB>("MZ/fish", 4);
        foreach (var f in fish) { f.gameObject.AddComponent<Animation>(); f.gameObject.SetActive(false); }
        var yufu = CityC.Entry("MZ/yufu");
        var armature = Scene.Add<DragonBones.UnityArmatureComponent>("MZ/yufu/content/arm");
        Scene.Add<SpriteRenderer>("MZ/splash");
        var splash = Scene.Add<HCUvPlay_Sprite>("MZ/splash", s => s.uvs = LevelScene.Sprites("sp", 3));
        var t = CityC.Issue<AT_IssueTask_MZJZ_HGSPB>(9, 0, x =>
        {
            x.fishs = fish.Cast<AT_TaskItem_HGSPB>().ToList();
            x.ATelements = fish.ToList();
            x.clickYuFu = yufu;
            x.sprite_comp = splash;
        });
        LevelScene.Load();
        CityC.Accept(t);
        AT_TaskItem_HGSPB Up() { return fish.Cast<AT_TaskItem_HGSPB>().FirstOrDefault(f => f.gameObject.activeSelf && !f.isClickHide); }
        Assert.True(EngineLoop.RunUntil(() => Up() != null, 4f));
        var dived = Up();
        Assert.True(Played("splash"));
        dived.AnimationEvent();
        CityC.TapEl(dived.ElementContent);
        Assert.False(dived.isClickHide);
        dived.gameObject.SetActive(false);
        CityC.TapEl(yufu);
        EngineLoop.Run(1.2f);
        Assert.Equal("01", armature.animation.lastAnimationName);
        for (int n = 0; n < 8; n++)
        {
            Assert.True(EngineLoop.RunUntil(() => Up() != null, 15f));
            CityC.TapEl(Up().ElementContent);
        }
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void ZbbItem5RevealsLsItem7WhichLsThenNeeds()
    {
        Hgspb().oncGameMaxTriggerCount = 2;
        var villager = LevelScene.Element<ChatElement_Item_HGSPB>("ZB/villager", null, c => c.chatStr = "hello");
        var ls = CityC.Issue<AT_IssueTask_LS_HGSPB>(1, 8);
        ls.ATelements[7].gameObject.SetActive(false);
        var zbb = CityC.Issue<AT_IssueTask_ZBB_HGSPB>(10, 6, x => x.ls_comp = ls);
        LevelScene.Load();
        CityC.TapEl(villager.ElementContent);
        Assert.Equal("hello", LevelScene.Said<NormalChatModel>());
        CityC.Accept(zbb);
        CityC.Tap(zbb, 0, 1, 2, 3, 4);
        Assert.False(ls.ATelements[7].gameObject.activeSelf);
        CityC.Tap(zbb, 5);
        Assert.True(ls.ATelements[7].gameObject.activeSelf);
        Assert.True(CityC.Collect(zbb));
        CityC.Accept(ls);
        CityC.Tap(ls, 0, 1, 2, 3, 4, 5, 6, 7);
        Assert.True(CityC.Collect(ls));
    }

    [Fact]
    public void PopUpItemsCountWhenTappedWhileShown()
    {
        Hgspb();
        var items = CityC.Items<AT_TaskItem_MZWW_HGSPB>("MW", 3);
        for (int i = 0; i < 3; i++)
        {
            var it = (AT_TaskItem_MZWW_HGSPB)items[i];
            it.showPoss.Add(new Vector3(-3 + 3 * i, 0, 0));
            it.hidePos = new Vector3(-3 + 3 * i, -3, 0);
            it.transform.localScale = Vector3.zero;
        }
        var t = LevelScene.Task("MW", 10, LevelScene.Npc("MW/npc"), items, (AT_IssueTask_MZWW_HGSPB x) => { });
        LevelScene.Load();
        CityC.Accept(t);
        foreach (var it in items)
        {
            Assert.True(EngineLoop.RunUntil(() => it.transform.localScale.x > 0.49f, 12f));
            CityC.TapEl(it.ElementContent);
        }
        Assert.True(CityC.Collect(t));
    }

    static (AT_IssueTask_YH_HGSPB, TC_Game1_YinHua_HGSPB) Stove(int finishTime = 180)
    {
        Hgspb();
        var entry = CityC.Entry("YH/entry");
        var game = CityC.Panel<TC_Game1_YinHua_HGSPB>(1, g =>
        {
            for (int i = 0; i < 5; i++) { g.fire_button.Add(CityC.Btn("YHP/f" + i)); Scene.Obj("YHP/f" + i + "/fire"); }
            g.degrees = Scene.Add<RectTransform>("YHP/bar");
            g.chatPos = Scene.Obj("YHP/chat").transform;
            g.thermometer = CityC.Btn("YHP/thermo");
        });
        var t = CityC.Issue<AT_IssueTask_YH_HGSPB>(3, 0, x => { x.entry_button = entry; x.tc_comp = game; x.finishTime = finishTime; });
        LevelScene.Load();
        CityC.TapEl(entry);
        CityC.Accept(t);
        return (t, game);
    }

    [Fact]
    public void StoveCompletesAtExactly38AndLocksOnTimeout()
    {
        var (t, game) = Stove();
        Assert.True(game.main.activeSelf);
        foreach (int i in new[] { 0, 1, 2, 3, 3 }) CityC.Press(game.fire_button[i]);
        Assert.Equal(80 + 170 * 38 / 60f, game.degrees.sizeDelta.y, 2);
        Assert.True(CityC.Collect(t));

        (t, game) = Stove(2);
        EngineLoop.Run(2.5f);
        Assert.True(CityC.Failed(t));
        CityC.Press(game.fire_button[0]);
        Assert.Equal(80 + 170 * 25 / 60f, game.degrees.sizeDelta.y, 2);
    }

    [Fact]
    public void PeanutVisitCounterAdvancesInTheSaveAndItem6CountsOnlyAtStage2()
    {
        foreach (int stage in new[] { 0, 2 })
        {
            Hgspb();
            var peanuts = Enumerable.Range(0, 3).Select(i => Scene.Obj("YP/peanut" + i).transform).ToList();
            peanuts.ForEach(p => p.gameObject.SetActive(false));
            var items = CityC.Items<AT_TaskItem_HGSPB>("YP", 7);
            var t = LevelScene.Task("YP", 11, LevelScene.Npc("YP/npc"), items, (AT_IssueTask_YPXD_HGSPB x) => { x.peanut6 = peanuts; x.itemComp = (AT_TaskItem_HGSPB)items[6]; });
            var level0 = LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0];
            level0.LevelInfo = "{\"gametimes\":" + stage + "}";
            LevelScene.Load();
            Assert.True(peanuts[stage].gameObject.activeSelf);
            Assert.Contains("\"gametimes\":" + (stage + 1) % 3, level0.LevelInfo);
            CityC.Accept(t);
            CityC.Tap(t, 0, 1, 2, 3, 4, 5, 6);
            Assert.Equal(stage == 2, CityC.Collect(t));
        }
    }

    [Fact]
    public void CamelAndSheepPicksCompleteOnTheRightOnesAndFailOnADecoy()
    {
        foreach (var (camel, pick) in new[] { (true, 4), (true, 2), (false, -1), (false, 5) })
        {
            CityC.Build("HYS");
            AT_IssueTask t = camel ? CityC.Issue<AT_IssueTask_MZLT_HYS>(2, 6) : CityC.Issue<AT_IssueTask_YMS_HYS>(3, 7);
            LevelScene.Load();
            CityC.Accept(t);
            if (pick >= 0) CityC.Tap(t, pick); else CityC.Tap(t, 0, 1, 2, 3, 4);
            if (pick == 4 || pick < 0) { Assert.True(CityC.Collect(t)); continue; }
            Assert.True(CityC.FailShown);
            CityC.FailOk();
            Assert.True(CityC.Failed(t));
        }
    }

    [Fact]
    public void StallStaysClosedUntilSlot9AndThenOnlyTheRightClothCompletes()
    {
        foreach (bool open in new[] { false, true })
        {
            CityC.Build("HYS");
            var chat = LevelScene.Element<ChatElement>("XJ/chat");
            var t = CityC.Issue<AT_IssueTask_XJDT_HYS>(4, 4, x =>
            {
                x.aTBaseMananger = LevelScene.AT; x.chatElement = chat;
                x.closCloth = Scene.Obj("XJ/closed"); x.openCloth = Scene.Obj("XJ/open"); x.bu = Scene.Obj("XJ/bu");
            });
            LevelScene.Data.BaseIDGetLevelData(12).SouvenirIsGet[9] = open;
            LevelScene.Load();
            Assert.Equal(open, t.ATelements[2].gameObject.activeSelf);
            if (!open) { Assert.False(t.ATelements[0].gameObject.activeSelf); continue; }
            CityC.Accept(t);
            CityC.Tap(t, 2);
            Assert.True(t.bu.activeSelf);
            Assert.True(CityC.Collect(t));
        }
    }

    [Fact]
    public void LampsMustAllBeLitAtTheCheckElseRetry()
    {
        CityC.Build("HYS");
        var t = CityC.Issue<AT_IssueTask_KSTT_HYS>(5, 6, x =>
        {
            x.lightIma = Enumerable.Range(0, 5).Select(i => Scene.Obj("KS/light" + i)).ToArray();
            x.unLightIma = Enumerable.Range(0, 5).Select(i => Scene.Obj("KS/dark" + i)).ToArray();
        });
        LevelScene.Load();
        CityC.Accept(t);
        CityC.Tap(t, 4, 0, 5);
        Assert.True(CityC.FailShown);
        CityC.FailOk();
        CityC.Again();
        EngineLoop.Run(3f);
        CityC.Tap(t, 4, 0, 2, 1, 3, 5);
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void InstrumentsCountPerKindInTheNpcText()
    {
        CityC.Build("HYS");
        var t = CityC.Issue<AT_IssueTask_SMYP_HYS>(6, 6);
        LevelScene.Load();
        CityC.Accept(t);
        CityC.Tap(t, 0, 2, 3);
        Assert.Contains("卡龙琴", LevelScene.Said<ATTriggerChatModel>());
        Assert.Contains("2/2", LevelScene.Said<ATTriggerChatModel>());
        CityC.Tap(t, 1, 4, 5);
        Assert.True(CityC.Collect(t));
    }

    [Fact]
    public void TsghmItemOpensGamePanel1()
    {
        CityC.Build("HYS");
        var game = CityC.Panel<BaseGamePanel>(1);
        var t = CityC.Issue<AT_IssueTask_TSGHM_HYS>(7, 1);
        LevelScene.Load();
        CityC.Accept(t);
        CityC.Tap(t, 0);
        Assert.True(game.main.activeSelf);
    }

    [Fact]
    public void CurtainAndTapGreenGamesSkipByAdAndCompleteOrFailOnRed()
    {
        CityC.Build("HYS");
        TC_Game4_TBE_HYS tbeGame = CityC.Panel<TC_Game4_TBE_HYS>(4, g => g.skipButton = CityC.Btn("P4/skip"));
        var tbe = CityC.Issue<AT_IssueTask_TBE_HYS>(8, 7, x =>
        {
            x.tc_TBE = tbeGame; x.person = Scene.Obj("TB/person");
            x.objs = new[] { Scene.Obj("TB/o0"), Scene.Obj("TB/o1") };
            x.selectedSpr = LevelScene.Sprites("sel", 5); x.startSpr = LevelScene.Sprites("st", 5);
        });
        tbeGame.aT_IssueTask_TBE_HYS = tbe;
        LevelScene.Load();
        CityC.Accept(tbe);
        Assert.True(tbeGame.skipButton.gameObject.activeSelf);
        tbeGame.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(CityC.Collect(tbe));

        foreach (bool red in new[] { false, true })
        {
            CityC.Build("HYS");
            var game = CityC.Panel<TC_Game3_YJSXD_HYS>(3, g => g.skipButton = CityC.Btn("P3/skip"));
            var t = CityC.Issue<AT_IssueTask_YJSXD_HYS, AT_TaskItem_YSJXD_HYS>(9, 3, x =>
            {
                x.tc_YJSXD = game; x.scoreObj = Scene.Obj("YJ/score"); x.score = Scene.Add<Text>("YJ/score/txt");
                x.redAndGreenSpr = LevelScene.Sprites("rg", 2);
            });
            game.aT_IssueTask_YJSXD_HYS = t;
            LevelScene.Load();
            CityC.Accept(t);
            AT_TaskItem_YSJXD_HYS Lit(int color) { return t.ATelements.Cast<AT_TaskItem_YSJXD_HYS>().FirstOrDefault(i => i.ElementContent.Box2D.enabled && i.colorIndex == color); }
            if (red)
            {
                Assert.True(EngineLoop.RunUntil(() => Lit(0) != null, 20f));
                CityC.TapEl(Lit(0).ElementContent);
                Assert.True(CityC.FailShown);
                CityC.FailOk();
                CityC.GiveUp();
                Assert.True(CityC.Failed(t));
                continue;
            }
            for (int n = 1; n <= 10; n++)
            {
                Assert.True(EngineLoop.RunUntil(() => Lit(1) != null, 30f));
                CityC.TapEl(Lit(1).ElementContent);
                if (CityC.FailShown) { CityC.FailOk(); CityC.Again(); n = 0; }
            }
            Assert.Equal("10", t.score.text);
            Assert.True(CityC.Collect(t));
        }
    }

    [Fact]
    public void LandladyKeyDropsOnTheThirdCactusTapHalfTheTimeElseFails()
    {
        foreach (int prop in new[] { 1, 0 })
        {
            CityC.Build("HYS");
            var xrz = LevelScene.Clickable("HT/cactus");
            var spine = Scene.Add<Spine.Unity.SkeletonAnimation>("HT/cactus/spine");
            var t = CityC.Issue<AT_IssueTask_HTMY_HYS, AT_TaskItem_HTMY_HYS>(10, 1, x =>
            {
                x.xrz = xrz; x.skeletonAnimation = spine; x.yaoshi = Scene.Obj("HT/key");
                x.objs = new[] { Scene.Obj("HT/prop0"), Scene.Obj("HT/prop1") };
                foreach (var o in x.objs) o.SetActive(false);
            });
            xrz.clickEvent = new UnityEngine.Events.UnityEvent();
            xrz.clickEvent.AddListener(t.ClickXRZ);
            LevelScene.Load();
            CityC.Accept(t);
            CityC.Tap(t, 0);
            Assert.Contains("钥匙放在", LevelScene.Said<NormalChatModel>());
            for (int n = 0; n < 3; n++)
            {
                int seed = 0;
                if (n == 2) { while (new System.Random(seed).Next(0, 2) != prop) seed++; UnityEngine.Random.InitState(seed); }
                CityC.TapEl(xrz);
                EngineLoop.Run(0.6f);
                Assert.Equal(n == 2, t.objs[prop].activeSelf);
            }
            Assert.Equal("animation", spine.AnimationState.GetCurrent(1).AnimationName);
            Assert.Equal(0, spine.timeScale);
            EngineLoop.Run(1.2f);
            Assert.Equal(prop == 1, t.yaoshi.activeSelf);
            if (prop == 1) { Assert.Contains("太好了", LevelScene.Said<NormalChatModel>()); CityC.Tap(t, 0); Assert.True(CityC.Collect(t)); continue; }
            Assert.True(CityC.FailShown);
            CityC.FailOk();
            Assert.True(CityC.Failed(t));
        }
    }
}
