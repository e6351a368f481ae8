/*
 * Exercises task scripts from two levels through the City, LevelScene, Scene and EngineLoop test
 * helpers, using xUnit assertions. A typical test builds a level and registers a task in a
 * numbered slot, with an optional init callback that puts scene objects on the task's public
 * fields. It then loads, accepts, taps items or presses buttons, and runs the engine loop for
 * simulated seconds before it checks which objects are active and whether the reward can be
 * claimed. The setup helpers keep the order Build, then register tasks and panels, then write
 * saved souvenir flags, then Load, so load-time code sees everything in place. Several tests run a
 * second scenario on a freshly built level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityBjLjsTests
{
    /// <summary>
    /// Builds the BJ level and issues a task named after its type, with the given slot and item
    /// count. The init callback reaches City.Issue before Load, so any fields it sets are in place
    /// when the level loads.
    /// </summary>
    static T Issue<T>(int slot, int items, System.Action<T> init = null) where T : AT_TaskBase
    {
        LevelScene.Build("BJ");
        var t = City.Issue<T>(typeof(T).Name, slot, items, init);
        LevelScene.Load();
        return t;
    }

    /// <summary>
    /// Starts the object inactive so a test can detect the task switching it on.
    /// </summary>
    static GameObject Hidden(string path) { var o = Scene.Obj(path); o.SetActive(false); return o; }

    [Fact]
    public void BJMRL_FourDoughMaterialsComplete()
    {
        // Slot 1 with four items; tapping all four in index order must leave a claimable reward.
        var t = Issue<AT_IssueTask_BJMRL_BJ>(1, 4);
        City.Accept(t);
        City.TapItems(t, 0, 1, 2, 3);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void GD_EachLanternFoundIsLit()
    {
        // Both lit objects start hidden. Tapping item 0 must show lit[0] and hide item 0 itself,
        // while lit[1] waits for item 1.
        var t = Issue<AT_IssueTask_GD_BJ>(10, 2, x => x.gd_liang = new[] { Hidden("lit0"), Hidden("lit1") });
        var lit = t.gd_liang;
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(lit[0].activeSelf && !t.ATelements[0].gameObject.activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void JJLP_MasksFlyToTheirPlaces()
    {
        // Places target i at (i, -3, 0), so pos[2] sits at (2, -3, 0). After one simulated second,
        // item 2 must sit exactly on that point.
        var t = Issue<AT_IssueTask_JJLP_BJ>(0, 5, x => x.pos = Enumerable.Range(0, 5).Select(i => { var o = Scene.Obj("pos" + i).transform; o.position = new Vector3(i, -3, 0); return o; }).ToArray());
        var pos = t.pos;
        City.Accept(t);
        City.TapItems(t, 0, 1, 2, 3, 4);
        EngineLoop.Run(1f);
        Assert.Equal(pos[2].position, t.ATelements[2].transform.position);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void LBJBX_ShoeOwnersAskedInChainComplete()
    {
        LevelScene.Build("BJ");
        // Registers the task with an NPC and five typed items in slot 4 through LevelScene.Task
        // instead of Issue.
        var t = LevelScene.Task<AT_IssueTask_LBJBX_BJ>("LBJBX", 4, LevelScene.Npc("LBJBX/npc"), City.Items<AT_TaskItem_LBJBX_BJ>("LBJBX", 5));
        City.LoadAccept(t);
        // Item 1 is tapped once out of turn before the full 0..4 chain. The reward must still be
        // claimable, so an early tap must not block completion.
        City.TapItems(t, 1, 0, 1, 2, 3, 4);
        EngineLoop.Run(1f);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void SHHH_TorchPassedAlongTheRandomRelayComplete()
    {
        // Six small torch objects start active and the big one starts hidden.
        var t = Issue<AT_IssueTask_SHHH_BJ>(2, 6, x => { x.huo_small = Enumerable.Range(0, 6).Select(i => Scene.Obj("huo" + i)).ToArray(); x.huo_big = Hidden("huo_big"); });
        var small = t.huo_small;
        var big = t.huo_big;
        City.Accept(t);
        // randomArray is a private relay order, read through Scene.Get after Accept has produced
        // it.
        var order = (int[])Scene.Get(t, "randomArray");
        Assert.True(small[order[0]].activeSelf);
        // Tapping the second relay member first must leave the private clickTimes counter at 0, so
        // the relay only advances from order[0].
        City.TapItems(t, order[1]);
        Assert.Equal(0, (int)Scene.Get(t, "clickTimes"));
        // ToArray copies the order, so the loop walks a fixed sequence whatever the task does to
        // its own array during the taps.
        foreach (var i in order.ToArray()) City.TapItems(t, i);
        Assert.True(big.activeSelf);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Two decoy items go in fadeScissor next to the task's two real items in slot 5. LoadAccept
    /// loads and accepts in one step.
    /// </summary>
    static AT_IssueTask_WMZJD_BJ Wmzjd()
    {
        LevelScene.Build("BJ");
        var decoys = City.Items<AT_TaskItem>("WMZJD/decoys", 2);
        var t = City.Issue<AT_IssueTask_WMZJD_BJ>("WMZJD", 5, 2, x => x.fadeScissor = decoys);
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void WMZJD_RealScissorsCompleteADecoyFailsAndDecoysStopAfterTheEnd()
    {
        var t = Wmzjd();
        // Both real items are tapped first, so the later decoy tap comes after the task has ended
        // and must not show the fail popup.
        City.TapItems(t, 0, 1);
        City.Tap(t.fadeScissor[0]);
        Assert.False(City.FailShown);
        Assert.True(City.Reward(t));

        // Second run: the decoy comes first and fails. After the fail is closed and the task given
        // up, the task is out of the box and a further decoy tap shows no fail.
        t = Wmzjd();
        City.Tap(t.fadeScissor[1]);
        City.CloseFail();
        City.GiveUp();
        Assert.False(City.InBox(t));
        City.Tap(t.fadeScissor[0]);
        Assert.False(City.FailShown);
    }

    [Fact]
    public void YYNN_ClayDollsComplete()
    {
        LevelScene.Build("BJ");
        var shown = City.Items<AT_TaskItem>("YYNN/fly", 2);
        // The two extra items are handed to aT_TaskItems; the test expects the second one to be
        // hidden once both real items are found.
        var t = City.Issue<AT_IssueTask_YYNN_BJ>("YYNN", 11, 2, x => x.aT_TaskItems = shown);
        City.LoadAccept(t);
        City.TapItems(t, 0, 1);
        Assert.False(shown[1].gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Common path prefix for game panel UI objects.
    /// </summary>
    const string M = "Canvas_UI/GamePanels/";

    /// <summary>
    /// Creates path0..path(n-1) and sets each one active or inactive according to on.
    /// </summary>
    static GameObject[] Objs(string path, int n, bool on = true) { return Enumerable.Range(0, n).Select(i => { var o = Scene.Obj(path + i); o.SetActive(on); return o; }).ToArray(); }

    /// <summary>n buttons whose onClick calls click(i), as wired in the editor.</summary>
    static Button[] Wired(string path, int n, System.Action<int> click)
    {
        // The lambda's i is a fresh parameter on each Select call, so each listener captures its
        // own index rather than the final one.
        return Enumerable.Range(0, n).Select(i => { var b = City.Btn(path + i); b.onClick.AddListener(() => click(i)); return b; }).ToArray();
    }

    /// <summary>
    /// A clickable that starts hidden; the tests expect the task to reveal it.
    /// </summary>
    static ElementContent Shop(string path) { var e = LevelScene.Clickable(path); e.gameObject.SetActive(false); return e; }

    // A walk over the 10 nodes; line k joins the k-th and (k+1)-th node of the walk.
    static readonly int[] Walk = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 1, 2, 3, 4, 5, 6 };

    /// <summary>
    /// Issues the task in slot 3 with no items and builds panel 5 with 16 line objects and 10 node
    /// buttons. It then loads, accepts and taps the shop so the panel opens before the test starts.
    /// </summary>
    static (AT_IssueTask_BJZT_BJ, TC_Game3_BJZT_BJ) Bjzt()
    {
        LevelScene.Build("BJ");
        var t = City.Issue<AT_IssueTask_BJZT_BJ>("BJZT", 3, 0, x => x.elementContent = Shop("BJZT/shop"));
        var g = City.Panel<TC_Game3_BJZT_BJ>("BJZT", 5, p =>
        {
            p.aT_IssueTask_BJZT_BJ = t;
            // The skip button ignores the index Wired passes and calls the panel's skip handler.
            p.skipButton = Wired(M + "BJZT/main/skip", 1, i => p.OnClickSkipButton())[0];
            p.xian = Objs(M + "BJZT/main/x", 16);
            // Each node button calls OnClickMinaHua with its own index; the panel keeps the
            // buttons' transforms.
            p.mianhua = Wired(M + "BJZT/main/n", 10, p.OnClickMinaHua).Select(b => b.transform).ToArray();
            p.bJZT_Sup_BJs = p.mianhua.Select((n, i) => Scene.Add<BJZT_Sup_BJ>(City.PathOf(n), s => s.hadLines = Enumerable.Range(0, 16).Where(k => Walk[k] == i || Walk[k + 1] == i).ToList())).ToArray();
        });
        City.LoadAccept(t);
        City.Tap(t.elementContent);
        return (t, g);
    }

    /// <summary>
    /// Presses the node buttons in the given order, with no wait between presses.
    /// </summary>
    static void Pick(TC_Game3_BJZT_BJ g, params int[] nodes) { foreach (var n in nodes) City.Press(g.mianhua[n].GetComponent<Button>()); }

    [Fact]
    public void BJZT_ChainedPicksRemoveAll16LinesAPickWithoutALineFailsAndAnAdSkips()
    {
        var (t, g) = Bjzt();
        Assert.True(g.main.activeSelf);
        // The picks 0, 0, 5 use no pair joined by a line (0's lines reach only 1 and 9). No line
        // disappears and the fail popup shows.
        Pick(g, 0, 0, 5);
        Assert.True(g.xian.All(x => x.activeSelf));
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // Picking the whole walk makes each consecutive pair share exactly one line, so all 16
        // lines are removed in turn.
        Pick(g, Walk);
        EngineLoop.Run(0.5f);
        Assert.DoesNotContain(g.xian, x => x.activeSelf);
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        // Closing the success popup must hide both the panel and the shop entry.
        Assert.False(g.main.activeSelf || t.elementContent.gameObject.activeSelf);
        Assert.True(City.Reward(t));

        (t, g) = Bjzt();
        // Second run: once an ad is ready the skip button shows, and pressing it alone leads to
        // success and the reward.
        City.AdReady();
        Assert.True(g.skipButton.gameObject.activeSelf);
        City.Press(g.skipButton);
        EngineLoop.Run(0.5f);
        City.CloseSuc();
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// seconds becomes the task's finishTime. Panels 2, 3 and 4 are built with a link back to the
    /// task and stored on it, since the task drives all three stages.
    /// </summary>
    static AT_IssueTask_JTL_BJ Jtl(int seconds = 180)
    {
        LevelScene.Build("BJ");
        var t = City.Issue<AT_IssueTask_JTL_BJ>("JTL", 7, 0, x => { x.elementContent_JTL = Shop("JTL/shop"); x.finishTime = seconds; });
        t.tC_Game2_JTLPT_BJ = City.Panel<TC_Game2_JTLPT_BJ>("PT", 2, p => p.aT_IssueTask_JTL_BJ = t);
        t.tC_Game2_JTLHZ_BJ = City.Panel<TC_Game2_JTLHZ_BJ>("HZ", 3, p => p.aT_IssueTask_JTL_BJ = t);
        t.tC_Game2_JTLDL_BJ = City.Panel<TC_Game2_JTLDL_BJ>("DL", 4, p => p.aT_IssueTask_JTL_BJ = t);
        City.LoadAccept(t);
        City.Tap(t.elementContent_JTL);
        return t;
    }

    [Fact]
    public void JTL_ShopOpensTheThreeStagesInTurnAndATimeoutClosesThem()
    {
        var t = Jtl();
        Assert.True(t.tC_Game2_JTLPT_BJ.main.activeSelf);
        // Ends stage one by calling Z_GameOver directly. After half a second the trigger chat must
        // begin with the expected text.
        t.tC_Game2_JTLPT_BJ.Z_GameOver();
        EngineLoop.Run(0.5f);
        Assert.StartsWith("真棒", LevelScene.Said<ATTriggerChatModel>());
        // Each later tap on the shop opens the next stage. Its Z_GameOver closes that panel, and
        // the last one leads to the success popup.
        City.Tap(t.elementContent_JTL);
        t.tC_Game2_JTLHZ_BJ.Z_GameOver();
        EngineLoop.Run(0.5f);
        Assert.False(t.tC_Game2_JTLHZ_BJ.main.activeSelf);
        City.Tap(t.elementContent_JTL);
        t.tC_Game2_JTLDL_BJ.Z_GameOver();
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        Assert.False(t.tC_Game2_JTLDL_BJ.main.activeSelf || t.elementContent_JTL.gameObject.activeSelf);
        Assert.True(City.Reward(t));

        // With a 3-second limit and no play, the timeout must close the first stage, hide the shop
        // and drop the task from the box.
        t = Jtl(3);
        EngineLoop.Run(3f);
        Assert.False(t.tC_Game2_JTLPT_BJ.main.activeSelf || t.elementContent_JTL.gameObject.activeSelf || City.InBox(t));
        // A Z_GameOver that arrives after the timeout must not mark stage 0 as over.
        t.tC_Game2_JTLPT_BJ.Z_GameOver();
        Assert.False(t.tcOver[0]);
    }

    /// <summary>
    /// done is written to souvenir slot 9 of level data 9 before Load. This lets the finished-board
    /// test check what the panel shows at load time.
    /// </summary>
    static (AT_IssueTask_LYBB_BJ, TC_Game0_TST_BJ) Lybb(bool done = false)
    {
        LevelScene.Build("BJ");
        var t = City.Issue<AT_IssueTask_LYBB_BJ>("LYBB", 9, 0, x => x.elementContent_lybb = LevelScene.Clickable("LYBB/entry"));
        const string m = M + "TST/main/";
        t.tC_Game0_TST_BJ = City.Panel<TC_Game0_TST_BJ>("TST", 0, p =>
        {
            p.aT_IssueTask_LYBB_BJ = t;
            p.tiaotaichufa = City.Buttons(m + "platform", 2);
            // The platform buttons start disabled; the test expects Accept to be what lets presses
            // on them take effect.
            foreach (var b in p.tiaotaichufa) b.interactable = false;
            // Bubbles start at scale zero. The tests treat scale zero as hidden and scale one as
            // shown.
            p.paopao = Objs(m + "bubble", 2).Select(o => { o.transform.localScale = Vector3.zero; return o.transform; }).ToArray();
            p.paopaoBtn_high = Wired(m + "high", 5, p.Z_OnClickPaoPaoHigh);
            p.paopaoBtn_low = Wired(m + "low", 5, p.Z_OnClickPaoPaoLow);
            // Eight groups of five objects are set by field name. Only the daiding group starts
            // active.
            foreach (var f in new[] { "daiding", "tiaotai_high", "tiaotai_low", "kongzhong_high", "kongzhong_low", "rushui_high", "rushui_low", "tiaowan" })
                Scene.Set(p, f, Objs(m + f, 5, f == "daiding"));
            p.scoreImage = Enumerable.Range(0, 5).Select(i => Scene.Add<Image>(m + "score" + i)).ToArray();
            // Sprites are named with a five-character prefix followed by the digit, so name[5] in
            // the tests reads the digit back.
            p.scoreSprites = LevelScene.Sprites("digit", 10);
        });
        LevelScene.Data.BaseIDGetLevelData(9).SouvenirIsGet[9] = done;
        LevelScene.Load();
        return (t, t.tC_Game0_TST_BJ);
    }

    static void Dive(TC_Game0_TST_BJ g, string highLow)
    {
        // Each character picks the high or low button of dive i, with 1.4 seconds after each
        // press. For example, "HHLHH" means high, high, low, high, high.
        for (int i = 0; i < 5; i++) City.Press((highLow[i] == 'H' ? g.paopaoBtn_high : g.paopaoBtn_low)[i], 1.4f);
    }

    [Fact]
    public void LYBB_FiveDivesScoringTheTopTotalCompleteAnotherTotalFails()
    {
        var (t, g) = Lybb();
        City.Tap(t.elementContent_lybb);
        Assert.True(g.main.activeSelf);
        // Before Accept, pressing a platform must leave the bubble hidden.
        City.Press(g.tiaotaichufa[0]);
        Assert.Equal(Vector3.zero, g.paopao[0].localScale);
        City.Accept(t);
        // After Accept, pressing platform 0 and then platform 1 must leave only bubble 1 at full
        // size. After 5.5 more seconds it shrinks back to zero.
        City.Press(g.tiaotaichufa[0], 0.3f);
        City.Press(g.tiaotaichufa[1], 0.3f);
        Assert.True(g.paopao[0].localScale == Vector3.zero && g.paopao[1].localScale == Vector3.one);
        EngineLoop.Run(5.5f);
        Assert.Equal(Vector3.zero, g.paopao[1].localScale);
        // Five high dives give a first digit of 4 and a failure.
        Dive(g, "HHHHH");
        Assert.Equal("digit4", g.scoreImage[0].sprite.name);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // Again must restore the waiting objects and re-enable the dive buttons.
        Assert.True(g.daiding.All(d => d.activeSelf) && g.paopaoBtn_high[0].interactable);
        Dive(g, "HHLHH");
        // Reads one digit from each of the five sprite names; HHLHH must give 4, 4, 8, 0, 5.
        Assert.Equal("44805", string.Concat(g.scoreImage.Select(i => i.sprite.name[5])));
        City.CloseSuc();
        // The close button stays disabled until the reward is claimed.
        Assert.False(g.obj_Close.GetComponent<Button>().interactable);
        Assert.True(City.Reward(t));
        Assert.True(g.obj_Close.GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Issues the task in slot 8 with finishTime set to seconds, builds panel 6 with 36 windows,
    /// and checks that the entry does nothing before Accept.
    /// </summary>
    static (AT_IssueTask_SYRTG_BJ, TC_Game4_SYRTG_BJ) Syrtg(int seconds = 180)
    {
        LevelScene.Build("BJ");
        var t = City.Issue<AT_IssueTask_SYRTG_BJ>("SYRTG", 8, 0, x => { x.elementContent_SYRTG = LevelScene.Clickable("SYRTG/entry"); x.finishTime = seconds; });
        t.tC_Game4_SYRTG_BJ = City.Panel<TC_Game4_SYRTG_BJ>("SYRTG", 6, p =>
        {
            p.aT_IssueTask_SYRTG_BJ = t;
            p.skipButton = Wired(M + "SYRTG/main/skip", 1, i => p.OnClickSkipButton())[0];
            // Window i reports row i / 6 and column i % 6, so i = 7 sends "1.1". Each window gets
            // two children, and child 1 being active is what Lit reads.
            p.windows = Wired(M + "SYRTG/main/w", 36, i => p.Z_ClickWindow(i / 6 + "." + i % 6)).Select(b => { Objs(City.PathOf(b) + "/c", 2); return b.gameObject; }).ToArray();
        });
        LevelScene.Load();
        City.Tap(t.elementContent_SYRTG);
        // Tapping the entry before Accept must not open the panel.
        Assert.False(t.tC_Game4_SYRTG_BJ.main.activeSelf);
        City.Accept(t);
        City.Tap(t.elementContent_SYRTG);
        return (t, t.tC_Game4_SYRTG_BJ);
    }

    static bool Lit(TC_Game4_SYRTG_BJ g, int i) { return g.windows[i].transform.GetChild(1).gameObject.activeSelf; }

    [Fact]
    public void SYRTG_EachWindowFlipsItsRowAndColumnAllLitCompletesAnAdSkipsATimeoutCloses()
    {
        var (t, g) = Syrtg();
        // Starting board: window 2 lit, windows 0 and 6 dark.
        Assert.True(Lit(g, 2) && !Lit(g, 0) && !Lit(g, 6));
        City.Press(g.windows[0].GetComponent<Button>());
        // After pressing window 0, window 2 in row 0 goes dark, windows 0 and 6 turn lit, and
        // window 12 ends dark.
        Assert.True(!Lit(g, 2) && Lit(g, 0) && Lit(g, 6) && !Lit(g, 12));
        // Pressing windows 4, 7 and 30 must finish the board: all 36 lit and the success popup
        // shown.
        foreach (int w in new[] { 4, 7, 30 }) City.Press(g.windows[w].GetComponent<Button>());
        Assert.True(City.SucShown && Enumerable.Range(0, 36).All(i => Lit(g, i)));
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        Assert.False(g.main.activeSelf || t.elementContent_SYRTG.gameObject.activeSelf);
        Assert.True(City.Reward(t));

        (t, g) = Syrtg();
        City.AdReady();
        City.Press(g.skipButton, 0.5f);
        City.CloseSuc();
        Assert.True(City.Reward(t));

        (t, g) = Syrtg(3);
        EngineLoop.Run(3f);
        Assert.False(g.isInOpen || t.elementContent_SYRTG.gameObject.activeSelf || City.InBox(t));
    }

    /// <summary>
    /// done is written to souvenir slot 12 of level data 9 before Load.
    /// </summary>
    static (AT_IssueTask_ZLYYY_BJ, TC_Game1_NC_BJ) Zlyyy(bool done = false)
    {
        LevelScene.Build("BJ");
        var t = City.Issue<AT_IssueTask_ZLYYY_BJ>("ZLYYY", 12, 0);
        const string m = M + "NC/main/";
        t.tC_Game1_NC_BJ = City.Panel<TC_Game1_NC_BJ>("NC", 1, p =>
        {
            p.aT_IssueTask_ZLYYY_BJ = t;
            p.elementContent_qupiaoji = LevelScene.Clickable("ZLYYY/qupiaoji");
            p.paopao = Objs(m + "bubble", 3).Select(o => o.transform).ToArray();
            p.threeBigButton = Wired(m + "pick", 3, p.Z_ClickPaoPao);
            // The three pick buttons start hidden.
            foreach (var b in p.threeBigButton) b.gameObject.SetActive(false);
            // Five states times two sides give ten groups of three, such as startState_C. Only the
            // startState groups start active.
            foreach (var f in new[] { "startState", "readyState", "qipaoState", "runningState", "overState" })
                foreach (var side in new[] { "_C", "_M" }) Scene.Set(p, f + side, Objs(m + f + side, 3, f == "startState"));
            p.path_C = Enumerable.Range(0, 2).Select(i => Scene.Add<RectTransform>(m + "pathC" + i)).ToArray();
            p.path_M = Enumerable.Range(0, 2).Select(i => Scene.Add<RectTransform>(m + "pathM" + i)).ToArray();
            p.scoreText = new[] { Scene.Add<Text>(m + "scoreC"), Scene.Add<Text>(m + "scoreM") };
            p.timeText = new[] { Scene.Add<Text>(m + "timeC"), Scene.Add<Text>(m + "timeM") };
        });
        LevelScene.Data.BaseIDGetLevelData(9).SouvenirIsGet[12] = done;
        LevelScene.Load();
        return (t, t.tC_Game1_NC_BJ);
    }

    /// <summary>
    /// Presses each runner's button with 3.5 seconds after each press, so every race can play out.
    /// </summary>
    static void Race(TC_Game1_NC_BJ g, params int[] runners) { foreach (var r in runners) City.Press(g.threeBigButton[r], 3.5f); }

    [Fact]
    public void ZLYYY_RunnersOneThenTwoWinTwoNilOtherPicksLose()
    {
        var (t, g) = Zlyyy();
        City.Accept(t);
        City.Tap(g.elementContent_qupiaoji);
        Assert.True(g.main.activeSelf && g.threeBigButton[0].interactable);
        // Runners 0 then 1 must leave the first score at "0" and fail.
        Race(g, 0, 1);
        Assert.Equal("0", g.scoreText[0].text);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        EngineLoop.Run(0.5f);
        // Runners 1 then 2 must give a score of "2" and a time of "00:09.91", then success. The
        // close button stays disabled until the reward is claimed.
        Race(g, 1, 2);
        Assert.Equal("2", g.scoreText[0].text);
        Assert.Equal("00:09.91", g.timeText[0].text);
        City.CloseSuc();
        Assert.False(g.obj_Close.GetComponent<Button>().interactable);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void LYBB_AndZLYYY_ShowTheirFinishedBoardsWhenAlreadyDone()
    {
        // With the done flags set, both panels must load showing the finished scores and end-state
        // objects instead of the starting ones.
        var g = Lybb(true).Item2;
        Assert.Equal("44805", string.Concat(g.scoreImage.Select(i => i.sprite.name[5])));
        Assert.True(g.tiaowan.All(o => o.activeSelf) && !g.daiding[0].activeSelf);
        var n = Zlyyy(true).Item2;
        Assert.Equal("2:0", n.scoreText[0].text + ":" + n.scoreText[1].text);
        Assert.True(n.overState_M.All(o => o.activeSelf) && !n.startState_C[0].activeSelf);
    }

    /// <summary>The LJS level with its own AT manager; done marks saved souvenir slots.</summary>
    static ATBaseManager_LJS Ljs(params int[] done)
    {
        // The LJS level keeps its saved souvenir flags in level data 10; each listed slot is
        // marked as got before anything loads.
        LevelScene.Build("LJS");
        foreach (var d in done) LevelScene.Data.BaseIDGetLevelData(10).SouvenirIsGet[d] = true;
        return City.AtMgr<ATBaseManager_LJS>();
    }

    /// <summary>Fills the two alternating slots 10 and 11 with plain tasks where the test left them empty, then loads.</summary>
    static void LoadLjs()
    {
        // A slot is filled only when the test has not put a task there itself.
        foreach (var s in new[] { 10, 11 })
            if (LevelScene.AT.baseItems[s] == null) LevelScene.Task<AT_TaskBase>("slot" + s, s, null, new AT_TaskItem[0]);
        LevelScene.Load();
    }

    static T LjsIssue<T>(int slot, int items, System.Action<T> init = null, params int[] done) where T : AT_TaskBase
    {
        Ljs(done);
        var t = City.Issue<T>(typeof(T).Name, slot, items, init);
        LoadLjs();
        return t;
    }

    [Fact]
    public void LjsLoadShowsOneOfSlots10And11TheUnfinishedOneAndClosesListedMarks()
    {
        var mgr = Ljs();
        // Marks for slots 0 and 10 are listed to be closed at load.
        mgr.hideMarkList = new System.Collections.Generic.List<int> { 0, 10 };
        var hidden = City.Issue<AT_IssueTask>("A", 0, 1);
        var shown = City.Issue<AT_IssueTask>("B", 1, 1);
        var two = Scene.Add<AT_TenAndEleven_LJS>("TenEleven", x => x.tenAndeleven = Objs("TenEleven/o", 2, true));
        LoadLjs();
        EngineLoop.Run(0.5f);
        // The listed slot 0 must end with its mark scaled to zero, while unlisted slot 1 keeps a
        // visible mark.
        Assert.Equal(Vector3.zero, hidden.triggerEle.TMark.transform.localScale);
        Assert.True(shown.triggerEle.TMark.activeSelf && shown.triggerEle.TMark.transform.localScale != Vector3.zero);
        // Exactly one of slots 10 and 11 must be active with its finish element initialised, and
        // exactly one of the two paired objects must be active.
        Assert.Single(new[] { 10, 11 }, s => mgr.baseItems[s].gameObject.activeSelf && mgr.baseItems[s].finishElement.isInit);
        Assert.Single(two.tenAndeleven, o => o.activeSelf);

        // With slot 10's souvenir saved, slot 10 must stay hidden and slot 11 must be the one
        // shown.
        mgr = Ljs(10);
        LoadLjs();
        Assert.False(mgr.baseItems[10].gameObject.activeSelf);
        Assert.True(mgr.baseItems[11].gameObject.activeSelf && mgr.baseItems[11].finishElement.isInit);
    }

    /// <summary>n clickables whose clickEvent calls click(i), as wired in the editor.</summary>
    static ElementContent[] Taps(string path, int n, System.Action<int> click)
    {
        // Same per-index capture as Wired, but on clickables' clickEvent.
        return Enumerable.Range(0, n).Select(i => { var e = LevelScene.Clickable(path + i); e.clickEvent.AddListener(() => click(i)); return e; }).ToArray();
    }

    static AT_IssueTask_BX_LJS Bx()
    {
        // Passing 10 as done makes slot 11 the shown slot of the pair, as the load test checks, so
        // this task in slot 11 can run.
        var t = LjsIssue<AT_IssueTask_BX_LJS>(11, 0, x =>
        {
            x.elementContents_youqitong = Taps("BX/tong", 3, x.Z_ClickYouQiTong);
            x.elementContents_yanliao = Taps("BX/yan", 3, x.Y_ClickYanLiao);
            x.ele_Reset = LevelScene.Clickable("BX/reset");
            x.yanliao = Objs("BX/paint", 3, false);
            x.taijitu = Objs("BX/taiji", 4, false);
            x.taijitu2 = Objs("BX/taiji2_", 6, false);
            x.sanyuanse = Objs("BX/single", 3, false);
        }, 10);
        City.Accept(t);
        return t;
    }

    static void TapAll(ElementContent[] e, params int[] idx) { foreach (var i in idx) City.Tap(e[i]); }

    [Fact]
    public void BX_PaintPairsOneTwoThenZeroTwoThenAllThreeCompleteAWrongPairFails()
    {
        var t = Bx();
        // Cans 1 and 2 followed by all three paints must show the first picture and the reset
        // button. After reset, paints 0 and 2 show picture 1. After another reset, paints 2, 0, 1
        // show picture 3 and hide picture 1.
        TapAll(t.elementContents_youqitong, 1, 2);
        TapAll(t.elementContents_yanliao, 0, 1, 2);
        Assert.True(t.taijitu[0].activeSelf && t.ele_Reset.gameObject.activeSelf);
        City.Tap(t.ele_Reset);
        TapAll(t.elementContents_yanliao, 0, 2);
        Assert.True(t.taijitu[1].activeSelf);
        City.Tap(t.ele_Reset);
        TapAll(t.elementContents_yanliao, 2, 0, 1);
        Assert.True(t.taijitu[3].activeSelf && !t.taijitu[1].activeSelf);
        Assert.True(City.Reward(t));

        t = Bx();
        // Cans 0 and 1 with paints 0 and 1 show picture 2 and fail. Again must clear that picture
        // and the paint.
        TapAll(t.elementContents_youqitong, 0, 1);
        TapAll(t.elementContents_yanliao, 0, 1);
        Assert.True(t.taijitu[2].activeSelf && City.FailShown);
        City.CloseFail();
        City.Again();
        Assert.False(t.taijitu[2].activeSelf || t.yanliao[0].activeSelf);
        TapAll(t.elementContents_youqitong, 0);
        // The same paint twice shows the single-colour object and fails. Giving up then removes
        // the task from the box.
        TapAll(t.elementContents_yanliao, 0, 0);
        Assert.True(t.sanyuanse[0].activeSelf && City.FailShown);
        City.CloseFail();
        City.GiveUp();
        Assert.False(City.InBox(t));
    }

    [Fact]
    public void HH_ShoeAskedAlongTheChainInOrderCompletesAndLinesComeBack()
    {
        Ljs();
        var items = City.Items<AT_TaskItem_HH_LJS>("HH", 4);
        // Each owner gets its own line, so the test can check that tapped items keep their own
        // text.
        for (int i = 0; i < 4; i++) items[i].chatStr = "own" + i;
        var t = LevelScene.Task<AT_IssueTask_HH_LJS>("HH", 2, LevelScene.Npc("HH/npc"), items);
        LoadLjs();
        City.Accept(t);
        // Items 2 and 1 before 0 must leave item 2's line unchanged. Tapping 0 then brings a
        // normal chat with the expected opening.
        City.TapItems(t, 2, 1);
        Assert.Equal("own2", t.ATelements[2].chatStr);
        City.TapItems(t, 0);
        Assert.StartsWith("哦", LevelScene.Said<NormalChatModel>());
        // Going back along the chain must not end the task; only item 3 finishes it.
        City.TapItems(t, 2, 1, 2);
        Assert.False((bool)Scene.Get(t, "isTaskEnd"));
        City.TapItems(t, 3);
        Assert.Equal("own3", t.ATelements[3].chatStr);
        Assert.True(City.Reward(t));
    }

    static AT_IssueTask_MDC_LJS Mdc(int seconds)
    {
        Ljs();
        // Slot 3 with two items and the given time limit. Panel 0 keeps its skip button hidden
        // until the task shows it.
        var t = City.Issue<AT_IssueTask_MDC_LJS>("MDC", 3, 2, x => x.finishTime = seconds);
        t.tC_Game0_GJT_LJS = City.Panel<TC_Game0_GJT_LJS>("GJT", 0, p =>
        {
            p.aT_IssueTask_MDC_LJS = t;
            p.skipButton = Wired(M + "GJT/main/skip", 1, i => p.OnClickSkipButton())[0];
            p.skipButton.gameObject.SetActive(false);
        });
        LoadLjs();
        City.Accept(t);
        return t;
    }

    [Fact]
    public void MDC_AcceptStartsTheGameAnAdSkipCompletesATimeoutHidesTheSkip()
    {
        var t = Mdc(180);
        var g = t.tC_Game0_GJT_LJS;
        // Accept alone must show the skip button.
        Assert.True(g.skipButton.gameObject.activeSelf);
        City.AdReady();
        LevelScene.Level.Click_OpenGamePanel(0);
        EngineLoop.Run(0.4f);
        City.Press(g.skipButton, 0.5f);
        // The ad skip must hide the skip button and disable item 0's collider. The close button is
        // enabled again only after the reward.
        Assert.False(g.skipButton.gameObject.activeSelf || t.ATelements[0].ElementContent.Box2D.enabled);
        Assert.False(g.obj_Close.GetComponent<Button>().interactable);
        Assert.True(City.Reward(t));
        Assert.True(g.obj_Close.GetComponent<Button>().interactable);

        // With a 3-second limit, the timeout must hide the skip button and drop the task from the
        // box.
        t = Mdc(3);
        EngineLoop.Run(3f);
        Assert.False(t.tC_Game0_GJT_LJS.skipButton.gameObject.activeSelf || City.InBox(t));
    }

    [Fact]
    public void MHY_EachFoundItemLiftsItsDroneAndAllComplete()
    {
        Ljs();
        var drones = City.Items<AT_TaskItem>("MHY/drone", 2);
        // Two drone items are handed to the task. Finding item 0 must hide drone 0 and only drone
        // 0.
        var t = City.Issue<AT_IssueTask_MHY_LJS>("MHY", 4, 2, x => x.person_wurenji = drones);
        LoadLjs();
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(!drones[0].gameObject.activeSelf && drones[1].gameObject.activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));
    }

    static AT_IssueTask_NGG_LJS Ngg(params int[] done)
    {
        // Two standing objects come from hidden chat items and are handed to the task, which is
        // expected to show them as people are found.
        return LjsIssue<AT_IssueTask_NGG_LJS>(6, 2, x => x.fourPersons_stand = Enumerable.Range(0, 2).Select(i => { var c = City.Item<ChatElement>("NGG/stand" + i); c.gameObject.SetActive(false); return c.gameObject; }).ToArray(), done);
    }

    [Fact]
    public void NGG_FoundPeopleStandUpAndStandAtLoadOnceDone()
    {
        var t = Ngg();
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(t.fourPersons_stand[0].activeSelf && !t.fourPersons_stand[1].activeSelf);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));

        // With slot 6 saved as done, load must show both standing objects and hide item 0.
        t = Ngg(6);
        Assert.True(t.fourPersons_stand.All(o => o.activeSelf) && !t.ATelements[0].gameObject.activeSelf);
    }

    [Fact]
    public void TXS_AcceptShowsTheEntryToGame1AndItemsComplete()
    {
        Ljs();
        // Panel 1 is a plain BaseGamePanel. The entry starts hidden and must appear only after
        // Accept.
        var g = City.Panel<BaseGamePanel>("TXS", 1);
        var t = City.Issue<AT_IssueTask_TXS_LJS>("TXS", 5, 1, x => x.elementContent = LevelScene.Clickable("TXS/entry"));
        LoadLjs();
        Assert.False(t.elementContent.gameObject.activeSelf);
        City.Accept(t);
        City.Tap(t.elementContent);
        Assert.True(g.main.activeSelf);
        g.CloseWindow();
        EngineLoop.Run(0.5f);
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Slot 13 with the chest state objects, where only box 0 starts shown. The panel's password is
    /// set to 1, 0, 2, 0, and done marks saved slots.
    /// </summary>
    static AT_IssueTask_TSC_LJS Tsc(int seconds = 180, params int[] done)
    {
        Ljs(done);
        var t = City.Issue<AT_IssueTask_TSC_LJS>("TSC", 13, 0, x =>
        {
            x.elementContent_baoxiang = LevelScene.Clickable("TSC/chest");
            x.elementContent_mima = LevelScene.Clickable("TSC/banner");
            x.baoxiang = Objs("TSC/box", 3, false);
            x.baoxiang[0].SetActive(true);
            x.tiaofu = Objs("TSC/code", 3, false);
            x.finishTime = seconds;
        });
        t.tC_Game2_TSC_LJS = City.Panel<TC_Game2_TSC_LJS>("TSC", 2, p =>
        {
            p.aT_IssueTask_TSC_LJS = t;
            p.password = new[] { 1, 0, 2, 0 };
            p.sp_Num = LevelScene.Sprites("n", 10).ToList();
            p.img_Nums = Enumerable.Range(0, 4).Select(i => Scene.Add<Image>(M + "TSC/main/d" + i)).ToArray();
            // The digit buttons share paths with the images above, so pressing an image's Button
            // calls Z_ClickMiMa with that digit's index.
            Wired(M + "TSC/main/d", 4, p.Z_ClickMiMa);
            p.skipButton = Wired(M + "TSC/main/skip", 1, i => p.OnClickSkipButton())[0];
        });
        LoadLjs();
        return t;
    }

    [Fact]
    public void TSC_BannerCodeOpensTheChestLockAWatchedAdSkipsATimeoutClosesIt()
    {
        var t = Tsc();
        var g = t.tC_Game2_TSC_LJS;
        City.Accept(t);
        City.Tap(t.elementContent_mima);
        // Tapping the banner must switch the code strip from entry 0 to entry 1.
        Assert.True(t.tiaofu[1].activeSelf && !t.tiaofu[0].activeSelf);
        City.Tap(t.elementContent_baoxiang);
        // Presses digits 0, 2, 2. Digit 2 must then show sprite n2 and the lock opens with the
        // success popup.
        foreach (var d in new[] { 0, 2, 2 }) City.Press(g.img_Nums[d].GetComponent<Button>());
        Assert.Equal("n2", g.img_Nums[2].sprite.name);
        Assert.True(City.SucShown);
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        Assert.True(t.baoxiang[1].activeSelf && t.baoxiang[2].activeSelf && !g.main.activeSelf);
        Assert.True(City.Reward(t));
        // The reward claim must hide box 2.
        Assert.False(t.baoxiang[2].activeSelf);

        g = Tsc().tC_Game2_TSC_LJS;
        City.Accept(g.aT_IssueTask_TSC_LJS);
        City.AdReady();
        City.Tap(g.aT_IssueTask_TSC_LJS.elementContent_baoxiang);
        // The next ad show is set to fail, so the skip press must give no success and leave the
        // skip button visible. A second ad then succeeds.
        lightSDK.AbsMediationAdService.FailNextShow = true;
        City.Press(g.skipButton, 0.5f);
        Assert.True(!City.SucShown && g.skipButton.gameObject.activeSelf);
        City.AdReady();
        City.Press(g.skipButton, 0.5f);
        City.CloseSuc();
        Assert.True(City.Reward(g.aT_IssueTask_TSC_LJS));

        // With a 3-second limit and the lock open, the timeout must close the panel, hide the
        // chest and drop the task from the box.
        t = Tsc(3);
        City.Accept(t);
        City.Tap(t.elementContent_baoxiang);
        EngineLoop.Run(3f);
        Assert.False(t.tC_Game2_TSC_LJS.isInOpen || t.elementContent_baoxiang.gameObject.activeSelf || City.InBox(t));

        // With slot 13 saved as done, load must show box 1 instead of box 0.
        t = Tsc(180, 13);
        Assert.True(t.baoxiang[1].activeSelf && !t.baoxiang[0].activeSelf);
    }

    static AT_TaskBase_FC_LJS Fc(params int[] done)
    {
        Ljs(done);
        // Declared before the call so the tile lambdas can capture it; they read it only on click,
        // after the assignment.
        AT_TaskBase_FC_LJS t = null;
        t = LevelScene.Task<AT_TaskBase_FC_LJS>("FC", 10, null, new AT_TaskItem[0], x =>
        {
            x.nineTran = Taps("FC/tile", 9, i => t.Z_ClickZi(i)).Select(e => e.transform).ToArray();
            x.di_qiangdong = Objs("FC/picture", 1, false)[0];
        });
        LoadLjs();
        return t;
    }

    [Fact]
    public void FC_SwappedTilesAllHomeShowThePictureAndTheSouvenir()
    {
        var t = Fc(11);
        var tiles = t.nineTran;
        // Home positions are read from the task's private ninePos, not from the tiles' starting
        // spots.
        var home = (Vector3[])Scene.Get(t, "ninePos");
        City.Tap(tiles[0]);
        // The first tap selects a tile and scales it to 1.3.
        Assert.Equal(1.3f, tiles[0].localScale.x, 3);
        City.Tap(tiles[1]);
        // For each slot whose tile is away from home, swap it with whichever tile sits on that
        // home. This puts tile i home and never moves earlier tiles that are already home, so one
        // pass solves the board.
        for (int i = 0; i < 9; i++)
            if (tiles[i].localPosition != home[i])
            {
                City.Tap(tiles[i]);
                City.Tap(tiles.First(x => x.localPosition == home[i]));
            }
        // Solving must show the picture and the souvenir element.
        Assert.True(t.di_qiangdong.activeSelf && t.finishElement.gameObject.activeSelf);
        Assert.True(City.Reward(t));

        // With slot 10 saved, load must show the picture at once and disable the tile colliders.
        t = Fc(10);
        Assert.True(t.di_qiangdong.activeSelf && !t.nineTran[0].GetComponent<ElementContent>().Box2D.enabled);
    }

    [Fact]
    public void QCXY_TheDriftingCloudTappedGivesItsSouvenirUnlessAlreadyGot()
    {
        // Runs the same scene once fresh and once with souvenir 14 already saved.
        foreach (bool done in new[] { false, true })
        {
            Ljs(done ? new[] { 14 } : new int[0]);
            var e = LevelScene.Clickable("QCXY/cloud");
            var t = LevelScene.Task<AT_TaskBase_QCXY_LJS>("QCXY", 14, null, new AT_TaskItem[0], x => { x.caiyun = e.transform; x.elementContent = e; });
            LoadLjs();
            // After 62 simulated seconds the cloud must have moved off x = 0.
            EngineLoop.Run(62f);
            Assert.NotEqual(0, e.transform.localPosition.x);
            City.Tap(e);
            // The tap completes souvenir 14 only in the fresh run; in the saved run the cloud
            // stays active.
            Assert.Equal(!done, LevelScene.Box.GetAchieveIsFinishAll(14));
            Assert.Equal(done, e.gameObject.activeSelf);
        }
    }
}
