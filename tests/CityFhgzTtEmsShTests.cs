using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Small builders the city tests share: an NPC task with items, accept, collect, popups, ads.</summary>
public static class City
{
    public static T Issue<T>(string path, int slot, int items, Action<T> init = null) where T : AT_TaskBase
    {
        var npc = LevelScene.Npc(path + "/npc");
        return LevelScene.Task(path, slot, npc, LevelScene.Items(path, items), init);
    }

    public static T Item<T>(string path) where T : IElmement { return LevelScene.Element<T>(path); }

    public static T[] Items<T>(string path, int n) where T : IElmement
    {
        return Enumerable.Range(0, n).Select(i => LevelScene.Element<T>(path + "/item" + i)).ToArray();
    }

    public static void Tap(Component c, float wait = 0.5f)
    {
        if (c is IElmement e) LevelScene.Tap(e); else LevelScene.Tap(c);
        EngineLoop.Run(wait);
    }

    public static void Accept(AT_IssueTask t) { Tap(t.triggerEle, 0.5f); }

    public static void TapItems(AT_TaskBase t, params int[] idx)
    {
        foreach (var i in idx) Tap(t.ATelements[i]);
    }

    /// <summary>Takes the reward as a player does (NPC's reward panel or the souvenir on the field); true when the box holds it.</summary>
    public static bool Reward(AT_TaskBase t)
    {
        EngineLoop.Run(1.2f);
        if (t is AT_IssueTask issue) Tap(issue.triggerEle, 0.5f);
        Tap(t.finishElement, 0.3f);
        return LevelScene.Box.GetAchieveIsFinishAll(t.achievementID);
    }

    public static bool InBox(AT_TaskBase t) { return LevelScene.Box.GetIsAchieving(t.achievementID); }

    public static bool FailShown { get { return LevelScene.Popups.GetChallangeFailTC_YJTc().main.activeSelf; } }
    public static bool AgainShown { get { return LevelScene.Popups.GetGameAgainTC_YJTc().main.activeSelf; } }
    public static bool SucShown { get { return LevelScene.Popups.GetChallangeSucTC_YJTc().main.activeSelf; } }
    public static void CloseFail() { LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.1f); }
    public static void Again() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_Again(); EngineLoop.Run(0.1f); }
    public static void GiveUp() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp(); EngineLoop.Run(0.1f); }
    public static void CloseSuc() { LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.1f); }

    /// <summary>A rewarded ad loaded and ready, as after the level's first ad request.</summary>
    public static void AdReady()
    {
        if (!UnityEngine.Object.FindObjectOfType<ADMgr>()) Scene.Add<ADMgr>("Managers");
        MonoSingleton<ADMgr>.Instance.LoadReward();
        EngineLoop.Run(0.2f);
    }

    /// <summary>A game panel T under the level's panel manager at its gameID, with main/mask/close objects.</summary>
    public static T Panel<T>(string path, int id, Action<T> init = null) where T : BaseGamePanel
    {
        var p = Scene.Add<T>("Canvas_UI/GamePanels/" + path, g =>
        {
            g.main = Scene.Obj("Canvas_UI/GamePanels/" + path + "/main");
            g.zhezhao = Scene.Obj("Canvas_UI/GamePanels/" + path + "/zhezhao");
            g.obj_Close = Scene.Add<Button>("Canvas_UI/GamePanels/" + path + "/main/close").gameObject;
            init?.Invoke(g);
        });
        var list = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>().gamePanels;
        while (list.Count < id) Panel<BaseGamePanel>("unused" + list.Count, list.Count);
        if (list.Count == id) list.Add(p); else list[id] = p;
        return p;
    }

    public static Button Button(string path) { return Scene.Add<Button>(path); }

    public static Button[] Buttons(string path, int n)
    {
        return Enumerable.Range(0, n).Select(i => Scene.Add<Button>(path + "/b" + i)).ToArray();
    }

    public static void Press(Button b, float wait = 0.1f) { EngineLoop.Click(b.gameObject); EngineLoop.Run(wait); }
}

public class CityFhgzTtEmsShTests
{
    [Fact]
    public void WL_PearlsInOrderCompleteAndAWrongOrderFails()
    {
        LevelScene.Build("TT");
        var t = City.Issue<AT_IssueTask_WL_TT>("WL", 3, 3);
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 0, 1, 2);
        Assert.True(City.Reward(t));

        LevelScene.Build("TT");
        t = City.Issue<AT_IssueTask_WL_TT>("WL", 3, 3);
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 0, 2);
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.False(City.InBox(t));
        Assert.Empty(EngineLoop.Exceptions);
    }

    static ElementContent Entry(string path) { return City.Item<IElmement>(path).ElementContent; }

    static T Sub<T>(string path, Action<T> init = null) where T : Component { return Scene.Add(path, init); }

    static (AT_IssueTask_DMCH_TT, AT_Game1_DMCH_TT) Dmch()
    {
        LevelScene.Build("TT");
        var t = City.Issue<AT_IssueTask_DMCH_TT>("DMCH", 1, 0, x => x.entryButton = Entry("DMCH/entry"));
        const string m = "Canvas_UI/GamePanels/DMCH/main/";
        var g = City.Panel<AT_Game1_DMCH_TT>("DMCH", 1, p =>
        {
            p.taskComp = t;
            p.point_btns = Enumerable.Range(0, 18).Select(i => { Scene.Obj(m + "h" + i + "/seed"); Scene.Add<Image>(m + "h" + i); return City.Button(m + "h" + i); }).ToList();
            p.tranform_lines = Enumerable.Range(0, 28).Select(i => Scene.Obj(m + "l" + i).transform).ToList();
            p.skip_button = Scene.Obj(m + "skip").transform;
        });
        LevelScene.Load();
        return (t, g);
    }

    [Fact]
    public void DMCH_RicePathOfAll18HolesCompletesARepeatFailsAndAnAdSkips()
    {
        var (t, g) = Dmch();
        City.Tap(t.entryButton);
        Assert.False(g.main.activeSelf);
        City.Accept(t);
        City.Tap(t.entryButton);
        Assert.True(g.main.activeSelf && g.skip_button.gameObject.activeSelf);
        City.Press(g.point_btns[0]);
        City.Press(g.point_btns[0]);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        Assert.False(g.point_btns[0].transform.GetChild(0).gameObject.activeSelf);
        foreach (var b in g.point_btns) City.Press(b);
        Assert.True(City.SucShown);
        EngineLoop.Run(2f);
        Assert.False(g.main.activeSelf);
        Assert.True(City.Reward(t));

        (t, g) = Dmch();
        City.Accept(t);
        City.Tap(t.entryButton);
        City.AdReady();
        g.OnClickSkipButton();
        EngineLoop.Run(0.5f);
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        Assert.True(City.Reward(t));
    }

    static Sprite[] Sp(int n) { return LevelScene.Sprites("sp", n); }
    static Transform Hidden(string path) { var o = Scene.Obj(path); o.SetActive(false); return o.transform; }

    [Fact]
    public void GHS_StoneRingPutBackInOrderShowsTheSouvenirTapsDuringAMoveWaitAndAnAdSkips()
    {
        for (int run = 0; run < 2; run++)
        {
            LevelScene.Build("TT");
            var t = LevelScene.Task<AT_BaseTask_GHS_TT>("GHS", 6, null, new AT_TaskItem[0], x => x.button = Entry("GHS/entry"));
            var g = City.Panel<AT_Game2_GHS_TT>("GHS", 2, p =>
            {
                p.taskComp = t;
                p.stones = City.Buttons("Canvas_UI/GamePanels/GHS/main/stones", 6).ToList();
                p.skip_button = Scene.Obj("Canvas_UI/GamePanels/GHS/main/skip").transform;
            });
            LevelScene.Load();
            City.Tap(t.button);
            Assert.True(g.main.activeSelf);
            var st = (System.Collections.Generic.List<int>)Scene.Get(g, "stroageOfIdxs");
            if (run == 1)
            {
                City.AdReady();
                g.OnClickSkipButton();
                EngineLoop.Run(0.5f);
            }
            else
            {
                City.Press(g.stones[3], 0.1f);
                City.Press(g.stones[3], 0.5f);
                Assert.Equal(3, (int)Scene.Get(g, "centerIdx"));
                City.Press(g.stones[3], 0.5f);
                for (int k = 1; k < 6; k++)
                {
                    if (st[k] == k) continue;
                    int from = st.IndexOf(k);
                    City.Press(g.stones[k], 0.5f);
                    for (int h = from - 1; h >= k; h--) City.Press(g.stones[st[h]], 0.5f);
                    City.Press(g.stones[k], 0.5f);
                }
            }
            Assert.True(City.SucShown);
            City.CloseSuc();
            Assert.True(City.Reward(t));
        }
    }

    [Fact]
    public void HCDMB_FiveRiceColoursCompleteWithTalliesInTheBubble()
    {
        LevelScene.Build("TT");
        var t = City.Issue<AT_IssueTask_HCDMB_TT>("HCDMB", 2, 5);
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 0, 1, 2, 3, 4);
        Assert.Contains("1/1", t.triggerChatStr);
        Assert.DoesNotContain("0/1", t.triggerChatStr);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void MB_ThreeMoreTalksToTheCarrierFindThePole()
    {
        LevelScene.Build("TT");
        var pole = Hidden("MB/pole");
        var t = City.Issue<AT_IssueTask_MB_TT>("MB", 10, 1, x => x.biandan = pole);
        LevelScene.Load();
        City.Accept(t);
        Assert.False(t.ATelements[0].ElementContent.Box2D.enabled);
        EngineLoop.Run(4f);
        City.Tap(t.triggerEle);
        for (int i = 0; i < 3; i++) City.Tap(t.triggerEle, 2.2f);
        Assert.True(pole.gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void NXT_InsectsAndButterfliesFeedTheBirdAndTheSheepRevealsItsBasin()
    {
        LevelScene.Build("TT");
        var sheep = City.Item<ChatElement_TT>("NXT/sheep");
        sheep.chatStr = "咩";
        Scene.Obj("NXT/sheep/body");
        var skel = Scene.Add<Spine.Unity.SkeletonAnimation>("NXT/sheep/skel");
        var ken = Hidden("NXT/ken");
        var t = City.Issue<AT_IssueTask_NXT_TT>("NXT", 4, 11, x => { x.sheep = sheep; x.ken = ken; });
        LevelScene.Load();
        City.Tap(sheep);
        Assert.Equal("animation", skel.AnimationName);
        EngineLoop.Run(1.2f);
        Assert.True(ken.gameObject.activeSelf);
        City.Accept(t);
        City.TapItems(t, Enumerable.Range(0, 11).ToArray());
        Assert.Contains("8/8", t.triggerChatStr);
        Assert.True(City.Reward(t));
    }

    static (AT_IssueTask_XQ_TT, TC_Game0_XiuQiu_TT) Xq()
    {
        LevelScene.Build("TT");
        var g = City.Panel<TC_Game0_XiuQiu_TT>("XQ", 0, p =>
        {
            p.lines = Enumerable.Range(0, 3).Select(i => Scene.Obj("Canvas_UI/GamePanels/XQ/main/line" + i).transform).ToList();
            p.click_btn = City.Button("Canvas_UI/GamePanels/XQ/main/throw");
            p.ball = Scene.Add<Animation>("Canvas_UI/GamePanels/XQ/main/ball");
            p.rightMan = 1;
        });
        var t = City.Issue<AT_IssueTask_XQ_TT>("XQ", 5, 0, x => { x.entryButton = Entry("XQ/entry"); x.tc_comp = g; });
        LevelScene.Load();
        return (t, g);
    }

    [Fact]
    public void XQ_BallThrownAtTheRightSuitorCompletesAMissRetriesOrFails()
    {
        var (t, g) = Xq();
        City.Accept(t);
        City.Tap(t.entryButton);
        Assert.True(g.main.activeSelf);
        EngineLoop.RunUntil(() => g.lines[2].gameObject.activeSelf, 3f);
        City.Press(g.click_btn);
        City.Press(g.click_btn);
        Assert.Equal("ball3", g.ball.playingClip);
        EngineLoop.Run(1f);
        City.CloseFail();
        City.Again();
        EngineLoop.RunUntil(() => g.lines[1].gameObject.activeSelf, 3f);
        City.Press(g.click_btn, 1.1f);
        Assert.False(g.obj_Close.GetComponent<Button>().interactable);
        Assert.True(City.Reward(t));
        Assert.True(g.obj_Close.GetComponent<Button>().interactable);

        (t, g) = Xq();
        City.Accept(t);
        City.Tap(t.entryButton);
        EngineLoop.RunUntil(() => g.lines[0].gameObject.activeSelf, 3f);
        City.Press(g.click_btn, 1.1f);
        City.CloseFail();
        City.GiveUp();
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void YSHS_ChickenRevealsAnItemTheButtonItsChildAndTheFindsComplete()
    {
        LevelScene.Build("TT");
        var chicken = City.Item<ChatElement_TT>("YSHS/chicken");
        chicken.chatStr = "咯咯";
        var btn = Entry("YSHS/btn");
        var inner = Hidden("YSHS/btn/content/egg");
        var t = City.Issue<AT_IssueTask_YSHS_TT>("YSHS", 7, 3, x => { x.chicken = chicken; x.button = btn; });
        t.ATelements[2].gameObject.SetActive(false);
        LevelScene.Load();
        City.Tap(chicken);
        Assert.True(t.ATelements[2].gameObject.activeSelf);
        City.Tap(btn);
        Assert.True(inner.gameObject.activeSelf && !btn.Box2D.enabled);
        City.Accept(t);
        City.TapItems(t, 0, 1, 2);
        Assert.True(City.Reward(t));
    }

    static AT_IssueTask_ZJ_TT Zj()
    {
        LevelScene.Build("TT");
        City.Item<AT_TaskItem>("ZJ/others/dog");
        var t = City.Issue<AT_IssueTask_ZJ_TT>("ZJ", 8, 4, x => { x.otherDogs = Scene.Obj("ZJ/others").transform; x.normalSps = Sp(4).ToList(); x.specialSps = Sp(4).ToList(); });
        LevelScene.Load();
        City.Accept(t);
        return t;
    }

    [Fact]
    public void ZJ_DogsAskedInOrderReturnTheTasselAWrongDogFails()
    {
        var t = Zj();
        City.TapItems(t, 0, 1, 2, 3);
        EngineLoop.Run(2f);
        Assert.True(City.Reward(t));

        t = Zj();
        City.TapItems(t, 2);
        EngineLoop.Run(2f);
        City.CloseFail();
        Assert.False(City.InBox(t));

        t = Zj();
        City.Tap(Scene.Obj("ZJ/others/dog").GetComponent<AT_TaskItem>(), 2f);
        City.CloseFail();
        Assert.False(City.InBox(t));
    }

    static AT_IssueTask_ZZBX_TT Zzbx()
    {
        LevelScene.Build("TT");
        var wrong = City.Item<AT_TaskItem_TT>("ZZBX/wrong");
        var tapes = new[] { Hidden("ZZBX/board/0"), Hidden("ZZBX/board/1") }.ToList();
        var t = City.Issue<AT_IssueTask_ZZBX_TT>("ZZBX", 13, 2, x => { x.othertapes = new[] { wrong }.ToList(); x.tapes = tapes; });
        LevelScene.Load();
        City.Accept(t);
        return t;
    }

    [Fact]
    public void ZZBX_RightTapesFillTheBoardAWrongTapeFails()
    {
        var t = Zzbx();
        City.TapItems(t, 0);
        Assert.True(t.tapes[0].gameObject.activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));

        t = Zzbx();
        City.Tap(t.othertapes[0]);
        City.CloseFail();
        Assert.False(City.InBox(t));
    }

    static AT_IssueTask_ZZTG_TT Zztg()
    {
        LevelScene.Build("TT");
        var men = City.Items<AT_TaskItem>("ZZTG/men", 4).ToList();
        var women = City.Items<AT_TaskItem>("ZZTG/women", 3).ToList();
        var t = City.Issue<AT_IssueTask_ZZTG_TT>("ZZTG", 9, 0, x => { x.mans = men; x.womans = women; });
        LevelScene.Load();
        City.Accept(t);
        return t;
    }

    [Fact]
    public void ZZTG_MenPickedInSongOrderCompleteAWrongManRetriesOrFails()
    {
        var t = Zztg();
        City.Tap(t.mans[1], 2.2f);
        City.CloseFail();
        City.Again();
        for (int i = 0; i < 4; i++) City.Tap(t.mans[i], 2.2f);
        Assert.True(City.Reward(t));

        t = Zztg();
        City.Tap(t.mans[0], 2.2f);
        City.Tap(t.mans[2]);
        City.CloseFail();
        City.GiveUp();
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void ZZWW_FourPairsThenTheOddCardCompleteOnce()
    {
        LevelScene.Build("TT");
        var t = City.Issue<AT_IssueTask_ZZWW_TT>("ZZWW", 11, 9, x => x.sps = Sp(6).ToList());
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 0, 1);
        EngineLoop.Run(1f);
        Assert.Equal(t.sps[0], t.ATelements[1].ElementSprite);
        City.TapItems(t, 0, 0, 4, 1, 5, 2, 6, 3, 7, 8);
        Assert.True(City.Reward(t));
        City.TapItems(t, 8);
        EngineLoop.Run(1f);
        Assert.Equal(Vector3.zero, t.triggerEle.QMark.transform.localScale);
    }
}
