/*
 * Tests for the TT, EMS, SH and FHGZ levels, each of which builds a level, wires a task and any
 * game panel before LevelScene.Load, then drives it with taps, button presses, ads and simulated
 * time. Most tests check a right path, a wrong path and, where there is one, an ad skip, often by
 * rebuilding the level several times in one test. Local builders (Dmch, Xq, Zj, Zzbx, Zztg, Czth,
 * Game, Xjjz, Xmm, Hb, Fhdx) keep that wiring in one place. Outcomes are read from City (success,
 * fail, reward, box) and, for some private game state, read by name through Scene.Get.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityFhgzTtEmsShTests
{
    [Fact]
    public void WL_PearlsInOrderCompleteAndAWrongOrderFails()
    {
        // Items tapped 0, 1, 2 in order complete. Tapping 0 then 2 skips 1 and shows the fail
        // window, and after closing it the task has left the box and the loop recorded no
        // exceptions.
        var t = City.Accepted<AT_IssueTask_WL_TT>("TT", "WL", 3, 3);
        City.TapItems(t, 0, 1, 2);
        Assert.True(City.Reward(t));

        t = City.Accepted<AT_IssueTask_WL_TT>("TT", "WL", 3, 3);
        City.TapItems(t, 0, 2);
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.False(City.InBox(t));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Builds a TT DMCH task with an entry button and its game panel of 18 hole buttons, each with
    /// a "seed" child and an Image, plus 28 line transforms and a skip transform. It loads the
    /// level and returns both.
    /// </summary>
    static (AT_IssueTask_DMCH_TT, AT_Game1_DMCH_TT) Dmch()
    {
        LevelScene.Build("TT");
        var t = City.Issue<AT_IssueTask_DMCH_TT>("DMCH", 1, 0, x => x.entryButton = City.Entry("DMCH/entry"));
        const string m = "Canvas_UI/GamePanels/DMCH/main/";
        var g = City.Panel<AT_Game1_DMCH_TT>("DMCH", 1, p =>
        {
            p.taskComp = t;
            p.point_btns = Enumerable.Range(0, 18).Select(i => { Scene.Obj(m + "h" + i + "/seed"); Scene.Add<Image>(m + "h" + i); return City.Btn(m + "h" + i); }).ToList();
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
        // The entry does nothing before accept. After accept it opens the panel with the skip
        // button shown.
        City.Tap(t.entryButton);
        Assert.False(g.main.activeSelf);
        City.Accept(t);
        City.Tap(t.entryButton);
        Assert.True(g.main.activeSelf && g.skip_button.gameObject.activeSelf);
        // Pressing hole 0 twice fails. After Again the first hole's seed child is hidden again, so
        // the board was reset. Pressing all 18 holes once each in index order then succeeds, and
        // the panel closes within two seconds.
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

    /// <summary>
    /// Sp returns n sprites, and Hidden creates an object, turns it off and returns its transform.
    /// </summary>
    static Sprite[] Sp(int n) { return LevelScene.Sprites("sp", n); }
    static Transform Hidden(string path) { var o = Scene.Obj(path); o.SetActive(false); return o.transform; }

    [Fact]
    public void GHS_StoneRingPutBackInOrderShowsTheSouvenirTapsDuringAMoveWaitAndAnAdSkips()
    {
        // Run 0 solves the stone ring by hand and run 1 uses the ad skip. Both must end in success
        // and a reward.
        for (int run = 0; run < 2; run++)
        {
            LevelScene.Build("TT");
            var t = LevelScene.Task<AT_BaseTask_GHS_TT>("GHS", 6, null, new AT_TaskItem[0], x => x.button = City.Entry("GHS/entry"));
            var g = City.Panel<AT_Game2_GHS_TT>("GHS", 2, p =>
            {
                p.taskComp = t;
                p.stones = City.Buttons("Canvas_UI/GamePanels/GHS/main/stones", 6).ToList();
                p.skip_button = Scene.Obj("Canvas_UI/GamePanels/GHS/main/skip").transform;
            });
            LevelScene.Load();
            City.Tap(t.button);
            Assert.True(g.main.activeSelf);
            // st is the panel's own stroageOfIdxs list read by reflection, so it reflects each
            // press as the loop below reads it.
            var st = (System.Collections.Generic.List<int>)Scene.Get(g, "stroageOfIdxs");
            if (run == 1)
            {
                City.AdReady();
                g.OnClickSkipButton();
                EngineLoop.Run(0.5f);
            }
            else
            {
                // Stone 3 is pressed three times with waits, and after the second press centerIdx
                // reads 3.
                City.Press(g.stones[3], 0.1f);
                City.Press(g.stones[3], 0.5f);
                Assert.Equal(3, (int)Scene.Get(g, "centerIdx"));
                City.Press(g.stones[3], 0.5f);
                // For each slot k from 1 to 5 that does not already hold stone k, stone k is
                // pressed, then each stone between it and slot k from nearer to farther, then
                // stone k again. Example: st = [0, 2, 3, 1, 4, 5], k = 1, from = 3, presses stones
                // 1, 3, 2, 1.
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
        // Five rice items in slot 2; after all five the bubble shows 1/1 tallies and no 0/1 left.
        var t = City.Accepted<AT_IssueTask_HCDMB_TT>("TT", "HCDMB", 2, 5);
        City.TapItems(t, 0, 1, 2, 3, 4);
        Assert.Contains("1/1", t.triggerChatStr);
        Assert.DoesNotContain("0/1", t.triggerChatStr);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void MB_ThreeMoreTalksToTheCarrierFindThePole()
    {
        LevelScene.Build("TT");
        // The pole starts hidden. After accept the first element's collider is off, so only the
        // trigger NPC can be tapped.
        var pole = Hidden("MB/pole");
        var t = City.Issue<AT_IssueTask_MB_TT>("MB", 10, 1, x => x.biandan = pole);
        City.LoadAccept(t);
        Assert.False(t.ATelements[0].ElementContent.Box2D.enabled);
        EngineLoop.Run(4f);
        City.Tap(t.triggerEle);
        // After a four-second wait, one tap and three more taps 2.2 seconds apart reveal the pole
        // and complete the task.
        for (int i = 0; i < 3; i++) City.Tap(t.triggerEle, 2.2f);
        Assert.True(pole.gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void NXT_InsectsAndButterfliesFeedTheBirdAndTheSheepRevealsItsBasin()
    {
        LevelScene.Build("TT");
        // The sheep is a separate chat item with a body and a SkeletonAnimation child. Tapping it
        // before accept plays "animation", and after 1.2 seconds the hidden ken object appears.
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
        // All eleven items are tapped, and the bubble is expected to hold an 8/8 tally among its
        // counts.
        City.TapItems(t, Enumerable.Range(0, 11).ToArray());
        Assert.Contains("8/8", t.triggerChatStr);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the XQ throw panel with three lines, a throw button, a ball Animation and rightMan 1,
    /// and a TT task in slot 5 that opens it from an entry button.
    /// </summary>
    static (AT_IssueTask_XQ_TT, TC_Game0_XiuQiu_TT) Xq()
    {
        LevelScene.Build("TT");
        var g = City.Panel<TC_Game0_XiuQiu_TT>("XQ", 0, p =>
        {
            p.lines = Enumerable.Range(0, 3).Select(i => Scene.Obj("Canvas_UI/GamePanels/XQ/main/line" + i).transform).ToList();
            p.click_btn = City.Btn("Canvas_UI/GamePanels/XQ/main/throw");
            p.ball = Scene.Add<Animation>("Canvas_UI/GamePanels/XQ/main/ball");
            p.rightMan = 1;
        });
        var t = City.Issue<AT_IssueTask_XQ_TT>("XQ", 5, 0, x => { x.entryButton = City.Entry("XQ/entry"); x.tc_comp = g; });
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
        // The panel's close button stays locked while the reward is pending and unlocks after it.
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
        var btn = City.Entry("YSHS/btn");
        var inner = Hidden("YSHS/btn/content/egg");
        var t = City.Issue<AT_IssueTask_YSHS_TT>("YSHS", 7, 3, x => { x.chicken = chicken; x.button = btn; });
        // The third task element starts inactive. Tapping the chicken before accept turns it on,
        // and tapping the button shows its inner egg and turns off the button's collider.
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

    /// <summary>
    /// Builds the ZJ task in slot 8 with four items, four normal and four special sprites, and one
    /// extra dog under otherDogs, then loads and accepts it.
    /// </summary>
    static AT_IssueTask_ZJ_TT Zj()
    {
        LevelScene.Build("TT");
        City.Item<AT_TaskItem>("ZJ/others/dog");
        var t = City.Issue<AT_IssueTask_ZJ_TT>("ZJ", 8, 4, x => { x.otherDogs = Scene.Obj("ZJ/others").transform; x.normalSps = Sp(4).ToList(); x.specialSps = Sp(4).ToList(); });
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void ZJ_DogsAskedInOrderReturnTheTasselAWrongDogFails()
    {
        var t = Zj();
        // Asking dogs 0 to 3 in order completes. Starting at dog 2 fails, and tapping the extra
        // dog also fails. Each fail drops the task once the window closes.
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

    /// <summary>
    /// Builds the ZZBX task with two hidden board tapes and one wrong tape item in othertapes, then
    /// loads and accepts it.
    /// </summary>
    static AT_IssueTask_ZZBX_TT Zzbx()
    {
        LevelScene.Build("TT");
        var wrong = City.Item<AT_TaskItem_TT>("ZZBX/wrong");
        var tapes = new[] { Hidden("ZZBX/board/0"), Hidden("ZZBX/board/1") }.ToList();
        var t = City.Issue<AT_IssueTask_ZZBX_TT>("ZZBX", 13, 2, x => { x.othertapes = new[] { wrong }.ToList(); x.tapes = tapes; });
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void ZZBX_RightTapesFillTheBoardAWrongTapeFails()
    {
        var t = Zzbx();
        // Each right find turns on its board tape in order. Tapping the wrong tape fails and drops
        // the task.
        City.TapItems(t, 0);
        Assert.True(t.tapes[0].gameObject.activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));

        t = Zzbx();
        City.Tap(t.othertapes[0]);
        City.CloseFail();
        Assert.False(City.InBox(t));
    }

    /// <summary>
    /// Builds the ZZTG task in slot 9 with four men and three women items and no counted items,
    /// then loads and accepts it.
    /// </summary>
    static AT_IssueTask_ZZTG_TT Zztg()
    {
        LevelScene.Build("TT");
        var men = City.Items<AT_TaskItem>("ZZTG/men", 4).ToList();
        var women = City.Items<AT_TaskItem>("ZZTG/women", 3).ToList();
        var t = City.Issue<AT_IssueTask_ZZTG_TT>("ZZTG", 9, 0, x => { x.mans = men; x.womans = women; });
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void ZZTG_MenPickedInSongOrderCompleteAWrongManRetriesOrFails()
    {
        var t = Zztg();
        // Man 1 first fails, and Again allows a retry; men 0 to 3 in order then complete. In the
        // second build, man 2 after man 0 fails, and GiveUp drops the task.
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
        var t = City.Accepted<AT_IssueTask_ZZWW_TT>("TT", "ZZWW", 11, 9, x => x.sps = Sp(6).ToList());
        // Tapping 0 then 1 is a mismatch, and after one second element 1 shows sps[0].
        City.TapItems(t, 0, 1);
        EngineLoop.Run(1f);
        Assert.Equal(t.sps[0], t.ATelements[1].ElementSprite);
        // The pairs are i and i + 4 for i from 0 to 3, and card 8 is tapped last. After the reward
        // another tap on 8 leaves the QMark at scale zero, so the task does not restart.
        City.TapItems(t, 0, 0, 4, 1, 5, 2, 6, 3, 7, 8);
        Assert.True(City.Reward(t));
        City.TapItems(t, 8);
        EngineLoop.Run(1f);
        Assert.Equal(Vector3.zero, t.triggerEle.QMark.transform.localScale);
    }

    // ---- EMS ----

    [Fact]
    public void SFPX_BuddhaLightTappedWhileShownGivesTheSouvenir()
    {
        LevelScene.Build("EMS");
        City.Audio<AudioDataSource_EMS>("Foguang_Show_EMS");
        var light = Scene.Obj("SFPX/light");
        var btn = City.Entry("SFPX/btn");
        light.SetActive(false);
        btn.gameObject.SetActive(false);
        var t = LevelScene.Task<AT_BaseTask_SFPX_EMS>("SFPX", 3, null, new AT_TaskItem[0], x => { x.buddhaLight = light; x.button = btn; });
        LevelScene.Load();
        // The button is waited on for up to 61 seconds until it is active in the hierarchy.
        // Tapping it hides the light and finishes achievement 3 in the box.
        Assert.True(EngineLoop.RunUntil(() => btn.gameObject.activeInHierarchy, 61f));
        City.Tap(btn);
        Assert.False(light.activeSelf);
        Assert.True(LevelScene.Box.GetAchieveIsFinishAll(3));
    }

    [Fact]
    public void CBFX_CushionsFoundShowOneByOneAndTheRewardSetsTheHall()
    {
        LevelScene.Build("EMS");
        var cushions = new[] { Hidden("CBFX/p0").gameObject, Hidden("CBFX/p1").gameObject };
        var anims = Hidden("CBFX/anim").gameObject;
        var normal = Scene.Add<SpriteRenderer>("CBFX/normal");
        // Each find turns on the next cushion in order. The reward turns on anims and disables
        // each renderer in normals.
        var t = City.Issue<AT_IssueTask_CBFX_EMS>("CBFX", 0, 2, x => { x.putuans = cushions; x.anims = anims; x.normals = new[] { normal }; });
        City.LoadAccept(t);
        City.TapItems(t, 0);
        Assert.True(cushions[0].activeSelf && !cushions[1].activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));
        Assert.True(anims.activeSelf && !normal.enabled);
    }

    /// <summary>
    /// Builds the CZTH task in slot 4 with a tray holding a "full" and a hidden "pour" child, four
    /// glasses and four items, then loads and accepts it.
    /// </summary>
    static AT_IssueTask_CZTH_EMS Czth()
    {
        LevelScene.Build("EMS");
        Scene.Obj("CZTH/tray/full");
        Hidden("CZTH/tray/pour");
        var items = City.Items<AT_TaskItem_EMS>("CZTH", 4);
        var t = LevelScene.Task<AT_IssueTask_CZTH_EMS>("CZTH", 4, LevelScene.Npc("CZTH/npc"), items, x =>
        {
            x.aniObj = Scene.Obj("CZTH/tray").transform;
            x.glasses = Enumerable.Range(0, 4).Select(i => Scene.Obj("CZTH/g" + i).transform).ToArray();
        });
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void CZTH_TeaPouredOnEachTeaCueCompletesAMissedOrWrongCueFails()
    {
        var t = Czth();
        // randomArray is the task's private cue order: 0 means tap now and 1 means do not. Each of
        // six cues either taps item i % 4 twice or waits, then runs until idx passes i or the game
        // is over, with a four-second limit.
        var order = (int[])Scene.Get(t, "randomArray");
        for (int i = 0; i < 6; i++)
        {
            if (order[i] == 0) City.TapItems(t, i % 4, i % 4);
            EngineLoop.RunUntil(() => (int)Scene.Get(t, "idx") > i || (bool)Scene.Get(t, "isGameover"), 4f);
        }
        Assert.True(City.Reward(t));

        t = Czth();
        // If the first cue is 1, tapping is the wrong move. Otherwise waiting three seconds misses
        // the cue. Either way the task must leave the box.
        if (((int[])Scene.Get(t, "randomArray"))[0] == 1) City.TapItems(t, 0);
        else EngineLoop.Run(3f);
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void FJQB_EntryOpensTheLatticeGameUntilDoneAndTheRewardArmsTheSwitch()
    {
        LevelScene.Build("EMS");
        var entry = City.Entry("FJQB/entry");
        var sw = City.Entry("FJQB/switch");
        var lattice = Scene.Obj("FJQB/frame/lattice").transform;
        var t = LevelScene.Task<AT_IssueTask_FJQB_EMS>("FJQB", 5, null, new AT_TaskItem[0], x => { x.elementContent = entry; x.latticeSwitch = sw; x.lattice = lattice; });
        var panel = City.Panel<BaseGamePanel>("FJQB", 1);
        LevelScene.Load();
        // The lattice's parent starts inactive. The entry opens panel 1 only until the task is
        // completed, and afterwards tapping it no longer opens the panel.
        Assert.False(lattice.parent.gameObject.activeSelf);
        City.Tap(entry);
        Assert.True(panel.main.activeSelf);
        panel.CloseWindow();
        t.CompleteTask();
        EngineLoop.Run(0.5f);
        City.Tap(entry);
        Assert.False(panel.main.activeSelf);
        t.finishElement.Show();   // the lattice panel (not in the project) hands out the souvenir
        Assert.True(City.Reward(t));
        // The lattice frame is turned on so the switch can act. One tap sets the lattice's local y
        // to 0.6.
        lattice.parent.gameObject.SetActive(true);
        City.Tap(sw);
        Assert.Equal(0.6f, lattice.localPosition.y, 3);
    }

    [Fact]
    public void HGQ_FourSedanPartsCompleteAndTheRewardShowsTheSedan()
    {
        LevelScene.Build("EMS");
        var sedan = Hidden("HGQ/sedan").gameObject;
        // The sedan starts hidden. Four part finds remove every 0/1 from the bubble, and the
        // reward shows the sedan.
        var t = City.Issue<AT_IssueTask_HGQ_EMS>("HGQ", 1, 4, x => x.huaganqiao = sedan);
        City.LoadAccept(t);
        City.TapItems(t, 0, 1, 2, 3);
        Assert.DoesNotContain("0/1", t.triggerChatStr);
        Assert.True(City.Reward(t));
        Assert.True(sedan.activeSelf);
    }

    [Fact]
    public void JGJ_CoveredItemsNeedThreeShakesBeforeTheyCount()
    {
        LevelScene.Build("EMS");
        var items = City.Items<AT_TaskItem_EMS>("JGJ", 4);
        // Each item gets an "a" and a "cover" child before load. Tapping item 0 before accept does
        // not count it.
        foreach (var i in items) { Scene.Obj(City.PathOf(i) + "/a"); Scene.Obj(City.PathOf(i) + "/cover"); }
        var t = LevelScene.Task<AT_IssueTask_JGJ_EMS>("JGJ", 2, LevelScene.Npc("JGJ/npc"), items);
        LevelScene.Load();
        City.TapItems(t, 0);
        EngineLoop.Run(1f);
        City.Accept(t);
        City.TapItems(t, 1);
        foreach (var i in new[] { 0, 2, 3 })
        {
            // Items 0, 2 and 3 each take three taps 1.3 seconds apart, after which their third
            // child is off and a further tap counts them. Item 1 counts on its first tap.
            for (int k = 0; k < 3; k++) City.Tap(t.ATelements[i], 1.3f);
            Assert.False(t.ATelements[i].transform.GetChild(2).gameObject.activeSelf);
            City.TapItems(t, i);
        }
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void LHD_LampsAllLitByNeighbourTogglesComplete()
    {
        LevelScene.Build("EMS");
        var items = City.Items<AT_TaskItem>("LHD/lamps", 3);
        // Each lamp gets an inactive "light" SpriteRenderer child. Tapping lamp 1 turns on lamp
        // 0's light and leaves lamp 1 off, then tapping lamp 0 lights all three and completes.
        foreach (var i in items) Scene.Add<SpriteRenderer>(City.PathOf(i) + "/light").gameObject.SetActive(false);
        var t = LevelScene.Task<AT_IssueTask_LHD_EMS>("LHD", 2, LevelScene.Npc("LHD/npc"), items, x => x.lights = Scene.Obj("LHD/lamps").transform);
        City.LoadAccept(t);
        City.TapItems(t, 1);
        Assert.True(items[0].transform.GetChild(1).gameObject.activeSelf && !items[1].transform.GetChild(1).gameObject.activeSelf);
        City.TapItems(t, 0);
        EngineLoop.Run(1.5f);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Adds a Game_EMS with one entry button per panel index in panels, in the same order, plus the
    /// AT_6 object list.
    /// </summary>
    static Game_EMS Game(int[] panels, GameObject[] at6)
    {
        return Scene.Add<Game_EMS>("Game_EMS", g => { g.buttons = panels.Select((p, i) => City.Entry("Game_EMS/b" + i)).ToArray(); g.idxs = panels; g.AT_6_Gameobjects = at6; });
    }

    [Fact]
    public void PAF_PeaceCharmTappedInItsPanelAfterAcceptCompletes()
    {
        LevelScene.Build("EMS");
        var g = City.Panel<TC_Game2_PingAnFu_EMS>("PAF", 2, p => p.pinganfu = City.Btn("Canvas_UI/GamePanels/PAF/main/fu"));
        var t = City.Issue<AT_IssueTask_PAF_EMS>("PAF", 9, 0, x => x.pinganfuComps = g);
        var game = Game(new[] { 0, 2 }, new GameObject[0]);
        LevelScene.Load();
        // Button 1 opens panel 2, the idxs entry at position 1. Pressing the charm before accept
        // leaves it visible. After accept the press hides it and completes the task.
        City.Tap(game.buttons[1]);
        City.Press(g.pinganfu);
        Assert.True(g.pinganfu.gameObject.activeSelf);
        City.Accept(t);
        City.Press(g.pinganfu);
        Assert.False(g.pinganfu.gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    static (AT_IssueTask_XJJZ_EMS, TC_Game0_XinJinJieZhi_EMS, Game_EMS) Xjjz()
    {
        LevelScene.Build("EMS");
        // at6[1] starts hidden, and tapping the game button before accept turns it on. After
        // accept the same button opens the XJJZ panel, which this builder returns open.
        var at6 = new[] { Scene.Obj("AT6/a"), Hidden("AT6/b").gameObject };
        var game = Game(new[] { 0 }, at6);
        const string m = "Canvas_UI/GamePanels/XJJZ/main/";
        var g = City.Panel<TC_Game0_XinJinJieZhi_EMS>("XJJZ", 0, p =>
        {
            p.buttons = City.Buttons(m + "win", 6);
            p.transforms = Enumerable.Range(0, 8).Select(i => Scene.Add<Animation>(m + "fx" + i).transform).ToArray();
            p.skip_Button = City.Btn(m + "skip");
            p.gameComp = game;
        });
        var t = City.Issue<AT_IssueTask_XJJZ_EMS>("XJJZ", 6, 0, x => x.xinjinComp = g);
        LevelScene.Load();
        City.Tap(game.buttons[0]);
        Assert.True(at6[1].activeSelf);
        City.Accept(t);
        City.Tap(game.buttons[0]);
        return (t, g, game);
    }

    [Fact]
    public void XJJZ_WindowsInTheRightOrderCompleteAWrongOneFailsAndAnAdSkips()
    {
        var (t, g, game) = Xjjz();
        Assert.True(g.main.activeSelf);
        // Right window order is 2, 0, 5, 3, 2, 1, 4, 4. Completion turns at6[1] off again.
        // Pressing 2 then 3 is wrong and drops the task, and the ad skip also completes and turns
        // at6[1] off.
        foreach (var w in new[] { 2, 0, 5, 3, 2, 1, 4, 4 }) City.Press(g.buttons[w]);
        Assert.True(City.Reward(t));
        Assert.False(game.AT_6_Gameobjects[1].activeSelf);

        (t, g, game) = Xjjz();
        City.Press(g.buttons[2]);
        City.Press(g.buttons[3]);
        Assert.False(City.InBox(t));

        (t, g, game) = Xjjz();
        City.AdReady();
        g.OnClickSkipButton();
        EngineLoop.Run(0.5f);
        Assert.True(City.Reward(t));
        Assert.False(game.AT_6_Gameobjects[1].activeSelf);
    }

    static AT_IssueTask_XMM_EMS Xmm()
    {
        LevelScene.Build("EMS");
        var t = LevelScene.Task<AT_IssueTask_XMM_EMS>("XMM", 12, LevelScene.Npc("XMM/npc"), City.Items<AT_TaskItem_EMS>("XMM", 4));
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void XMM_AnimalsInDrinkingOrderThenTheHostCompleteAPartialRoundFails()
    {
        var t = Xmm();
        // A tap on the host before any animal keeps the task in the box. Animals 0, 1, 1, 2, 3 and
        // then the host complete it, while the host after only animal 0 fails it.
        City.Tap(t.triggerEle);
        Assert.True(City.InBox(t));
        City.TapItems(t, 0, 1, 1, 2, 3);
        City.Tap(t.triggerEle);
        Assert.True(City.Reward(t));

        t = Xmm();
        City.TapItems(t, 0);
        City.Tap(t.triggerEle);
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void ZQY_ItemsOpenTheGamePanelAndItsEndReversesThem()
    {
        LevelScene.Build("EMS");
        var t = City.Issue<AT_IssueTask_ZQY_EMS>("ZQY", 14, 6);
        var panel = City.Panel<BaseGamePanel>("ZQY", 3);
        LevelScene.Load();
        // Element 0's start position is stored before accept. After CompleteGame, element 5 sits
        // there, so the item positions are reversed.
        var first = t.ATelements[0].transform.localPosition;
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(panel.main.activeSelf);
        t.CompleteGame();
        Assert.Equal(first, t.ATelements[5].transform.localPosition);
    }

    [Fact]
    public void FinishedTasksShowTheirDoneLookWhenTheLevelLoads()
    {
        LevelScene.Build("TT");
        var pole = Hidden("MB/pole");
        City.Issue<AT_IssueTask_MB_TT>("MB", 10, 1, x => x.biandan = pole);
        // Slot numbers match the second Issue argument: TT level 7 slot 10 is MB, and EMS level 8
        // slots 1 and 14 are HGQ and ZQY. Marking them as got before load must show each finished
        // look without any play.
        LevelScene.Data.BaseIDGetLevelData(7).SouvenirIsGet[10] = true;
        LevelScene.Load();
        Assert.True(pole.gameObject.activeSelf);

        LevelScene.Build("EMS");
        var sedan = Hidden("HGQ/sedan").gameObject;
        City.Issue<AT_IssueTask_HGQ_EMS>("HGQ", 1, 1, x => x.huaganqiao = sedan);
        var zqy = City.Issue<AT_IssueTask_ZQY_EMS>("ZQY", 14, 6);
        var first = zqy.ATelements[0].transform.localPosition;
        foreach (var slot in new[] { 1, 14 }) LevelScene.Data.BaseIDGetLevelData(8).SouvenirIsGet[slot] = true;
        LevelScene.Load();
        Assert.True(sedan.activeSelf);
        Assert.Equal(first, zqy.ATelements[5].transform.localPosition);
    }

    // ---- SH ----

    [Fact]
    public void DFMZ_EachFindRevealsItsPersonAndAllComplete()
    {
        LevelScene.Build("SH");
        var persons = new[] { Scene.Obj("DFMZ/p0"), Scene.Obj("DFMZ/p1") };
        var t = City.Issue<AT_IssueTask_DFMZ_SH>("DFMZ", 0, 2, x => x.persons = persons);
        LevelScene.Load();
        // The persons are created active but are off after load. Each find turns on its own person
        // only.
        Assert.False(persons[0].activeSelf);
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(persons[0].activeSelf && !persons[1].activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the HB task with two person sprites, an open sprite, a double-person sprite and nine
    /// SpriteRenderers for drawn cards, then loads and accepts it.
    /// </summary>
    static AT_IssueTask_HB_SH Hb()
    {
        LevelScene.Build("SH");
        var t = City.Issue<AT_IssueTask_HB_SH>("HB", 1, 9, x =>
        {
            x.person = Sp(2); x.openSpr = new Sprite(); x.doubleperson = new Sprite();
            x.sprRender = Enumerable.Range(0, 9).Select(i => Scene.Add<SpriteRenderer>("HB/show" + i)).ToArray();
        });
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void HB_CardsDrawnUntilTheDoublePersonCompleteThreeMissesRetryOrFail()
    {
        var t = Hb();
        // Seeded with 3, cards are drawn one per second until the QMark shows, closing and
        // retrying on each fail. In the second build, three draws under the same seed fail, and
        // GiveUp drops the task.
        UnityEngine.Random.InitState(3);
        for (int i = 0; i < 9 && !t.triggerEle.QMark.activeSelf; i++)
        {
            City.TapItems(t, i);
            EngineLoop.Run(1f);
            if (City.FailShown) { City.CloseFail(); City.Again(); }
        }
        Assert.True(City.Reward(t));

        t = Hb();
        UnityEngine.Random.InitState(3);
        City.TapItems(t, 0, 1, 2);
        EngineLoop.Run(1f);
        City.CloseFail();
        City.GiveUp();
        Assert.False(City.InBox(t));
    }

    // ---- FHGZ ----

    [Fact]
    public void LFHP_ArrowsSteppedBackToTheGoalOpenTheBoxAndShowTheSouvenir()
    {
        LevelScene.Build("FHGZ");
        // Builds a six-point path per arrow a, at x = -3 + 2.5a and y = -0.5 - 0.6i. For example,
        // path 1 point 2 is at (-0.5, -1.7).
        Transform[] Path(int a) { return Enumerable.Range(0, 6).Select(i => { var o = Scene.Obj("LFHP/path" + a + "/p" + i).transform; o.localPosition = new Vector3(-3 + a * 2.5f, -0.5f - i * 0.6f, 0); return o; }).ToArray(); }
        var jian = Enumerable.Range(0, 3).Select(i => Scene.Add<ElementContent>("LFHP/jian" + i).transform).ToArray();
        var box = new[] { Scene.Obj("LFHP/box0").transform, Scene.Obj("LFHP/box1").transform };
        var t = LevelScene.Task<AT_TaskBase_LFHP_FHGZ>("LFHP", 11, null, new AT_TaskItem[0], x =>
        {
            x.jian = jian; x.jianPath_0 = Path(0); x.jianPath_1 = Path(1); x.jianPath_2 = Path(2); x.box = box;
            x.spriteRendererMask = Scene.Add<SpriteRenderer>("LFHP/mask");
        });
        LevelScene.Load();
        Assert.False(box[1].gameObject.activeSelf);
        // Arrow taps 2 three times, 1 twice and 0 four times. After one second box 1 is shown in
        // place of box 0, and the souvenir is ready.
        foreach (var a in new[] { 2, 2, 2, 1, 1, 0, 0, 0, 0 }) City.Tap(jian[a]);
        EngineLoop.Run(1f);
        Assert.True(box[1].gameObject.activeSelf && !box[0].gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void CJZT_PanelFindsCountAfterAcceptAndAnAdSkipsTheRest()
    {
        LevelScene.Build("FHGZ");
        var t = City.Issue<AT_IssueTask_CJZT_FHGZ>("CJZT", 3, 3, x => x.entryButton = City.Entry("CJZT/entry"));
        var g = City.Panel<TC_Game0_CG_FHGZ>("CG", 0, p => { p.skipButton = City.Btn("Canvas_UI/GamePanels/CG/main/skip"); p.aT_IssueTask_CJZT_FHGZ = t; });
        g.skipButton.gameObject.SetActive(false);
        LevelScene.Load();
        City.Tap(t.entryButton);
        // Before accept, the CG panel opens with the skip hidden; after accept it is shown. One
        // find plus an ad skip hides the skip and completes the task.
        Assert.True(g.main.activeSelf && !g.skipButton.gameObject.activeSelf);
        g.CloseWindow();
        City.Accept(t);
        City.Tap(t.entryButton);
        Assert.True(g.skipButton.gameObject.activeSelf);
        City.TapItems(t, 0);
        City.AdReady();
        g.OnClickSkipButton();
        EngineLoop.Run(0.5f);
        Assert.False(g.skipButton.gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the FHDX chain: a task in slot 7 with an entry and a hidden book item, room panel F1
    /// with 22 rooms, a mask and stairs, seal panel F3 with a door and three seals, and final panel
    /// F4. It accepts the task and taps the entry so F1 opens.
    /// </summary>
    static (AT_IssueTask_FHDX_FHGZ, TC_Game1_FHDX_1_FHGZ, TC_Game1_FHDX_3_FHGZ, TC_Game1_FHDX_4_FHGZ) Fhdx()
    {
        LevelScene.Build("FHGZ");
        const string m = "Canvas_UI/GamePanels/";
        var t = City.Issue<AT_IssueTask_FHDX_FHGZ>("FHDX", 7, 1, x => x.elementContent = City.Entry("FHDX/entry"));
        var book = t.ATelements[0];
        book.gameObject.SetActive(false);
        var p1 = City.Panel<TC_Game1_FHDX_1_FHGZ>("F1", 1, p =>
        {
            p.aT_IssueTask_FHDX_FHGZ = t; p.book = book; p.skipButton = City.Btn(m + "F1/main/skip");
            p.rooms = Enumerable.Range(0, 22).Select(i => Scene.Obj(m + "F1/main/room" + i)).ToArray();
            p.mask = Scene.Add<Image>(m + "F1/main/mask"); p.louti = Scene.Obj(m + "F1/main/stairs");
        });
        var p3 = City.Panel<TC_Game1_FHDX_3_FHGZ>("F3", 3, p =>
        {
            p.aT_IssueTask_FHDX_FHGZ = t; p.skipButton = City.Btn(m + "F3/main/skip"); p.doorImg = Scene.Add<Image>(m + "F3/main/door");
            p.images_fuzhi = Enumerable.Range(0, 3).Select(i => Scene.Add<Image>(m + "F3/main/fu" + i)).ToArray(); p.opendoorSprite = new Sprite();
        });
        var p4 = City.Panel<TC_Game1_FHDX_4_FHGZ>("F4", 4, p => p.aT_IssueTask_FHDX_FHGZ = t);
        City.LoadAccept(t);
        City.Tap(t.elementContent);
        return (t, p1, p3, p4);
    }

    [Fact]
    public void FHDX_MansionRoomsLeadToTheBookThenTheSealsAndTheLastRoom()
    {
        var (t, p1, p3, p4) = Fhdx();
        var book = p1.book;
        Assert.True(p1.main.activeSelf);
        p1.BackToLastRoom();
        // After BackToLastRoom, rooms 2, 6 and 16 are opened with waits. Room 16 is on, 6 is off
        // and the book shows, and tapping the book lets Z_ClickOpenDoor move on to F3.
        foreach (var r in new[] { 2, 6, 16 }) { p1.OpenNextRoom(r); EngineLoop.Run(1.1f); }
        Assert.True(p1.rooms[16].activeSelf && !p1.rooms[6].activeSelf && book.gameObject.activeSelf);
        City.Tap(book);
        p1.Z_ClickOpenDoor();
        EngineLoop.Run(0.5f);
        Assert.True(p3.main.activeSelf && !p1.main.activeSelf);
        // Clicking all three seals swaps the door image to opendoorSprite. Opening it shows F4
        // with currentIndex 4, and closing F4 ends in the reward.
        foreach (var f in p3.images_fuzhi) p3.Z_ClickFuZhi(f);
        Assert.Same(p3.opendoorSprite, p3.doorImg.sprite);
        p3.Z_ClickOpenDoor();
        EngineLoop.Run(0.5f);
        Assert.True(p4.main.activeSelf);
        Assert.Equal(4, t.currentIndex);
        p4.CloseWindow();
        EngineLoop.Run(0.5f);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void FHDX_AdsSkipTheMansionWalkAndTheSealsToTheNextRoom()
    {
        var (t, p1, p3, p4) = Fhdx();
        EngineLoop.Run(0.5f);
        // The skip button on F1 shows within half a second. One ad skips F1 to F3, another skips
        // F3 to F4, and closing F4 must give both the reward and achievement 7.
        Assert.True(p1.skipButton.gameObject.activeSelf);
        City.AdReady();
        p1.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(p3.main.activeSelf && !p1.main.activeSelf);
        City.AdReady();
        p3.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(p4.main.activeSelf && !p3.main.activeSelf);
        p4.CloseWindow();
        Assert.True(City.Reward(t) && LevelScene.Level.BaseIDGetAchieveIsComplete(7));
    }
}
