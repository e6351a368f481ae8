using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Xunit;

/// <summary>Small builders shared by the DH/NMG/BELVEVO/YCL tests: NPC tasks, taps, popups, panels, ads.</summary>
public static class CityA
{
    public static T Issue<T>(string path, int slot, int items, Action<T> init = null) where T : AT_TaskBase
    {
        return LevelScene.Task(path, slot, LevelScene.Npc(path + "/npc"), LevelScene.Items(path, items), init);
    }

    public static T[] Items<T>(string path, int n) where T : IElmement
    {
        return Enumerable.Range(0, n).Select(i => LevelScene.Element<T>(path + "/item" + i)).ToArray();
    }

    public static void Tap(Component c, float wait = 0.5f)
    {
        if (c is IElmement e) LevelScene.Tap(e); else LevelScene.Tap(c);
        EngineLoop.Run(wait);
    }

    public static void Accept(AT_IssueTask t) { Tap(t.triggerEle); }

    public static void TapItems(AT_TaskBase t, params int[] idx) { foreach (var i in idx) Tap(t.ATelements[i]); }

    /// <summary>Takes the reward as a player does (NPC's panel, then the souvenir); true when the box holds it.</summary>
    public static bool Reward(AT_TaskBase t)
    {
        EngineLoop.Run(1.2f);
        if (t is AT_IssueTask issue) Tap(issue.triggerEle);
        Tap(t.finishElement, 0.3f);
        return LevelScene.Box.GetAchieveIsFinishAll(t.achievementID);
    }

    public static bool InBox(AT_TaskBase t) { return LevelScene.Box.GetIsAchieving(t.achievementID); }
    public static bool Ended(AT_IssueTask t) { return t.triggerEle.WMark.activeSelf; }

    public static bool FailShown { get { return LevelScene.Popups.GetChallangeFailTC_YJTc().main.activeSelf; } }
    public static bool AgainShown { get { return LevelScene.Popups.GetGameAgainTC_YJTc().main.activeSelf; } }
    public static bool SucShown { get { return LevelScene.Popups.GetChallangeSucTC_YJTc().main.activeSelf; } }
    public static void CloseFail() { LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.5f); }
    public static void Again() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_Again(); EngineLoop.Run(0.5f); }
    public static void GiveUp() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp(); EngineLoop.Run(0.5f); }
    public static void CloseSuc() { LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.5f); }

    /// <summary>A rewarded ad loaded and ready, as after the level's first ad request.</summary>
    public static void AdReady()
    {
        if (!UnityEngine.Object.FindObjectOfType<ADMgr>()) Scene.Add<ADMgr>("Managers");
        MonoSingleton<ADMgr>.Instance.LoadReward();
        EngineLoop.Run(0.2f);
    }

    /// <summary>A game panel T at its gameID in the level's panel list, with main/mask/close objects.</summary>
    public static T Panel<T>(string path, int id, Action<T> init = null) where T : BaseGamePanel
    {
        string p = "Canvas_UI/GamePanels/" + path;
        var panel = Scene.Add<T>(p, g =>
        {
            g.main = Scene.Obj(p + "/main");
            g.zhezhao = Scene.Obj(p + "/zhezhao");
            g.obj_Close = Scene.Add<Button>(p + "/main/close").gameObject;
            init?.Invoke(g);
        });
        var list = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>().gamePanels;
        while (list.Count < id) Panel<BaseGamePanel>("unused" + list.Count, list.Count);
        if (list.Count == id) list.Add(panel); else list[id] = panel;
        return panel;
    }

    /// <summary>TipsMgr with its canvas and bottom-tip prefabs; returns the tip's text.</summary>
    public static Text Tips()
    {
        Scene.Obj("prefabs").SetActive(false);
        Scene.Add<Canvas>("prefabs/TipsCanvas");
        Scene.Add<CanvasGroup>("prefabs/TipsFc/main");
        Scene.Add<Image>("prefabs/TipsFc/main/img");
        Scene.Add<Text>("prefabs/TipsFc/main/img/txt");
        var fc = Scene.Add<TipsFcService>("prefabs/TipsFc").gameObject;
        Scene.Add<TipsMgr>("TipsMgr", t => { t.tipsCanvasPref = Scene.Obj("prefabs/TipsCanvas"); t.tipsFcPref = fc; });
        return MonoSingleton<TipsMgr>.Instance.GetTipsFc().transform.Find("main/img/txt").GetComponent<Text>();
    }

    public static Button Btn(string path) { return Scene.Add<Button>(path); }
    public static Text Txt(string path) { return Scene.Add<Text>(path); }
    public static Image Img(string path) { return Scene.Add<Image>(path); }
    public static GameObject[] Objs(string path, int n) { return Enumerable.Range(0, n).Select(i => Scene.Obj(path + i)).ToArray(); }
    public static bool On(GameObject g) { return g.activeSelf; }
    public static bool On(Component c) { return c.gameObject.activeSelf; }

    /// <summary>A count-collect NPC task: accept, first item shows its count in the request, the rest complete it.</summary>
    public static void CountCollect<T>(string scene, int items, int first, string afterFirst) where T : AT_IssueTask
    {
        LevelScene.Build(scene);
        var t = Issue<T>("T", 0, items);
        LevelScene.Load();
        Accept(t);
        TapItems(t, first);
        Assert.Contains(afterFirst, LevelScene.Said<ATTriggerChatModel>().Replace("\n ", "").Replace("\n", ""));
        TapItems(t, Enumerable.Range(0, items).Where(i => i != first).ToArray());
        Assert.True(Reward(t));
    }

    /// <summary>The newest free bubble's text, line breaks dropped.</summary>
    public static string Bubble() { return LevelScene.Said<NormalChatModel>()?.Replace("\n", ""); }

    /// <summary>The DH level with its own AT manager (the guide already done unless told).</summary>
    public static LevelSceneMananger_DH DH(bool guideDone = true)
    {
        var level = LevelScene.Build<LevelSceneMananger_DH>("DH", init: l => l.aTMananger_DH = Scene.Add<ATBaseMananger_DH>("ATMgrDH"));
        var g = LevelScene.Data.localSaveStruct.NewGuideDataAsset;
        g.isEnterDHFirst = g.isEnterDHSecond = g.isEnterDHThird = guideDone;
        return level;
    }
}

public class CityDhNmgTests
{
    // ---------- DH ----------

    [Fact]
    public void DhTyTentOpensPanel0AcceptShows10sBubbleAndRewardStartsAllTasks()
    {
        var level = CityA.DH(false);
        var tent = LevelScene.Element<ChatElement>("Tent1").ElementContent;
        var panel = CityA.Panel<BaseGamePanel>("Tent1", 0);
        var ty = CityA.Issue<AT_IssueTask_TY_DH>("TY", 0, 1, t => { t.eleContent_zhangpang1 = tent; t.triggerChatStr = "帮帮我"; });
        var other = CityA.Issue<AT_IssueTask>("Other", 1, 1);
        LevelScene.AT.baseItems[1] = null;
        level.aTMananger_DH.baseItems[1] = other;
        LevelScene.Load();
        CityA.Tap(tent);
        Assert.True(CityA.On(panel.main) && level.isOpenTC_0);
        panel.CloseWindow();
        CityA.Accept(ty);
        EngineLoop.Run(8f);
        Assert.Equal("帮帮我<color=#8C1111>0/1</color>", LevelScene.Said<ATTriggerChatModel>());
        CityA.TapItems(ty, 0);
        Assert.False(other.triggerEle.TMark.activeSelf);
        Assert.True(CityA.Reward(ty));
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHFirst);
        Assert.True(other.triggerEle.TMark.activeSelf);
    }

    [Fact]
    public void DhSjGuideQuestCompletesAndHideChatFreesTheNpc()
    {
        CityA.DH(false);
        var sj = CityA.Issue<AT_IssueTask_SJ_DH>("SJ", 0, 2, t => t.triggerChatStr = "找");
        LevelScene.Load();
        sj.ClickTriggerTask();
        Assert.True(CityA.InBox(sj));
        sj.HideChat();
        CityA.TapItems(sj, 0, 1);
        Assert.True(CityA.Reward(sj));
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHFirst == false);
    }

    [Fact]
    public void DhFtppComplainsOnceBeforeGuideStep3()
    {
        var level = CityA.DH(false);
        var first = CityA.Issue<AT_IssueTask>("First", 0, 1);
        var ftpp = CityA.Issue<AT_Task_0_FTPP_DH>("FTPP", 1, 1);
        LevelScene.Load();
        CityA.Accept(first);
        CityA.Tap(ftpp.triggerEle);
        Assert.Equal("※哼！下次记得早点来找我！", LevelScene.Said<NormalChatModel>().Replace("\n", ""));
        Assert.True(level.isClickFTPP);
        ftpp.HideChat();
        EngineLoop.Run(3f);
        CityA.Tap(ftpp.triggerEle);
        Assert.Null(LevelScene.Said<NormalChatModel>());
        Assert.False(CityA.InBox(ftpp));
    }

    [Fact]
    public void DhYgbCandleWorksWhileActiveAndCloseLocksUntilRewardTaken()
    {
        CityA.DH();
        var tent = LevelScene.Element<ChatElement>("Tent2").ElementContent;
        var panel = CityA.Panel<TC_Game2_ZhangPeng2_DH>("Tent2", 1, p => p.lazhuButton = CityA.Btn("Canvas_UI/GamePanels/Tent2/main/lazhu"));
        var ygb = CityA.Issue<AT_IssueTask_YGB_DH>("YGB", 0, 1, t => { t.eleContent_zhangpang2 = tent; t.tC_Game1_ZhangPeng2_DH = panel; });
        LevelScene.Load();
        CityA.Tap(tent);
        Assert.True(CityA.On(panel.main));
        CityA.Accept(ygb);
        Assert.True(panel.lazhuButton.interactable);
        CityA.TapItems(ygb, 0);
        var close = panel.obj_Close.GetComponent<Button>();
        Assert.False(close.interactable);
        Assert.True(CityA.Reward(ygb));
        Assert.True(close.interactable);
    }

    [Fact]
    public void DhYgbTimeoutDisablesTheCandle()
    {
        CityA.DH();
        var panel = CityA.Panel<TC_Game2_ZhangPeng2_DH>("Tent2", 1, p => p.lazhuButton = CityA.Btn("Canvas_UI/GamePanels/Tent2/main/lazhu"));
        var ygb = CityA.Issue<AT_IssueTask_YGB_DH>("YGB", 0, 1, t => { t.eleContent_zhangpang2 = LevelScene.Element<ChatElement>("Tent2").ElementContent; t.tC_Game1_ZhangPeng2_DH = panel; t.finishTime = 2; });
        LevelScene.Load();
        CityA.Accept(ygb);
        EngineLoop.Run(2.5f);
        Assert.False(panel.lazhuButton.interactable);
        Assert.True(CityA.Ended(ygb));
    }

    [Fact]
    public void DhFssShowsTheStatueHeadAndLocksClose()
    {
        CityA.DH();
        var panel = CityA.Panel<TC_Game4_2_FengShaTa_DH>("FST", 4, p => p.diaoxiang_head = Scene.Obj("Canvas_UI/GamePanels/FST/main/head"));
        panel.diaoxiang_head.SetActive(false);
        var fss = CityA.Issue<AT_IssueTask_FSS_DH>("FSS", 0, 2, t => t.tC_Game4_2_FengShaTa_DH = panel);
        LevelScene.Load();
        CityA.Accept(fss);
        CityA.TapItems(fss, 0, 1);
        Assert.True(CityA.On(panel.diaoxiang_head));
        Assert.False(panel.obj_Close.GetComponent<Button>().interactable);
        Assert.True(CityA.Reward(fss));
        Assert.True(panel.obj_Close.GetComponent<Button>().interactable);
    }

    [Fact]
    public void DhQyxbCountsEachMaterial()
    {
        CityA.DH();
        var t = CityA.Issue<AT_IssueTask_QYXB_DH>("QYXB", 0, 3);
        LevelScene.Load();
        CityA.Accept(t);
        CityA.TapItems(t, 1);
        Assert.Contains("<color=#8C1111>1/1</color>、茉莉<color=#8C1111>0/1</color>", LevelScene.Said<ATTriggerChatModel>().Replace("\n", ""));
        CityA.TapItems(t, 0, 2);
        Assert.True(CityA.Reward(t));
    }

    private static TC_Game6_DengShen_DH Quiz(AT_IssueTask_PB_DH pb)
    {
        const string p = "Canvas_UI/GamePanels/DS/main/";
        Image[] Row(string r, int n) => Enumerable.Range(0, n).Select(i => { var im = CityA.Img(p + r + "/o" + i); CityA.Txt(p + r + "/o" + i + "/t"); return im; }).ToArray();
        return CityA.Panel<TC_Game6_DengShen_DH>("DS", 7, g =>
        {
            g.first_images = Row("r1", 3); g.second_images = Row("r2", 2); g.thirdly_images = Row("r3", 2);
            g.first_buttons = g.first_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g.second_buttons = g.second_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g.thirdly_buttons = g.thirdly_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g._texts = Enumerable.Range(0, 4).Select(i => CityA.Txt(p + "txt" + i)).ToArray();
            g.title = Scene.Obj(p + "title");
            g.FailTC = Scene.Obj(p + "fail");
            g.text_failTC = CityA.Txt(p + "fail/t");
            g.skipButton = CityA.Btn(p + "skip");
            g.aT_IssueTask_PB_DH = pb;
        });
    }

    [Fact]
    public void DhPbQuizRightPathCompletesAndWrongPathFails()
    {
        CityA.DH();
        var pb = CityA.Issue<AT_IssueTask_PB_DH>("PB", 0, 0);
        var pb2 = CityA.Issue<AT_IssueTask_PB_DH>("PB2", 1, 0);
        var quiz = Quiz(pb);
        LevelScene.AT.oncGameMaxTriggerCount = 2;
        LevelScene.Load();
        CityA.Accept(pb);
        Assert.True(CityA.On(quiz.main));
        quiz.Z_ClickFirstButton(2);
        Assert.False(quiz.first_buttons[0].interactable);
        EngineLoop.Run(0.6f);
        quiz.Z_ClickSecondButton(1);
        Assert.Equal("A. 长的漂亮的", quiz._texts[2].text);
        EngineLoop.Run(0.6f);
        quiz.Z_ClickThirdlyButton(0);
        Assert.True(CityA.SucShown);
        CityA.CloseSuc();
        Assert.True(CityA.Reward(pb));

        quiz.aT_IssueTask_PB_DH = pb2;
        CityA.Accept(pb2);
        quiz.Z_ClickFirstButton(0);
        quiz.Z_ClickSecondButton(0);
        quiz.Z_ClickThirdlyButton(1);
        Assert.Equal("哎呀呀，运动饮料我刚刚喝完了 sorry~", quiz.text_failTC.text);
        Assert.False(CityA.InBox(pb2));
        EngineLoop.Run(3.5f);
        Assert.False(CityA.On(quiz.main));
    }

    private static TC_Game5_ShenFanGouXiang_DH Lock(AT_TaskBase_SFGX_DH task)
    {
        const string p = "Canvas_UI/GamePanels/Lock/main/";
        return CityA.Panel<TC_Game5_ShenFanGouXiang_DH>("Lock", 5, g =>
        {
            g.nums1 = CityA.Objs(p + "a", 10); g.nums2 = CityA.Objs(p + "b", 10); g.nums3 = CityA.Objs(p + "c", 10); g.nums4 = CityA.Objs(p + "d", 10);
            g.password = new[] { 2, 0, 0, 1 };
            g.mima_buttons = Enumerable.Range(0, 4).Select(i => CityA.Btn(p + "btn" + i)).ToArray();
            g.skipButton = CityA.Btn(p + "skip");
            g.aT_TaskBase_SFGX_DH = task;
        });
    }

    [Fact]
    public void DhCodeLockOpensTheChestWithThePassword()
    {
        CityA.DH();
        var task = LevelScene.Task<AT_TaskBase_SFGX_DH>("SFGX", 0, null, new AT_TaskItem[0]);
        var game = Lock(task);
        var tip = CityA.Tips();
        LevelScene.Load();
        LevelScene.Level.Click_OpenGamePanel(5);
        game.Z_CopyNums();
        Assert.Equal("100000001", GUIUtility.systemCopyBuffer);
        EngineLoop.Run(1.2f);
        Assert.Equal("复制成功", tip.text);
        game.Z_ClickMiMa(0);
        game.Z_ClickMiMa(3);
        EngineLoop.Run(0.5f);
        Assert.False(CityA.SucShown);
        game.Z_ClickMiMa(0);
        Assert.True(CityA.On(game.nums1[2]) && !CityA.On(game.nums1[1]));
        EngineLoop.Run(0.5f);
        Assert.True(CityA.SucShown);
        Assert.False(game.mima_buttons[0].interactable);
        CityA.CloseSuc();
        EngineLoop.Run(1f);
        Assert.True(CityA.On(task.finishElement));
        Assert.True(CityA.Reward(task));
    }

    [Fact]
    public void DhAdSkipsTheCodeLockAndTheQuiz()
    {
        CityA.DH();
        var task = LevelScene.Task<AT_TaskBase_SFGX_DH>("SFGX", 0, null, new AT_TaskItem[0]);
        var game = Lock(task);
        LevelScene.Load();
        CityA.AdReady();
        LevelScene.Level.Click_OpenGamePanel(5);
        game.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(CityA.SucShown);
        CityA.CloseSuc();
        Assert.True(CityA.Reward(task));
    }

    [Fact]
    public void DhRewardLooksPopInWithTheirGlow()
    {
        CityA.DH();
        var jgsl = LevelScene.Element<AT_CollectElement_JGSL_DH>("JGSL", init: e => { e.sprites_guang = LevelScene.Sprites("g", 2); e.size_guang = 2; });
        var dfz = LevelScene.Element<AT_CollectElement_DFZ_DH>("DFZ", init: e => { e.sprites_guang = LevelScene.Sprites("g", 2); e.size_guang = 2; });
        LevelScene.Load();
        jgsl.Show();
        Assert.False(CityA.On(jgsl.MainObj) && jgsl.transform.Find("guang") != null);
        jgsl.isInit = true;
        jgsl.Show();
        dfz.Show();
        EngineLoop.Run(0.5f);
        Assert.Equal(0.2f, jgsl.ElementContent.transform.localScale.x, 3);
        Assert.NotNull(jgsl.transform.Find("guang_bg"));
        Assert.True(CityA.On(dfz.MainObj));
        Assert.NotNull(dfz.transform.Find("guang"));
    }

    // ---------- NMG ----------

    [Fact]
    public void NmgCoverTapStopsItsUvAndRevealsTheProp()
    {
        LevelScene.Build("NMG");
        var covers = Enumerable.Range(0, 3).Select(i => LevelScene.Element<ChatElement>("Game/cover" + i).ElementContent).ToArray();
        foreach (var c in covers) c.gameObject.AddComponent<HCUvPlay_Sprite>().uvs = LevelScene.Sprites("uv", 3);
        var props = CityA.Objs("Game/prop", 3).Select(o => o.transform).ToList();
        var game = Scene.Add<AT_Game_NMG>("Game", g =>
        {
            g.elementCotents = covers.ToList(); g.props = props.ToList();
            g.poss1 = Enumerable.Range(0, 3).Select(i => new Vector3(i, 0, 0)).ToList();
            g.poss2 = Enumerable.Range(0, 3).Select(i => new Vector3(i, 5, 0)).ToList();
        });
        LevelScene.Load();
        Assert.Equal(new[] { 0f, 1f, 2f }, game.props.Select(p => p.localPosition.x));
        CityA.Tap(covers[1], 0.6f);
        Assert.False(CityA.On(covers[1]));
        Assert.Equal(new Vector3(1, 5, 0), game.props[1].localPosition);
        Assert.Equal(0f, game.props[0].localPosition.y);
    }

    private static AT_IssueTask_BTJZ_NMG Btjz()
    {
        LevelScene.Build("NMG");
        return CityA.Issue<AT_IssueTask_BTJZ_NMG>("BTJZ", 0, 2, t =>
        {
            t.redPaper = Scene.Obj("BTJZ/paper");
            t.redPaper.SetActive(false);
            t.taskItems = CityA.Items<AT_TaskItem_NMG>("BTJZ/decoy", 2);
            t.taskItems[0].chatStr = "我不是鹰鹰";
        });
    }

    [Fact]
    public void NmgBtjzEagleThenFrogTwiceGivesTheRedPaper()
    {
        var t = Btjz();
        LevelScene.Load();
        CityA.Accept(t);
        CityA.TapItems(t, 1);
        Assert.False(CityA.On(t.redPaper));
        CityA.TapItems(t, 0);
        Assert.StartsWith("人家刚刚是拿了红纸", CityA.Bubble());
        CityA.Tap(t.taskItems[0], 2f);
        CityA.TapItems(t, 1);
        Assert.True(CityA.On(t.redPaper));
        EngineLoop.Run(2f);
        CityA.TapItems(t, 1);
        Assert.Equal("哥哥真棒！羞羞，还给你。", CityA.Bubble());
        Assert.False(CityA.On(t.redPaper));
        Assert.False(CityA.InBox(t) && t.triggerEle.QMark.activeSelf);
        EngineLoop.Run(2f);
        Assert.True(CityA.Reward(t));
    }

    [Fact]
    public void NmgBtjzDecoyBeforeTheEagleFailsTheTask()
    {
        var t = Btjz();
        LevelScene.Load();
        CityA.Accept(t);
        CityA.Tap(t.taskItems[0]);
        Assert.Equal("我不是鹰鹰", CityA.Bubble());
        Assert.True(CityA.FailShown);
        Assert.Equal("看清楚哪个才是“鹰鹰”哦~", LevelScene.Popups.GetChallangeFailTC_YJTc().txt_Info.text);
        Assert.False(CityA.InBox(t));
        CityA.TapItems(t, 0);
        Assert.NotEqual("人家刚刚是拿了红纸", CityA.Bubble());
    }

    private static AT_IssueTask_BYH_NMG Byh(int items)
    {
        LevelScene.Build("NMG");
        CityA.Items<AT_TaskItem>("BYH/others", 2);
        CityA.Objs("BYH/done/shoe", items).ToList().ForEach(o => o.SetActive(false));
        return CityA.Issue<AT_IssueTask_BYH_NMG>("BYH", 7, items, t => { t.completeItems = Scene.Obj("BYH/done").transform; t.others = Scene.Obj("BYH/others").transform; });
    }

    [Fact]
    public void NmgByhEachShoeRevealsTheNextAndADecoyFailsOnce()
    {
        var t = Byh(2);
        LevelScene.Load();
        CityA.Accept(t);
        CityA.TapItems(t, 1);
        Assert.True(CityA.On(t.completeItems.GetChild(0)) && !CityA.On(t.completeItems.GetChild(1)));
        CityA.TapItems(t, 0);
        Assert.True(CityA.Reward(t));
        CityA.Tap(t.others.GetChild(0));
        Assert.False(CityA.FailShown);

        t = Byh(1);
        LevelScene.Load();
        CityA.Accept(t);
        CityA.Tap(t.others.GetChild(1));
        Assert.True(CityA.FailShown);
        Assert.Equal("看清楚是这个样子吗？", CityA.Bubble());
        Assert.False(CityA.InBox(t));
    }

    [Fact]
    public void NmgMgwwRevealsTheNextPiecePerFind()
    {
        LevelScene.Build("NMG");
        CityA.Objs("MGWW/shown/p", 2).ToList().ForEach(o => o.SetActive(false));
        var t = CityA.Issue<AT_IssueTask_MGWW_NMG>("MGWW", 3, 2, m => m.items = Scene.Obj("MGWW/shown").transform);
        LevelScene.Load();
        CityA.Accept(t);
        CityA.TapItems(t, 1);
        Assert.True(CityA.On(t.items.GetChild(0)) && !CityA.On(t.items.GetChild(1)));
        CityA.TapItems(t, 0);
        Assert.True(CityA.Reward(t));
    }

    private static AT_IssueTask_HD_NMG Hd()
    {
        var t = CityA.Issue<AT_IssueTask_HD_NMG>("HD", 2, 10, h =>
        {
            h.wolf = Scene.Obj("HD/wolf");
            h.sheep_group = CityA.Items<AT_TaskItem>("HD/sheep", 20);
            h.triggerChatStr = "赶走狼";
        });
        foreach (var dog in t.ATelements)
        {
            Scene.Obj(PathOf(dog.transform) + "/a"); Scene.Obj(PathOf(dog.transform) + "/b");
            Scene.Add<Spine.Unity.SkeletonAnimation>(PathOf(dog.transform) + "/anim");
        }
        t.triggerEle.chatStr = "今天没有狼";
        return t;
    }

    private static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    [Fact]
    public void NmgHdFirstVisitOnlySavesThenTheWolfComesOrTheNpcJustChats()
    {
        LevelScene.Build("NMG");
        var t = Hd();
        LevelScene.Load();
        Assert.Contains("noFirstEntry", LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo);
        CityA.Accept(t);
        Assert.False(CityA.InBox(t));
        Assert.Equal("今天没有狼", CityA.Bubble());
    }

    [Fact]
    public void NmgHdTenDogsChaseTheSheepAndComplete()
    {
        int seed = 0;
        for (; ; seed++) { Random.InitState(seed); if (Random.Range(0, 3) == 2) break; }
        LevelScene.Build("NMG");
        LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"noFirstEntry\":\"true\"}";
        var t = Hd();
        Random.InitState(seed);
        LevelScene.Load();
        Assert.True(CityA.On(t.wolf));
        CityA.Accept(t);
        Assert.True(CityA.InBox(t));
        CityA.Tap(t.ATelements[0]);
        Assert.Equal("animation", t.ATelements[0].GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).AnimationName);
        CityA.Tap(t.ATelements[0], 1f);
        Assert.False(CityA.On(t.sheep_group[1]));
        Assert.True(CityA.On(t.sheep_group[2]));
        Assert.Equal("1/10", t.GetTaskCountInfo());
        for (int i = 1; i < 10; i++) CityA.Tap(t.ATelements[i], 0.1f);
        Assert.True(CityA.Reward(t));
    }

    [Fact]
    public void NmgCountCollectMgphAndMtqAndPlainLtgd()
    {
        CityA.CountCollect<AT_IssueTask_MGHP_NMG>("NMG", 5, 3, "刷子<color=#8C1111>1/1</color>");
        CityA.CountCollect<AT_IssueTask_MTQ_NMG>("NMG", 5, 3, "古筝<color=#8C1111>1/1</color>");
        CityA.CountCollect<AT_IssueTask_LTGD_NMG>("NMG", 2, 1, "1/2");
    }

    [Fact]
    public void NmgXmgbOldManMovesAsideThenTheDoorOpensTheYurt()
    {
        LevelScene.Build("NMG");
        var panel = CityA.Panel<TC_Game3_XiaoMengGuBao_NMG>("XMGB", 3);
        var t = CityA.Issue<AT_IssueTask_XMGB_NMG>("XMGB", 0, 2, x =>
        {
            x.oldMan = LevelScene.Element<AT_TaskItem_NMG>("XMGB/oldman", init: e => e.chatStr = "我让开");
            x.door = LevelScene.Element<AT_TaskItem_NMG>("XMGB/door", init: e => e.chatStr = "先问老爷爷");
            x.tc_comp = panel;
            x.isHideEleWhenFinish = true;
        });
        var chat = LevelScene.Element<ChatElement_Item_NMG>("XMGB/chat", init: c => c.chatStr = "你好");
        LevelScene.Load();
        CityA.Tap(chat);
        Assert.Equal("你好", CityA.Bubble());
        CityA.Tap(t.door, 2f);
        Assert.Equal("先问老爷爷", CityA.Bubble());
        Assert.False(CityA.On(panel.main));
        CityA.Tap(t.oldMan, 2f);
        Assert.Equal(new Vector3(3.7f, -7, 0), t.oldMan.transform.localPosition);
        Assert.Contains("isCanEntry", LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo);
        CityA.Tap(t.door);
        Assert.True(CityA.On(panel.main));
        CityA.Accept(t);
        Assert.True(CityA.On(t.ATelements[0].MainObj));
        CityA.TapItems(t, 0, 1);
        Assert.True(CityA.Reward(t));
    }
}
