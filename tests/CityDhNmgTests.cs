/*
 * Tests for the DH and NMG levels, each of which builds a scene in code, loads it, drives it with
 * taps, presses and simulated time, and asserts on panels, chat bubbles, task state and save data.
 * The City, LevelScene, Scene and EngineLoop helpers hold the scene that every test shares. So
 * each test must build its level and wire fields before LevelScene.Load, and then accept a task
 * before tapping its items. Small builders (DH, Quiz, Lock, Btjz, Byh, Hd) wire a level or panel
 * the same way for the tests that reuse it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Xunit;

public class CityDhNmgTests
{
    /// <summary>The DH level with its own AT manager (the guide already done unless told).</summary>
    private static LevelSceneMananger_DH DH(bool guideDone = true)
    {
        var level = LevelScene.Build<LevelSceneMananger_DH>("DH", init: l => l.aTMananger_DH = Scene.Add<ATBaseMananger_DH>("ATMgrDH"));
        var g = LevelScene.Data.localSaveStruct.NewGuideDataAsset;
        g.isEnterDHFirst = g.isEnterDHSecond = g.isEnterDHThird = guideDone;
        return level;
    }

    // ---------- DH ----------

    [Fact]
    public void DhTyTentOpensPanel0AcceptShows10sBubbleAndRewardStartsAllTasks()
    {
        // The guide is left undone, so the tent tap below is expected to open panel 0 and set
        // isOpenTC_0.
        var level = DH(false);
        var tent = LevelScene.Element<ChatElement>("Tent1").ElementContent;
        var panel = City.Panel<BaseGamePanel>("Tent1", 0);
        var ty = City.Issue<AT_IssueTask_TY_DH>("TY", 0, 1, t => { t.eleContent_zhangpang1 = tent; t.triggerChatStr = "帮帮我"; });
        var other = City.Issue<AT_IssueTask>("Other", 1, 1);
        // Slot 1 is cleared on the shared AT manager and filled on the DH manager, so "Other" is
        // reached only through aTMananger_DH.
        LevelScene.AT.baseItems[1] = null;
        level.aTMananger_DH.baseItems[1] = other;
        LevelScene.Load();
        City.Tap(tent);
        Assert.True(City.On(panel.main) && level.isOpenTC_0);
        panel.CloseWindow();
        City.Accept(ty);
        // After eight seconds the trigger chat bubble shows triggerChatStr followed by a 0/1 tally
        // for the one item.
        EngineLoop.Run(8f);
        Assert.Equal("帮帮我<color=#8C1111>0/1</color>", LevelScene.Said<ATTriggerChatModel>());
        City.TapItems(ty, 0);
        // Before the reward, the other task's TMark stays hidden. It appears only once the reward
        // has been taken and isEnterDHFirst has turned true.
        Assert.False(other.triggerEle.TMark.activeSelf);
        Assert.True(City.Reward(ty));
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHFirst);
        Assert.True(other.triggerEle.TMark.activeSelf);
    }

    [Fact]
    public void DhSjGuideQuestCompletesAndHideChatFreesTheNpc()
    {
        // With the guide undone, completing the SJ task must still leave isEnterDHFirst false,
        // unlike the TY flow above.
        DH(false);
        var sj = City.Issue<AT_IssueTask_SJ_DH>("SJ", 0, 2, t => t.triggerChatStr = "找");
        LevelScene.Load();
        // Clicking the trigger puts the task in the box directly. HideChat closes the bubble
        // before the items are tapped.
        sj.ClickTriggerTask();
        Assert.True(City.InBox(sj));
        sj.HideChat();
        City.TapItems(sj, 0, 1);
        Assert.True(City.Reward(sj));
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHFirst == false);
    }

    [Fact]
    public void DhFtppComplainsOnceBeforeGuideStep3()
    {
        // With the guide undone, the first tap on the FTPP trigger gives one complaint line and
        // sets isClickFTPP. Newlines are stripped before comparing.
        var level = DH(false);
        var first = City.Issue<AT_IssueTask>("First", 0, 1);
        var ftpp = City.Issue<AT_Task_0_FTPP_DH>("FTPP", 1, 1);
        City.LoadAccept(first);
        City.Tap(ftpp.triggerEle);
        Assert.Equal("※哼！下次记得早点来找我！", LevelScene.Said<NormalChatModel>().Replace("\n", ""));
        Assert.True(level.isClickFTPP);
        ftpp.HideChat();
        // After the chat hides and three seconds pass, a second tap says nothing and does not add
        // the task to the box, so the complaint happens once.
        EngineLoop.Run(3f);
        City.Tap(ftpp.triggerEle);
        Assert.Null(LevelScene.Said<NormalChatModel>());
        Assert.False(City.InBox(ftpp));
    }

    [Fact]
    public void DhYgbCandleWorksWhileActiveAndCloseLocksUntilRewardTaken()
    {
        // Guide already done, so tapping the tent opens the Tent2 panel (index 1) without any
        // guide detour.
        DH();
        var tent = LevelScene.Element<ChatElement>("Tent2").ElementContent;
        var panel = City.Panel<TC_Game2_ZhangPeng2_DH>("Tent2", 1, p => p.lazhuButton = City.Btn("Canvas_UI/GamePanels/Tent2/main/lazhu"));
        var ygb = City.Issue<AT_IssueTask_YGB_DH>("YGB", 0, 1, t => { t.eleContent_zhangpang2 = tent; t.tC_Game1_ZhangPeng2_DH = panel; });
        LevelScene.Load();
        City.Tap(tent);
        Assert.True(City.On(panel.main));
        City.Accept(ygb);
        // lazhuButton is interactable only while the YGB task is active. After one find, the
        // panel's close button is locked until the reward is taken.
        Assert.True(panel.lazhuButton.interactable);
        City.TapItems(ygb, 0);
        var close = panel.obj_Close.GetComponent<Button>();
        Assert.False(close.interactable);
        Assert.True(City.Reward(ygb));
        Assert.True(close.interactable);
    }

    [Fact]
    public void DhYgbTimeoutDisablesTheCandle()
    {
        DH();
        var panel = City.Panel<TC_Game2_ZhangPeng2_DH>("Tent2", 1, p => p.lazhuButton = City.Btn("Canvas_UI/GamePanels/Tent2/main/lazhu"));
        // finishTime is set to 2, so running 2.5 seconds after accepting passes the limit. The
        // test expects lazhuButton disabled and the task ended.
        var ygb = City.Issue<AT_IssueTask_YGB_DH>("YGB", 0, 1, t => { t.eleContent_zhangpang2 = LevelScene.Element<ChatElement>("Tent2").ElementContent; t.tC_Game1_ZhangPeng2_DH = panel; t.finishTime = 2; });
        City.LoadAccept(ygb);
        EngineLoop.Run(2.5f);
        Assert.False(panel.lazhuButton.interactable);
        Assert.True(City.Ended(ygb));
    }

    [Fact]
    public void DhFssShowsTheStatueHeadAndLocksClose()
    {
        DH();
        var panel = City.Panel<TC_Game4_2_FengShaTa_DH>("FST", 4, p => p.diaoxiang_head = Scene.Obj("Canvas_UI/GamePanels/FST/main/head"));
        // The head starts inactive and must be shown by the second find. The close button is
        // locked from then until the reward.
        panel.diaoxiang_head.SetActive(false);
        var fss = City.Issue<AT_IssueTask_FSS_DH>("FSS", 0, 2, t => t.tC_Game4_2_FengShaTa_DH = panel);
        City.LoadAccept(fss);
        City.TapItems(fss, 0, 1);
        Assert.True(City.On(panel.diaoxiang_head));
        Assert.False(panel.obj_Close.GetComponent<Button>().interactable);
        Assert.True(City.Reward(fss));
        Assert.True(panel.obj_Close.GetComponent<Button>().interactable);
    }

    [Fact]
    public void DhQyxbCountsEachMaterial()
    {
        DH();
        var t = City.Issue<AT_IssueTask_QYXB_DH>("QYXB", 0, 3);
        City.LoadAccept(t);
        // Tapping item 1 first gives a bubble where that material reads 1/1 and the next one still
        // reads 0/1, so each material keeps its own tally.
        City.TapItems(t, 1);
        Assert.Contains("<color=#8C1111>1/1</color>、茉莉<color=#8C1111>0/1</color>", LevelScene.Said<ATTriggerChatModel>().Replace("\n", ""));
        City.TapItems(t, 0, 2);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the DS quiz panel (index 7) with rows of 3, 2 and 2 images, each with a text child
    /// and an added Button. It also adds four _texts, the title, the fail popup with its text, and
    /// a skip button, and binds the given PB task.
    /// </summary>
    private static TC_Game6_DengShen_DH Quiz(AT_IssueTask_PB_DH pb)
    {
        const string p = "Canvas_UI/GamePanels/DS/main/";
        Image[] Row(string r, int n) => Enumerable.Range(0, n).Select(i => { var im = City.Img(p + r + "/o" + i); City.Txt(p + r + "/o" + i + "/t"); return im; }).ToArray();
        return City.Panel<TC_Game6_DengShen_DH>("DS", 7, g =>
        {
            g.first_images = Row("r1", 3); g.second_images = Row("r2", 2); g.thirdly_images = Row("r3", 2);
            g.first_buttons = g.first_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g.second_buttons = g.second_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g.thirdly_buttons = g.thirdly_images.Select(i => i.gameObject.AddComponent<Button>()).ToArray();
            g._texts = Enumerable.Range(0, 4).Select(i => City.Txt(p + "txt" + i)).ToArray();
            g.title = Scene.Obj(p + "title");
            g.FailTC = Scene.Obj(p + "fail");
            g.text_failTC = City.Txt(p + "fail/t");
            g.skipButton = City.Btn(p + "skip");
            g.aT_IssueTask_PB_DH = pb;
        });
    }

    [Fact]
    public void DhPbQuizRightPathCompletesAndWrongPathFails()
    {
        DH();
        var pb = City.Issue<AT_IssueTask_PB_DH>("PB", 0, 0);
        var pb2 = City.Issue<AT_IssueTask_PB_DH>("PB2", 1, 0);
        var quiz = Quiz(pb);
        // oncGameMaxTriggerCount is set to 2 so the quiz can be played a second time with pb2 in
        // the same scene.
        LevelScene.AT.oncGameMaxTriggerCount = 2;
        City.LoadAccept(pb);
        Assert.True(City.On(quiz.main));
        // Right path is first 2, second 1, third 0. After the first pick the first row's buttons
        // turn non-interactable, and the 0.6-second waits let each row settle before the next
        // pick.
        quiz.Z_ClickFirstButton(2);
        Assert.False(quiz.first_buttons[0].interactable);
        EngineLoop.Run(0.6f);
        quiz.Z_ClickSecondButton(1);
        Assert.Equal("A. 长的漂亮的", quiz._texts[2].text);
        EngineLoop.Run(0.6f);
        quiz.Z_ClickThirdlyButton(0);
        Assert.True(City.SucShown);
        City.CloseSuc();
        Assert.True(City.Reward(pb));

        // Rebinding the panel to pb2 and picking 0, 0, 1 takes a wrong path. The fail text shows,
        // pb2 leaves the box, and after 3.5 seconds the quiz panel is closed.
        quiz.aT_IssueTask_PB_DH = pb2;
        City.Accept(pb2);
        quiz.Z_ClickFirstButton(0);
        quiz.Z_ClickSecondButton(0);
        quiz.Z_ClickThirdlyButton(1);
        Assert.Equal("哎呀呀，运动饮料我刚刚喝完了 sorry~", quiz.text_failTC.text);
        Assert.False(City.InBox(pb2));
        EngineLoop.Run(3.5f);
        Assert.False(City.On(quiz.main));
    }

    /// <summary>
    /// Builds the Lock panel (index 5) with four wheels of ten digit objects each, four mima
    /// buttons and a skip button, and sets the password to {2, 0, 0, 1}.
    /// </summary>
    private static TC_Game5_ShenFanGouXiang_DH Lock(AT_TaskBase_SFGX_DH task)
    {
        const string p = "Canvas_UI/GamePanels/Lock/main/";
        return City.Panel<TC_Game5_ShenFanGouXiang_DH>("Lock", 5, g =>
        {
            g.nums1 = City.Objs(p + "a", 10); g.nums2 = City.Objs(p + "b", 10); g.nums3 = City.Objs(p + "c", 10); g.nums4 = City.Objs(p + "d", 10);
            g.password = new[] { 2, 0, 0, 1 };
            g.mima_buttons = Enumerable.Range(0, 4).Select(i => City.Btn(p + "btn" + i)).ToArray();
            g.skipButton = City.Btn(p + "skip");
            g.aT_TaskBase_SFGX_DH = task;
        });
    }

    [Fact]
    public void DhCodeLockOpensTheChestWithThePassword()
    {
        DH();
        // A task with no NPC and no items; the lock panel is opened straight from the level with
        // Click_OpenGamePanel(5).
        var task = LevelScene.Task<AT_TaskBase_SFGX_DH>("SFGX", 0, null, new AT_TaskItem[0]);
        var game = Lock(task);
        var tip = Scene.Tips();
        LevelScene.Load();
        LevelScene.Level.Click_OpenGamePanel(5);
        // Z_CopyNums puts a fixed digit string into the system copy buffer, and after 1.2 seconds
        // the tips text shows the copy message.
        game.Z_CopyNums();
        Assert.Equal("100000001", GUIUtility.systemCopyBuffer);
        EngineLoop.Run(1.2f);
        Assert.Equal("复制成功", tip.text);
        // Trace to the password {2, 0, 0, 1}: one tap on button 0 moves wheel 1 to 1, and one tap
        // on button 3 sets the last digit to 1. No success yet. A second tap on button 0 shows
        // nums1[2] and hides nums1[1], so the code matches and success appears after 0.5 seconds.
        game.Z_ClickMiMa(0);
        game.Z_ClickMiMa(3);
        EngineLoop.Run(0.5f);
        Assert.False(City.SucShown);
        game.Z_ClickMiMa(0);
        Assert.True(City.On(game.nums1[2]) && !City.On(game.nums1[1]));
        EngineLoop.Run(0.5f);
        Assert.True(City.SucShown);
        // Once the lock opens, the mima buttons are locked. After the success window closes and
        // one second passes, the task's finishElement is on.
        Assert.False(game.mima_buttons[0].interactable);
        City.CloseSuc();
        EngineLoop.Run(1f);
        Assert.True(City.On(task.finishElement));
        Assert.True(City.Reward(task));
    }

    [Fact]
    public void DhAdSkipsTheCodeLockAndTheQuiz()
    {
        DH();
        var task = LevelScene.Task<AT_TaskBase_SFGX_DH>("SFGX", 0, null, new AT_TaskItem[0]);
        var game = Lock(task);
        var pb = City.Issue<AT_IssueTask_PB_DH>("PB", 1, 0);
        var quiz = Quiz(pb);
        LevelScene.Load();
        // AdReady is called again before each skip, so one ad covers only one skip.
        City.AdReady();
        LevelScene.Level.Click_OpenGamePanel(5);
        game.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(City.SucShown);
        City.CloseSuc();
        Assert.True(City.Reward(task));
        City.AdReady();
        City.Accept(pb);
        quiz.OnClickSkipButton();
        EngineLoop.Run(1f);
        // After the quiz is skipped, its first row must be locked and the skip button hidden.
        Assert.False(quiz.first_buttons[0].interactable || City.On(quiz.skipButton));
        Assert.True(City.SucShown);
        City.CloseSuc();
        Assert.True(City.Reward(pb));
    }

    [Fact]
    public void DhRewardLooksPopInWithTheirGlow()
    {
        DH();
        // Both collect elements get two glow sprites and size_guang 2 before load.
        var jgsl = LevelScene.Element<AT_CollectElement_JGSL_DH>("JGSL", init: e => { e.sprites_guang = LevelScene.Sprites("g", 2); e.size_guang = 2; });
        var dfz = LevelScene.Element<AT_CollectElement_DFZ_DH>("DFZ", init: e => { e.sprites_guang = LevelScene.Sprites("g", 2); e.size_guang = 2; });
        LevelScene.Load();
        // Before isInit is set, Show must not leave both MainObj on and a "guang" child present.
        // After isInit, half a second of animation brings the JGSL content scale to 0.2 and adds a
        // "guang_bg" child, while DFZ shows its MainObj with a "guang" child.
        jgsl.Show();
        Assert.False(City.On(jgsl.MainObj) && jgsl.transform.Find("guang") != null);
        jgsl.isInit = true;
        jgsl.Show();
        dfz.Show();
        EngineLoop.Run(0.5f);
        Assert.Equal(0.2f, jgsl.ElementContent.transform.localScale.x, 3);
        Assert.NotNull(jgsl.transform.Find("guang_bg"));
        Assert.True(City.On(dfz.MainObj));
        Assert.NotNull(dfz.transform.Find("guang"));
    }

    // ---------- NMG ----------

    [Fact]
    public void NmgCoverTapStopsItsUvAndRevealsTheProp()
    {
        LevelScene.Build("NMG");
        var covers = Enumerable.Range(0, 3).Select(i => LevelScene.Element<ChatElement>("Game/cover" + i).ElementContent).ToArray();
        // Each cover gets an HCUvPlay_Sprite with three uv sprites, so the tap below is expected
        // to stop that cover's UV play and hide it.
        foreach (var c in covers) c.gameObject.AddComponent<HCUvPlay_Sprite>().uvs = LevelScene.Sprites("uv", 3);
        var props = City.Objs("Game/prop", 3).Select(o => o.transform).ToList();
        var game = Scene.Add<AT_Game_NMG>("Game", g =>
        {
            g.elementCotents = covers.ToList(); g.props = props.ToList();
            // poss1 puts prop i at (i, 0, 0) and poss2 at (i, 5, 0). After load the props sit at x
            // 0, 1, 2. Tapping cover 1 moves only prop 1 to (1, 5, 0), and prop 0 keeps y 0.
            g.poss1 = Enumerable.Range(0, 3).Select(i => new Vector3(i, 0, 0)).ToList();
            g.poss2 = Enumerable.Range(0, 3).Select(i => new Vector3(i, 5, 0)).ToList();
        });
        LevelScene.Load();
        Assert.Equal(new[] { 0f, 1f, 2f }, game.props.Select(p => p.localPosition.x));
        City.Tap(covers[1], 0.6f);
        Assert.False(City.On(covers[1]));
        Assert.Equal(new Vector3(1, 5, 0), game.props[1].localPosition);
        Assert.Equal(0f, game.props[0].localPosition.y);
    }

    /// <summary>
    /// Builds the NMG BTJZ task with a hidden redPaper and two AT_TaskItem_NMG items. Item 0
    /// carries a chatStr, which is the line it says when tapped.
    /// </summary>
    private static AT_IssueTask_BTJZ_NMG Btjz()
    {
        LevelScene.Build("NMG");
        return City.Issue<AT_IssueTask_BTJZ_NMG>("BTJZ", 0, 2, t =>
        {
            t.redPaper = Scene.Obj("BTJZ/paper");
            t.redPaper.SetActive(false);
            t.taskItems = City.Items<AT_TaskItem_NMG>("BTJZ/decoy", 2);
            t.taskItems[0].chatStr = "我不是鹰鹰";
        });
    }

    [Fact]
    public void NmgBtjzEagleThenFrogTwiceGivesTheRedPaper()
    {
        var t = Btjz();
        City.LoadAccept(t);
        // Order checked here: item 1 first gives nothing, then item 0 gives a bubble starting with
        // the expected text. Tapping item 0 again and then item 1 shows the paper.
        City.TapItems(t, 1);
        Assert.False(City.On(t.redPaper));
        City.TapItems(t, 0);
        Assert.StartsWith("人家刚刚是拿了红纸", City.Bubble());
        City.Tap(t.taskItems[0], 2f);
        City.TapItems(t, 1);
        Assert.True(City.On(t.redPaper));
        EngineLoop.Run(2f);
        // A further tap on item 1 after two seconds says the closing line and hides the paper
        // again. The task has either left the box or dropped its QMark, and the reward comes two
        // seconds later.
        City.TapItems(t, 1);
        Assert.Equal("哥哥真棒！羞羞，还给你。", City.Bubble());
        Assert.False(City.On(t.redPaper));
        Assert.False(City.InBox(t) && t.triggerEle.QMark.activeSelf);
        EngineLoop.Run(2f);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void NmgBtjzDecoyBeforeTheEagleFailsTheTask()
    {
        var t = Btjz();
        City.LoadAccept(t);
        // Tapping item 0 before item 1 says item 0's chatStr, fails the task with the YJTc info
        // text, and removes it from the box. A later tap no longer gives the item-0 line from the
        // right order.
        City.Tap(t.taskItems[0]);
        Assert.Equal("我不是鹰鹰", City.Bubble());
        Assert.True(City.FailShown);
        Assert.Equal("看清楚哪个才是“鹰鹰”哦~", LevelScene.Popups.GetChallangeFailTC_YJTc().txt_Info.text);
        Assert.False(City.InBox(t));
        City.TapItems(t, 0);
        Assert.NotEqual("人家刚刚是拿了红纸", City.Bubble());
    }

    /// <summary>
    /// Builds a BYH task in slot 7 whose completeItems holds `items` hidden shoe objects and whose
    /// others holds two extra tap targets outside the task.
    /// </summary>
    private static AT_IssueTask_BYH_NMG Byh(int items)
    {
        LevelScene.Build("NMG");
        City.Items<AT_TaskItem>("BYH/others", 2);
        City.Objs("BYH/done/shoe", items).ToList().ForEach(o => o.SetActive(false));
        return City.Issue<AT_IssueTask_BYH_NMG>("BYH", 7, items, t => { t.completeItems = Scene.Obj("BYH/done").transform; t.others = Scene.Obj("BYH/others").transform; });
    }

    [Fact]
    public void NmgByhEachShoeRevealsTheNextAndADecoyFailsOnce()
    {
        var t = Byh(2);
        City.LoadAccept(t);
        City.TapItems(t, 1);
        // Each find turns on the next completeItems child in order, so one find leaves child 0 on
        // and child 1 off.
        Assert.True(City.On(t.completeItems.GetChild(0)) && !City.On(t.completeItems.GetChild(1)));
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
        // After the reward, tapping one of the others no longer fails anything. Before completion,
        // with the task rebuilt with one item, tapping others child 1 fails, shows its bubble and
        // drops the task.
        City.Tap(t.others.GetChild(0));
        Assert.False(City.FailShown);

        t = Byh(1);
        City.LoadAccept(t);
        City.Tap(t.others.GetChild(1));
        Assert.True(City.FailShown);
        Assert.Equal("看清楚是这个样子吗？", City.Bubble());
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void NmgMgwwRevealsTheNextPiecePerFind()
    {
        LevelScene.Build("NMG");
        // Two hidden pieces under MGWW/shown. Each find turns on the next one, as in BYH.
        City.Objs("MGWW/shown/p", 2).ToList().ForEach(o => o.SetActive(false));
        var t = City.Issue<AT_IssueTask_MGWW_NMG>("MGWW", 3, 2, m => m.items = Scene.Obj("MGWW/shown").transform);
        City.LoadAccept(t);
        City.TapItems(t, 1);
        Assert.True(City.On(t.items.GetChild(0)) && !City.On(t.items.GetChild(1)));
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the HD task in slot 2 with ten items (the dogs), a wolf and twenty sheep items. Each
    /// dog gets children "a", "b" and an "anim" SkeletonAnimation before load. The trigger
    /// element's chatStr is set after the build.
    /// </summary>
    private static AT_IssueTask_HD_NMG Hd()
    {
        var t = City.Issue<AT_IssueTask_HD_NMG>("HD", 2, 10, h =>
        {
            h.wolf = Scene.Obj("HD/wolf");
            h.sheep_group = City.Items<AT_TaskItem>("HD/sheep", 20);
            h.triggerChatStr = "赶走狼";
        });
        foreach (var dog in t.ATelements)
        {
            Scene.Obj(City.PathOf(dog.transform) + "/a"); Scene.Obj(City.PathOf(dog.transform) + "/b");
            Scene.Add<Spine.Unity.SkeletonAnimation>(City.PathOf(dog.transform) + "/anim");
        }
        t.triggerEle.chatStr = "今天没有狼";
        return t;
    }


    [Fact]
    public void NmgHdFirstVisitOnlySavesThenTheWolfComesOrTheNpcJustChats()
    {
        LevelScene.Build("NMG");
        var t = Hd();
        // Preset LevelInfo JSON is kept through load, and "noFirstEntry":"true" is appended. On
        // this first visit, accepting puts nothing in the box and the NPC just says its trigger
        // chatStr.
        LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"Lotus\":[\"Left\"]}";
        LevelScene.Load();
        Assert.Equal("{\"Lotus\":[\"Left\"],\"noFirstEntry\":\"true\"}", LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo);
        City.Accept(t);
        Assert.False(City.InBox(t));
        Assert.Equal("今天没有狼", City.Bubble());
    }

    [Fact]
    public void NmgHdTenDogsChaseTheSheepAndComplete()
    {
        int seed = 0;
        // Finds the first seed whose first Random.Range(0, 3) is 2 and re-seeds with it right
        // before load. Together with the preset noFirstEntry, the test then expects the wolf to be
        // on.
        for (; ; seed++) { Random.InitState(seed); if (Random.Range(0, 3) == 2) break; }
        LevelScene.Build("NMG");
        City.Audio<AudioDataSource_NMG>("Audio_GouJiao_NMG", "Audio_YangJiao_NMG", "Audio_LangJiao_NMG");
        LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"noFirstEntry\":\"true\"}";
        var t = Hd();
        Random.InitState(seed);
        LevelScene.Load();
        Assert.True(City.On(t.wolf));
        City.Accept(t);
        Assert.True(City.InBox(t));
        // The first tap on dog 0 plays the bark clip and the "animation" track. A second tap one
        // second later hides sheep 1, shows sheep 2 and brings the count to 1/10. Tapping dogs 1
        // to 9 completes the task.
        City.Tap(t.ATelements[0]);
        Assert.True(City.Played("Audio_GouJiao_NMG"));
        Assert.Equal("animation", t.ATelements[0].GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).AnimationName);
        City.Tap(t.ATelements[0], 1f);
        Assert.False(City.On(t.sheep_group[1]));
        Assert.True(City.On(t.sheep_group[2]));
        Assert.Equal("1/10", t.GetTaskCountInfo());
        for (int i = 1; i < 10; i++) City.Tap(t.ATelements[i], 0.1f);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void NmgMgwTapsCountAndTheLastItemsCheckCompletes()
    {
        LevelScene.Build("NMG");
        var items = City.Items<AT_TaskItem_NMG>("MGW", 2);
        var t = LevelScene.Task<AT_BaseTask_MGW_NMG>("MGW", 0, null, items);
        LevelScene.Load();
        // A tap on an MGW item puts the task in the box. After CheckResult the next tap counts
        // (1/2). The last item's tap alone does not show finishElement until its CheckResult runs.
        City.Tap(items[0]);
        Assert.True(City.InBox(t));
        items[0].CheckResult();
        City.Tap(items[0]);
        Assert.Equal("1/2", t.GetTaskCountInfo());
        City.Tap(items[1]);
        Assert.False(City.On(t.finishElement.MainObj));
        items[1].CheckResult();
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void NmgCountCollectMgphAndMtqAndPlainLtgd()
    {
        // Each CountCollect call builds a fresh NMG level and checks one counting task by level,
        // slot, item count and expected bubble text. The last one has a plain 1/2 tally with no
        // material name.
        City.CountCollect<AT_IssueTask_MGHP_NMG>("NMG", 5, 3, "刷子<color=#8C1111>1/1</color>");
        City.CountCollect<AT_IssueTask_MTQ_NMG>("NMG", 5, 3, "古筝<color=#8C1111>1/1</color>");
        City.CountCollect<AT_IssueTask_LTGD_NMG>("NMG", 2, 1, "1/2");
    }

    [Fact]
    public void NmgXmgbOldManMovesAsideThenTheDoorOpensTheYurt()
    {
        LevelScene.Build("NMG");
        var panel = City.Panel<TC_Game3_XiaoMengGuBao_NMG>("XMGB", 3);
        var t = City.Issue<AT_IssueTask_XMGB_NMG>("XMGB", 0, 2, x =>
        {
            // The old man and the door are separate items, each with its own chatStr. A plain
            // ChatElement_Item_NMG is added alongside to check that normal chat still works.
            x.oldMan = LevelScene.Element<AT_TaskItem_NMG>("XMGB/oldman", init: e => e.chatStr = "我让开");
            x.door = LevelScene.Element<AT_TaskItem_NMG>("XMGB/door", init: e => e.chatStr = "先问老爷爷");
            x.tc_comp = panel;
            x.isHideEleWhenFinish = true;
        });
        var chat = LevelScene.Element<ChatElement_Item_NMG>("XMGB/chat", init: c => c.chatStr = "你好");
        LevelScene.Load();
        City.Tap(chat);
        Assert.Equal("你好", City.Bubble());
        // Tapping the door before the old man gives the door's line and leaves the panel closed.
        // After the old man moves to (3.7, -7, 0) and "isCanEntry" is saved into LevelInfo, the
        // door opens the XMGB panel.
        City.Tap(t.door, 2f);
        Assert.Equal("先问老爷爷", City.Bubble());
        Assert.False(City.On(panel.main));
        City.Tap(t.oldMan, 2f);
        Assert.Equal(new Vector3(3.7f, -7, 0), t.oldMan.transform.localPosition);
        Assert.Contains("isCanEntry", LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo);
        City.Tap(t.door);
        Assert.True(City.On(panel.main));
        City.Accept(t);
        // After accept, the first task element's MainObj is on, and both finds then complete the
        // task.
        Assert.True(City.On(t.ATelements[0].MainObj));
        City.TapItems(t, 0, 1);
        Assert.True(City.Reward(t));
    }
}
