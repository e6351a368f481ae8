/*
 * Drives the BELVEVO and YCL level tasks end to end through the City, LevelScene, Scene and
 * EngineLoop harness. A test builds a level, wires task fields, items and game panels by scene
 * path, loads, then accepts, taps items or presses buttons while advancing simulated time, and
 * asserts visibility, chat bubbles, saved level info and rewards. Private builders assemble the
 * larger tasks so several tests share one wiring, and Stage and Walk step through multi-part
 * panels. Fields must be set before LevelScene.Load, and panels that call back into a task get the
 * task reference after it is issued.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityBelvevoYclTests
{
    [Fact]
    public void CountCollectTasksShowEachKindsCount()
    {
        // Each call names a task type, its level and the progress text it must report; the
        // expected strings pair an item with collected/needed, e.g. 1/2 is one of two.
        City.CountCollect<AT_IssueTask_HHHHZ_BELVEVO>("BELVEVO", 6, 0, "编钟模型<color=#8C1111>1/2</color>");
        City.CountCollect<AT_IssueTask_NCCBH_BELVEVO>("BELVEVO", 4, 0, "兰花<color=#8C1111>1/1</color>、迎客松<color=#8C1111>0/1</color>");
        City.CountCollect<AT_IssueTask_WZXB_BELVEVO>("BELVEVO", 3, 0, "紫色<color=#8C1111>1/1</color>");
        City.CountCollect<AT_IssueTask_YFMBZ_BELVEVO>("BELVEVO", 5, 0, "竹帘<color=#8C1111>1/2</color>");
        City.CountCollect<AT_IssueTask_HASD_YCL>("YCL", 7, 0, "凿子<color=#8C1111>1/2</color>");
        City.CountCollect<AT_IssueTask_HAY_YCL>("YCL", 4, 0, "玉凉席<color=#8C1111>1/1</color>");
        City.CountCollect<AT_IssueTask_LCY_YCL>("YCL", 3, 0, "宣纸<color=#8C1111>1/1</color>");
        City.CountCollect<AT_IssueTask_TTQQ_YCL>("YCL", 8, 0, "木椅<color=#8C1111>1/3</color>");
        // The setup lambda points showObj at a scene object, so whether it is visible shows
        // whether all five items have been collected.
        var paper = City.Accepted<AT_IssueTask_YFMBZ_BELVEVO>("BELVEVO", "YFMBZ", 0, 5, y => y.showObj = Scene.Obj("YFMBZ/paper"));
        Assert.False(City.On(paper.showObj));
        // All five item indices are tapped, and only then does showObj turn on.
        City.TapItems(paper, 0, 1, 2, 3, 4);
        Assert.True(City.On(paper.showObj));
    }

    [Fact]
    public void LdmbWrapsItsRequestAtSevenCharacters()
    {
        // The request is nine characters long, so the assertion checks the wrap: seven characters,
        // a newline, then the last two.
        var t = City.Accepted<AT_IssueTask_LDMB_BELVEVO>("BELVEVO", "LDMB", 0, 1, l => l.triggerChatStr = "一二三四五六七八九");
        Assert.StartsWith("一二三四五六七\n八九", LevelScene.Said<ATTriggerChatModel>());
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void FzzsItemOpensItsPanelOnceAccepted()
    {
        LevelScene.Build("YCL");
        // Panel id 2 is registered before the task so the item tap can open it.
        var panel = City.Panel<BaseGamePanel>("FZZS", 2);
        var t = City.Issue<AT_IssueTask_FZZS_YCL>("FZZS", 0, 1);
        LevelScene.Load();
        // Tapping before the task is accepted must not open the panel.
        City.Tap(t.ATelements[0]);
        Assert.False(City.On(panel.main));
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(City.On(panel.main));
    }

    [Fact]
    public void RmhFourMoreTapsCompleteAndARefusalDoesNotDeadenTheNpc()
    {
        // One slot means only one task can be held, so the first task blocks RMH from entering the
        // box.
        LevelScene.Build("YCL", slots: 1);
        var first = City.Issue<AT_IssueTask>("First", 0, 1);
        var t = City.Issue<AT_IssueTask_RMH_YCL>("RMH", 1, 0);
        // The trigger limit is set before loading so it applies from the first tap.
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        City.LoadAccept(first);
        City.Accept(t);
        Assert.False(City.InBox(t));
        // Failing the first task frees the only slot; the three-second run lets that settle before
        // RMH is tapped again.
        first.TaskManualFail();
        EngineLoop.Run(3f);
        // Each tap waits 4.5 s; the first after the slot frees puts RMH in the box.
        City.Tap(t.triggerEle, 4.5f);
        Assert.True(City.InBox(t));
        // Three more taps, four in all, lead to the line checked next; newlines are stripped so
        // wrapping does not affect the comparison.
        for (int i = 0; i < 3; i++) City.Tap(t.triggerEle, 4.5f);
        Assert.Equal("前面客人的作品，马上就好了！", t.GetNowChatStr().Replace("\n", ""));
        // Accepting again after the refusals gives the closing line and the reward, so the NPC
        // stays usable after being refused.
        City.Accept(t);
        Assert.Equal("既然你这么坚持不懈，那就给你吧。", t.GetNowChatStr().Replace("\n", ""));
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void RczbRefusalKeepsItsNpcAndALaterAcceptWorks()
    {
        LevelScene.Build("BELVEVO", slots: 1);
        // The cap is set before the task is built and loaded, as in the RMH case.
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        var first = City.Issue<AT_IssueTask>("First", 0, 1);
        var npcs = Enumerable.Range(0, 3).Select(i => LevelScene.Npc("RCZB/npc" + i)).ToArray();
        // RCZB has no issuing NPC of its own (null) and no items; its three stage NPCs, lines and
        // buttons go in through the setup lambda.
        var t = LevelScene.Task<AT_IssueTask_RCZB_BELVEVO>("RCZB", 1, null, new AT_TaskItem[0], r =>
        {
            r.triggerEle_BELVEVO = npcs;
            r.triggerChatStr_BELVEVO = new[] { "一", "二", "三" };
            r.rewardTankWord_BELVEVO = new[] { "a", "b", "c" };
            r.taskFailChatStr_BELVEVO = new[] { "x", "y", "z" };
            r.btns = City.Objs("RCZB/btn", 3);
            // Only the first room's panel is wired, since this test checks only that stage one
            // starts.
            r.tC_Game2_L1_BELVEVO = City.Panel<TC_Game2_L1_BELVEVO>("L1", 1, g => { g.kettle = City.Btn("Canvas_UI/GamePanels/L1/main/kettle"); g.skipButton = City.Btn("Canvas_UI/GamePanels/L1/main/skip"); });
        });
        City.LoadAccept(first);
        // While the first task holds the slot, tapping the first NPC must leave RCZB out of the
        // box yet keep that NPC as its trigger.
        City.Tap(npcs[0], 3f);
        Assert.False(City.InBox(t));
        Assert.Same(npcs[0], t.triggerEle);
        first.TaskManualFail();
        // Once the slot is free, a single tap on the same NPC accepts; the kettle becoming enabled
        // shows stage one began.
        City.Tap(npcs[0]);
        Assert.True(City.InBox(t));
        Assert.True(t.isTrigger[0] && t.tC_Game2_L1_BELVEVO.kettle.enabled);
        // No exception may reach the engine loop during the refusal and later accept.
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void XmzxPiecesStepBounceAndAllAtTheEndComplete()
    {
        LevelScene.Build("YCL");
        var t = City.Issue<AT_IssueTask_XMZX_YCL>("XMZX", 0, 2, x =>
        {
            // Two pieces must both reach their ends for the task to complete.
            x.moveAllCount = 2;
            x.endPos = new[] { Scene.Obj("XMZX/end0").transform, Scene.Obj("XMZX/end1").transform };
        });
        // Each end sits 0.6 to the right of its piece. The check below expects a piece tapped
        // three times at end minus 0.3, so it steps 0.3 per tap and bounces back from the end:
        // start, +0.3, end, then end-0.3.
        t.endPos[0].position = t.ATelements[0].transform.position + new Vector3(0.6f, 0, 0);
        t.endPos[1].position = t.ATelements[1].transform.position + new Vector3(0.6f, 0, 0);
        City.LoadAccept(t);
        City.TapItems(t, 0, 0, 0);
        Assert.Equal(t.endPos[0].position.x - 0.3f, t.ATelements[0].transform.position.x, 3);
        // Two taps take piece 1 to its end, but the task must not finish while piece 0 is off its
        // end.
        City.TapItems(t, 1, 1);
        Assert.False(City.InBox(t) && t.triggerEle.QMark.activeSelf);
        // Three more taps move piece 0 from end-0.3 back and forth and leave it on its end, so
        // both pieces are in place and the reward follows.
        City.TapItems(t, 0, 0, 0);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void Door13FirstOpensThenItsPanelAndOtherIndicesFlashTheDoor()
    {
        LevelScene.Build("BELVEVO");
        var p4 = City.Panel<BaseGamePanel>("LWY", 4);
        var p2 = City.Panel<BaseGamePanel>("L2", 2);
        // openIndex 4 targets the LWY panel registered with id 4 above.
        var d = Scene.Add<AT_ClickDoor13_BELVEVO>("Door13", x => { x.door = Scene.Obj("Door13/open"); x.closeDoor = Scene.Obj("Door13/closed"); x.openIndex = 4; });
        // The door starts closed so the first click can be seen to open it.
        d.door.SetActive(false);
        LevelScene.Load();
        // With index 4 the first click only opens the door; the panel waits for a second click.
        d.ClickDoor();
        Assert.True(City.On(d.door) && !City.On(d.closeDoor) && !City.On(p4.main));
        d.ClickDoor();
        Assert.True(City.On(p4.main));
        // The door is reset to closed before index 2 is tried, so this case starts the same way.
        d.door.SetActive(false); d.closeDoor.SetActive(true);
        d.openIndex = 2;
        // With index 2 one click both shows the door and opens panel 2, and 1.1 s later the door
        // swaps back to closed.
        d.ClickDoor();
        Assert.True(City.On(d.door) && City.On(p2.main));
        EngineLoop.Run(1.1f);
        Assert.True(!City.On(d.door) && City.On(d.closeDoor));
    }

    [Fact]
    public void HrjzToyPassesFromStudentToStudentInOrder()
    {
        LevelScene.Build("BELVEVO");
        var items = City.Items<AT_TaskItem_HRJZ_BELVEVO>("HRJZ/item", 3);
        // A chat string is set on the first student so the test can check it is not overwritten
        // later.
        items[0].chatStr = "我是甲";
        // The third item starts hidden; it must appear only after the toy is handed on.
        items[2].gameObject.SetActive(false);
        var t = LevelScene.Task<AT_IssueTask_HRJZ_BELVEVO>("HRJZ", 0, LevelScene.Npc("HRJZ/npc"), items, h => h.showObj = Scene.Obj("HRJZ/show"));
        City.LoadAccept(t);
        // Tapping the second student before the first gives no bubble, so the order is enforced.
        City.Tap(items[1]);
        Assert.Null(City.Bubble());
        City.Tap(items[0]);
        Assert.Equal("玩具吗？已经不在我这里了，我给了戴帽子的同学。", City.Bubble());
        // After the first student speaks, the third item must still be hidden until the second
        // student is tapped.
        Assert.False(City.On(items[2]));
        City.Tap(items[1]);
        Assert.Equal("是这个玩具吗？给你。", City.Bubble());
        City.Tap(items[2]);
        // The first student's own chat string is still intact after the exchange.
        Assert.Equal("我是甲", items[0].chatStr);
        Assert.True(City.Reward(t));
    }

    /// <summary>A button wired in the editor to the handler; pressing it goes through EngineLoop.Click.</summary>
    private static Button Wired(string path, UnityEngine.Events.UnityAction a)
    {
        // The listener is added on top of whatever City.Btn sets up; a handler that captures a
        // variable reads it when clicked, not when added.
        var b = City.Btn(path);
        b.onClick.AddListener(a);
        return b;
    }

    /// <summary>
    /// Clicks go through EngineLoop on the component's GameObject; times of zero or less presses
    /// nothing.
    /// </summary>
    private static void Press(Component c, int times = 1) { for (int i = 0; i < times; i++) EngineLoop.Click(c.gameObject); }

    /// <summary>
    /// Builds the JZ drill panel (id 0) and its task, accepts the task and taps its item twice,
    /// which leaves the panel open for the caller.
    /// </summary>
    private static TC_Game1_CiZuan_BELVEVO Drill(out AT_IssueTask_JZ_BELVEVO jz)
    {
        LevelScene.Build("BELVEVO");
        const string p = "Canvas_UI/GamePanels/JZ/main/";
        // g starts as null so the button lambdas capture the variable; it holds the panel by the
        // time any button is clicked.
        TC_Game1_CiZuan_BELVEVO g = null;
        g = City.Panel<TC_Game1_CiZuan_BELVEVO>("JZ", 0, d =>
        {
            d.textTime = City.Txt(p + "time");
            d.bigCircle = Scene.Obj(p + "big").transform; d.smallCircle = Scene.Obj(p + "small").transform; d.zhuzi = Scene.Obj(p + "zhuzi").transform;
            // Four buttons, each wired to Click with its own index; i is a lambda parameter, so
            // each handler keeps its own value.
            d.btns = Enumerable.Range(0, 4).Select(i => Wired(p + "btn" + i, () => g.Click(i))).ToArray();
            d.trans = City.Objs(p + "force", 4).Select(o => o.transform).ToArray();
            // The four-entry target order the drill is checked against.
            d.correctOrder = new[] { 1, 4, 0, 0 };
            d.dong = City.Objs(p + "hole", 2).Select(o => o.transform).ToArray();
            d.zuan = City.Objs(p + "drill", 2).Select(o => o.transform).ToArray();
            d.skip = City.Btn(p + "skip");
        });
        // Task and panel reference each other; the panel gets the task after City.Issue returns
        // it.
        jz = City.Issue<AT_IssueTask_JZ_BELVEVO>("JZ", 0, 1, t => t.tc_Game1_CiZhuan_BELVEVO = g);
        g.aT_IssueTask_JZ_BELVEVO = jz;
        City.LoadAccept(jz);
        // Two taps on item 0 are what leave the drill panel showing, as the drill test checks
        // first.
        City.TapItems(jz, 0, 0);
        return g;
    }

    [Fact]
    public void JzDrillCountsReadClockwiseFromTheFirstMatchSinkTheDrills()
    {
        var g = Drill(out var jz);
        Assert.True(City.On(g.main));
        // Five presses on the first button leave force marker 0 at local y 1, and the fourth
        // button stays enabled for the finishing press.
        Press(g.btns[0], 5);
        Assert.Equal(1f, g.trans[0].localPosition.y, 3);
        Assert.True(g.btns[3].enabled);
        Press(g.btns[3]);
        Assert.False(g.btns[3].enabled);
        // After the last button disables itself, 2.5 s is enough for the panel and the task item
        // to close and the reward to be given.
        EngineLoop.Run(2.5f);
        Assert.False(City.On(g.main) || City.On(jz.ATelements[0]));
        Assert.True(City.Reward(jz));
    }

    [Fact]
    public void JzDrillTimesOutToFailThenRetryResets()
    {
        var g = Drill(out var jz);
        // Two presses on the second button do not finish the drill, so only the timer can end it.
        Press(g.btns[1], 2);
        // The failure must not show by 23 s but must by 24.5 s, with the readout at 00; the
        // timeout lies between those marks.
        EngineLoop.Run(23f);
        Assert.False(City.FailShown);
        EngineLoop.Run(1.5f);
        Assert.True(City.FailShown && g.textTime.text == "00");
        City.CloseFail();
        // Retrying resets marker 1 to y 0, and 1.1 s in the readout shows 24 again.
        City.Again();
        Assert.Equal(0f, g.trans[1].localPosition.y, 3);
        EngineLoop.Run(1.1f);
        Assert.Equal("24", g.textTime.text);
    }

    [Fact]
    public void NmjWrongLionFailsRetryThenTheRightOneSlidesAsideAndShowsTheBrother()
    {
        LevelScene.Build("BELVEVO");
        var npc = LevelScene.Npc<AT_TriggerElement_NMJ_BELVEVO>("NMJ/npc");
        // The NPC's mask object is wired separately from the task's mask and must start hidden,
        // while the task's mask shows.
        npc.mianju = Scene.Obj("NMJ/npc/mask");
        var t = LevelScene.Task<AT_IssueTask_NMJ_BELVEVO>("NMJ", 0, npc, LevelScene.Items("NMJ", 4), n => { n.mianju = Scene.Obj("NMJ/mask"); n.didi = Scene.Obj("NMJ/didi"); });
        LevelScene.Load();
        Assert.False(City.On(npc.mianju));
        Assert.True(City.On(t.mianju) && !City.On(t.didi));
        // The correct lion is read from the private field tempIndex; the wrong one is the next
        // index mod 4, e.g. right 3 gives wrong 0.
        int right = (int)Scene.Get(t, "tempIndex"), wrong = (right + 1) % 4;
        City.Accept(t);
        City.TapItems(t, wrong);
        // A wrong lion on the first try brings up the failure popup with the hiding line.
        Assert.Equal("弟弟没有躲在这个石狮子后面~", LevelScene.Popups.GetChallangeFailTC_YJTc().txt_Info.text);
        City.CloseFail();
        City.Again();
        // After a retry the same wrong lion gives only a bubble, not another failure.
        City.TapItems(t, wrong);
        Assert.Equal("不在我这里哦！", City.Bubble());
        float x = t.ATelements[right].transform.position.x;
        // The first tap on the right lion slides it 0.2 to the right without showing the brother;
        // the second tap shows him and gives the reward.
        City.TapItems(t, right);
        Assert.Equal(x + 0.2f, t.ATelements[right].transform.position.x, 3);
        Assert.False(City.On(t.didi));
        City.TapItems(t, right);
        Assert.True(City.On(t.didi));
        Assert.True(City.Reward(t));
    }

    private static HCUvPlay_Sprite Uv(string path)
    {
        // The SpriteRenderer is added first so the UV player has a renderer on its GameObject; it
        // gets two sprites named uv0 and uv1.
        Scene.Add<SpriteRenderer>(path);
        return Scene.Add<HCUvPlay_Sprite>(path, u => u.uvs = LevelScene.Sprites("uv", 2));
    }

    private static Button ImgBtn(string path, UnityEngine.Events.UnityAction a = null)
    {
        // An Image is added before the Button, so the button has a graphic; with no handler it is
        // a plain button.
        City.Img(path);
        return a == null ? City.Btn(path) : Wired(path, a);
    }

    /// <summary>The three-room RCZB task (slot 13) with its NPCs (the first two send on to the next room) and the L1/L2/L3 panels (ids 1-3).</summary>
    private static AT_IssueTask_RCZB_BELVEVO Rczb()
    {
        LevelScene.Build("BELVEVO");
        // Six chime clips, named 1 to 6, so a test can check which one was played.
        City.Audio<AudioDataSource_BELVEVO>(Enumerable.Range(1, 6).Select(i => "Audio_BianZhong" + i + "_BELVEVO").ToArray());
        var door = Scene.Add<AT_ClickDoor13_BELVEVO>("Door13", d => { d.door = Scene.Obj("Door13/open"); d.closeDoor = Scene.Obj("Door13/closed"); });
        const string g = "Canvas_UI/GamePanels/";
        // These start as null so the button lambdas below capture the variables, which are filled
        // in before any click.
        AT_IssueTask_RCZB_BELVEVO t = null;
        TC_Game2_L1_BELVEVO l1 = null; TC_Game2_L2_BELVEVO l2 = null; TC_Game2_L3_BELVEVO l3 = null;
        l1 = City.Panel<TC_Game2_L1_BELVEVO>("L1", 1, x =>
        {
            x.kettle = ImgBtn(g + "L1/main/kettle", () => l1.ClickKettle());
            x.right = ImgBtn(g + "L1/main/right", () => l1.ClickRight()); x.left = ImgBtn(g + "L1/main/left", () => l1.ClickLeft());
            x.rightKettle = Scene.Add<CanvasGroup>(g + "L1/main/rk"); x.leftKettle = Scene.Add<CanvasGroup>(g + "L1/main/lk");
            x.rightLotus = City.Img(g + "L1/main/rl"); x.leftLotus = City.Img(g + "L1/main/ll");
            // The sprites are named so tests can tell a white lotus from a red one by sprite.name.
            x.whiteSpr = new Sprite { name = "white" }; x.redSpr = new Sprite { name = "red" };
            x.skipButton = Wired(g + "L1/main/skip", () => l1.OnClickSkipButton());
            x.aTBaseMananger = LevelScene.AT; x.aT_ClickDoor13_BELVEVO = door;
        });
        l2 = City.Panel<TC_Game2_L2_BELVEVO>("L2", 2, x =>
        {
            x.btns = Enumerable.Range(0, 5).Select(i => Wired(g + "L2/main/bell" + i, () => l2.ClickBtn(i))).ToArray();
            x.skipButton = Wired(g + "L2/main/skip", () => l2.OnClickSkipButton());
            x.aT_ClickDoor13_BELVEVO = door;
        });
        l3 = City.Panel<TC_Game2_L3_BELVEVO>("L3", 3, x =>
        {
            x.notePar = Scene.Obj(g + "L3/main/notes");
            // Eleven notes: the first ten get indices 0-9 and red, the eleventh gets 99 and blue,
            // so it never fits the sequence.
            x.notes = Enumerable.Range(0, 11).Select(i => Scene.Add<TC_Game2_L3_Note_BELVEVO>(g + "L3/main/notes/n" + i, n => { n.index = i < 10 ? i : 99; n.color = i < 10 ? "red" : "blue"; })).ToArray();
            // Each note's button is found by the note object's name, and clicking it passes that
            // note to SetNoteClick.
            foreach (var n in x.notes) Wired(g + "L3/main/notes/" + n.name, () => l3.SetNoteClick(n));
            x.skipButton = Wired(g + "L3/main/skip", () => l3.OnClickSkipButton());
            x.aT_ClickDoor13_BELVEVO = door;
        });
        // The first two NPCs use the RCZB trigger type, which carries the hand-on fields set
        // below; the third is a plain trigger element.
        var npcs = new AT_TriggerElement[]
        {
            LevelScene.Npc<AT_TriggerElement_RCZB_BELVEVO>("RCZB/npc0"), LevelScene.Npc<AT_TriggerElement_RCZB_BELVEVO>("RCZB/npc1"), LevelScene.Npc("RCZB/npc2")
        };
        // NPC 0 sends on to index 2 and remembers L1 as its last room; NPC 1 sends on to 3 and
        // remembers L2. endStr is the line they say when doing so.
        for (int i = 0; i < 2; i++) { var r = (AT_TriggerElement_RCZB_BELVEVO)npcs[i]; r.endStr = "去下一间" + i; r.nextSceneIndex = i + 2; r.lastTC = i == 0 ? l1.main : l2.main; }
        t = LevelScene.Task<AT_IssueTask_RCZB_BELVEVO>("RCZB", 13, null, new AT_TaskItem[0], r =>
        {
            r.triggerEle_BELVEVO = npcs;
            r.triggerChatStr_BELVEVO = new[] { "浇花", "敲钟", "音符" };
            r.rewardTankWord_BELVEVO = new[] { "a", "b", "c" };
            r.taskFailChatStr_BELVEVO = new[] { "x", "y", "z" };
            r.btns = City.Objs("RCZB/btn", 3);
            r.tC_Game2_L1_BELVEVO = l1; r.tC_Game2_L2_BELVEVO = l2; r.tC_Game2_L3_BELVEVO = l3;
        });
        // All three rooms point back at the same task.
        l1.aT_IssueTask_RCZB_BELVEVO = l2.aT_IssueTask_RCZB_BELVEVO = l3.aT_IssueTask_RCZB_BELVEVO = t;
        // Starting state: notes hidden, kettle and bells disabled, and skips and spouts hidden
        // until a stage is accepted.
        l3.notePar.SetActive(false);
        l1.kettle.enabled = false;
        foreach (var b in l2.btns) b.enabled = false;
        foreach (var b in new[] { l1.skipButton, l2.skipButton, l3.skipButton, l1.left, l1.right }) b.gameObject.SetActive(false);
        LevelScene.Load();
        // An ad is made ready so the skip buttons can succeed.
        City.AdReady();
        return t;
    }

    /// <summary>
    /// The first level's saved LevelInfo string, searched as a substring for saved choices such as
    /// Left, Right or a burrow cell.
    /// </summary>
    private static string Lotus { get { return LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo; } }

    /// <summary>Accepts the current stage at its NPC and opens its room (panel stage+1).</summary>
    private static void Stage(AT_IssueTask_RCZB_BELVEVO t, int stage, bool skip = false)
    {
        // The stage's NPC must already be the task's current trigger, or the stages are out of
        // step.
        Assert.Same(t.triggerEle_BELVEVO[stage], t.triggerEle);
        City.Accept(t);
        // Stage 0 opens panel 1 (L1), stage 1 opens L2, stage 2 opens L3.
        LevelScene.Level.Click_OpenGamePanel(stage + 1);
        EngineLoop.Run(0.5f);
        if (!skip) return;
        // The array index picks the skip button of the room matching the stage.
        Press(new Component[] { t.tC_Game2_L1_BELVEVO.skipButton, t.tC_Game2_L2_BELVEVO.skipButton, t.tC_Game2_L3_BELVEVO.skipButton }[stage]);
        EngineLoop.Run(1f);
    }

    [Fact]
    public void RczbL1LosingSpoutShowsAWhiteLotusThenTheOtherSpoutWinsAndIsSaved()
    {
        var t = Rczb();
        var l1 = t.tC_Game2_L1_BELVEVO;
        // Before stage one is accepted, the kettle and the skip button must not both be live.
        Assert.False(l1.kettle.enabled && City.On(l1.skipButton));
        Stage(t, 0);
        Assert.True(l1.kettle.enabled && City.On(l1.skipButton));
        // The private tempInt picks the winning spout: below 3 means the right spout wins.
        bool rightWins = (int)Scene.Get(l1, "tempInt") < 3;
        Press(l1.kettle);
        Assert.True(City.On(l1.left) && City.On(l1.right));
        // The losing spout is pressed first; after 4.2 s its lotus is white and the failure shows.
        Press(rightWins ? l1.left : l1.right);
        EngineLoop.Run(4.2f);
        Assert.Equal("white", (rightWins ? l1.leftLotus : l1.rightLotus).sprite.name);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        Press(l1.kettle);
        // On retry the winning spout is pressed, its side is saved in LevelInfo, and the trigger
        // moves on to the second NPC.
        Press(rightWins ? l1.right : l1.left);
        EngineLoop.Run(3.2f);
        Assert.Contains(rightWins ? "Right" : "Left", Lotus);
        Assert.Same(t.triggerEle_BELVEVO[1], t.triggerEle);
        // The new trigger shows its T mark and the first NPC its Q mark.
        Assert.True(City.On(t.triggerEle.TMark) && City.On(t.triggerEle_BELVEVO[0].QMark));
    }

    [Fact]
    public void RczbL2ChimesOutOfOrderFailThenInOrderMoveToTheLastStage()
    {
        var t = Rczb();
        var l2 = t.tC_Game2_L2_BELVEVO;
        // Skipping L1 saves Right as the lotus side.
        Stage(t, 0, skip: true);
        Assert.Contains("Right", Lotus);
        Stage(t, 1);
        Assert.True(l2.btns[0].enabled && City.On(l2.skipButton));
        // All five bells pressed out of order: chime clip 5 still plays, the bells are disabled,
        // and the failure shows after 1.2 s.
        foreach (var b in new[] { 1, 0, 2, 3, 4 }) Press(l2.btns[b]);
        Assert.True(City.Played("Audio_BianZhong5_BELVEVO"));
        Assert.False(l2.btns[0].enabled);
        EngineLoop.Run(1.2f);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // In order 0 to 4 the stage completes and the trigger moves to the third NPC.
        for (int b = 0; b < 5; b++) Press(l2.btns[b]);
        Assert.Same(t.triggerEle_BELVEVO[2], t.triggerEle);
        // Neither the failed run nor the retry may throw inside the engine loop.
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RczbL3WrongTenthNoteFailsWithoutWinningThenTenChainedNotesComplete()
    {
        var t = Rczb();
        var l3 = t.tC_Game2_L3_BELVEVO;
        Stage(t, 0, skip: true);
        Stage(t, 1, skip: true);
        Stage(t, 2);
        Assert.True(City.On(l3.notePar));
        // Nine notes in sequence; note 7 is hidden afterwards.
        for (int n = 0; n < 9; n++) Press(l3.notes[n]);
        Assert.False(City.On(l3.notes[7]));
        // The blue note (index 99) as the tenth choice fails the stage without winning the task,
        // so no Q mark shows on the trigger.
        Press(l3.notes[10]);
        EngineLoop.Run(0.5f);
        Assert.True(City.FailShown);
        Assert.False(City.On(t.triggerEle.QMark));
        City.CloseFail();
        City.Again();
        // On retry note 0 is pressed twice before the rest, and the sequence still completes once
        // note 9 is pressed.
        Press(l3.notes[0], 2);
        for (int n = 1; n < 9; n++) Press(l3.notes[n]);
        Assert.False(City.On(t.triggerEle.QMark));
        Press(l3.notes[9]);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void RczbStageNpcSendsOnToTheNextRoomAndMoveLevelWalksBetweenRooms()
    {
        var t = Rczb();
        var l1 = t.tC_Game2_L1_BELVEVO;
        // L1 is opened without accepting a stage, to test walking between rooms alone.
        LevelScene.Level.Click_OpenGamePanel(1);
        // Moving one room forward shows L2 after 0.6 s and sets the door's openIndex to 1.
        l1.Z_MoveLevel(1);
        EngineLoop.Run(0.6f);
        Assert.True(!City.On(l1.main) && City.On(t.tC_Game2_L2_BELVEVO.main));
        Assert.Equal(1, l1.aT_ClickDoor13_BELVEVO.openIndex);
        t.tC_Game2_L2_BELVEVO.CloseWindow();
        Stage(t, 0, skip: true);
        // After stage one, tapping its NPC gives its endStr, and 3 s later it has taken the player
        // to L2.
        City.Tap(t.triggerEle_BELVEVO[0], 1f);
        Assert.Equal("去下一间0", City.Bubble());
        EngineLoop.Run(3f);
        Assert.True(!City.On(l1.main) && City.On(t.tC_Game2_L2_BELVEVO.main));
        // Moving back by one returns to L1.
        t.tC_Game2_L2_BELVEVO.Z_MoveLevel(-1);
        EngineLoop.Run(0.6f);
        Assert.True(City.On(l1.main) && !City.On(t.tC_Game2_L2_BELVEVO.main));
        // The first NPC no longer shows a Q mark; the current trigger keeps its T mark.
        Assert.False(City.On(t.triggerEle_BELVEVO[0].QMark));
        Assert.True(City.On(t.triggerEle.TMark));
    }

    [Fact]
    public void RczbGivingUpAStageFailsTheTaskAndClearsTheSavedLotus()
    {
        var t = Rczb();
        Stage(t, 0, skip: true);
        Stage(t, 1);
        // Bells pressed from 4 down to 0 fail stage two.
        for (int b = 4; b >= 0; b--) Press(t.tC_Game2_L2_BELVEVO.btns[b]);
        EngineLoop.Run(1.2f);
        City.CloseFail();
        // Giving up ends the task, takes it out of the box and removes the Right lotus saved by
        // stage one.
        City.GiveUp();
        Assert.False(City.InBox(t));
        Assert.DoesNotContain("Right", Lotus);
        Assert.True(City.Ended(t));
    }

    [Fact]
    public void ThywDialsSetToEightAndTwelveSprayWaterAndTheNpcGetsTheProp()
    {
        LevelScene.Build("BELVEVO");
        const string p = "Canvas_UI/GamePanels/THYW/main/";
        // Panel id 5 with the hour (sz) and minute (fz) dial buttons.
        var game = City.Panel<TC_Game4_THYW_BELVEVO>("THYW", 5, g => { g.sz_Btn = City.Btn(p + "sz"); g.fz_Btn = City.Btn(p + "fz"); });
        var t = City.Issue<AT_IssueTask_THYW_BELVEVO>("THYW", 0, 0, x =>
        {
            x.gang = Scene.Add<SpriteRenderer>("THYW/gang"); x.gang2 = Scene.Add<SpriteRenderer>("THYW/gang2");
            x.hCUvPlay_Sprite = Uv("THYW/water"); x.hCUvPlay_Sprite2 = Uv("THYW/water2");
            x.prop = Scene.Obj("THYW/prop");
            x.tC_Game4_THYW_BELVEVO = game;
        });
        game.aT_IssueTask_THYW_BELVEVO = t;
        // The jars start fully transparent and the prop hidden; the jar alpha is checked again at
        // the end.
        t.gang.color = t.gang2.color = new Color(1, 1, 1, 0);
        t.prop.SetActive(false);
        LevelScene.Load();
        // The starting dial positions come from private counters, mod 12; the hour dial must not
        // already be at 8.
        int sz = (int)Scene.Get(game, "szCount") % 12, fz = (int)Scene.Get(game, "fzCount") % 12;
        Assert.NotEqual(8, sz);
        City.Accept(t);
        t.ClickZhong();
        Assert.True(City.On(game.main));
        // (20 - sz) mod 12 presses bring the hour dial to 8; e.g. sz 3 gives 17 mod 12 = 5
        // presses, 3+5 = 8.
        Press(game.sz_Btn, (20 - sz) % 12);
        EngineLoop.Run(1.1f);
        // If the minute dial already reads 0 the panel may already have closed; otherwise it must
        // still be open.
        Assert.True(fz == 0 || City.On(game.main));
        // (12 - fz) mod 12 presses bring the minute dial to 12, i.e. 0 mod 12; e.g. fz 5 gives 7
        // presses.
        Press(game.fz_Btn, (12 - fz) % 12);
        EngineLoop.Run(1.5f);
        Assert.False(City.On(game.main));
        // Water plays first with the prop hidden; 3.1 s later the water stops, the prop appears
        // and the jar is opaque.
        Assert.True(City.On(t.hCUvPlay_Sprite) && !City.On(t.prop));
        EngineLoop.Run(3.1f);
        Assert.True(!City.On(t.hCUvPlay_Sprite) && City.On(t.prop));
        Assert.Equal(1f, t.gang.color.a, 3);
        // Picking up the prop hides it and gives the reward.
        t.GetPorp();
        Assert.False(City.On(t.prop));
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void YlpBoardsSelectDeselectAndSwapUntilEachHangsInItsPlace()
    {
        LevelScene.Build("BELVEVO");
        var items = City.Items<AT_TaskItem_YLP_BELVEVO>("YLP/item", 3);
        // Each board shows its sprite through its own renderer.
        foreach (var b in items) b.ima = b.ElementContent.SprteR;
        var t = LevelScene.Task<AT_IssueTask_YLP_BELVEVO>("YLP", 0, LevelScene.Npc("YLP/npc"), items, y => { y.sprPaiBian = LevelScene.Sprites("pai", 3); y.aT_TaskItem_YLP_TWGs = items.ToList(); });
        LevelScene.Load();
        // Loading shuffles the boards, and each board's sprite is then pai plus its index.
        Assert.NotEqual(1, items[0].index);
        Assert.All(items, b => Assert.Equal("pai" + b.index, b.ima.sprite.name));
        City.Accept(t);
        City.Tap(items[2]);
        // A tap selects a board (scale 1.2), a second tap on it deselects it (scale 1).
        Assert.Equal(1.2f, items[2].transform.localScale.x, 3);
        City.Tap(items[2]);
        Assert.Equal(1f, items[2].transform.localScale.x, 3);
        void Swap(int a, int b) { City.Tap(items[a]); City.Tap(items[b]); }
        // If the shuffle already left every board in place, one swap unsorts them so the swap
        // check below has something to check.
        if (items.All(b => b.index == System.Array.IndexOf(items, b))) Swap(0, 1);
        int before = items[0].index;
        // A swap exchanges indices: board 1 takes the index board 0 had.
        Swap(0, 1);
        Assert.Equal(before, items[1].index);
        // For each place i the board showing index i is swapped in; three boards need at most two
        // swaps.
        for (int i = 0; i < 3; i++)
        {
            int j = System.Array.FindIndex(items, b => b.index == i);
            if (j != i) Swap(i, j);
        }
        Assert.True(City.Reward(t));
    }

    private static AT_IssueTask_ZNBF_BELVEVO Znbf()
    {
        LevelScene.Build("BELVEVO");
        var items = City.Items<AT_TaskItem_ZNBF_BELVEVO>("ZNBF/item", 6);
        // Indices 0-5 are set so the pairs can be named by item index.
        for (int i = 0; i < 6; i++) items[i].index = i;
        SpriteRenderer[] Srs(string n) => Enumerable.Range(0, 3).Select(i => Scene.Add<SpriteRenderer>("ZNBF/" + n + i)).ToArray();
        var t = LevelScene.Task<AT_IssueTask_ZNBF_BELVEVO>("ZNBF", 0, LevelScene.Npc("ZNBF/npc"), items, z =>
        {
            z.startIma = items.Select(b => b.ElementContent.SprteR).ToArray();
            z.yellowIma = City.Objs("ZNBF/yellow", 6);
            // Three error and three hint renderers, one per pair.
            z.errorIma = Srs("error"); z.correctIma = Srs("hint");
        });
        // All highlights, errors and hints start hidden.
        foreach (var o in t.yellowIma.Concat(t.errorIma.Concat(t.correctIma).Select(r => r.gameObject))) o.SetActive(false);
        City.LoadAccept(t);
        return t;
    }

    /// <summary>
    /// Taps both items of a pair, then gives the match 0.2 s to resolve.
    /// </summary>
    private static void Pair(AT_TaskBase t, int a, int b) { City.TapItems(t, a, b); EngineLoop.Run(0.2f); }

    [Fact]
    public void ZnbfThreeHintedPairsBlackenInTurnAndComplete()
    {
        var t = Znbf();
        // Hint 0 shows from the start, marking the first pair, items 4 and 5.
        Assert.True(City.On(t.correctIma[0]));
        // Tapping the same item twice deselects it, so its yellow highlight is off.
        City.TapItems(t, 3, 3);
        Assert.False(City.On(t.yellowIma[3]));
        Pair(t, 4, 5);
        // A matched pair turns black, and 0.5 s later hint 0 gives way to hint 1.
        Assert.Equal(Color.black, t.startIma[4].color);
        EngineLoop.Run(0.5f);
        Assert.True(!City.On(t.correctIma[0]) && City.On(t.correctIma[1]));
        Pair(t, 2, 3);
        EngineLoop.Run(0.5f);
        Assert.True(City.On(t.correctIma[2]));
        // The last pair is tapped in reverse order and still matches; 1.5 s later the items are
        // hidden and the reward is given.
        Pair(t, 1, 0);
        EngineLoop.Run(1.5f);
        Assert.False(City.On(t.ATelements[0]));
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void ZnbfAWrongPairShowsTheErrorClearsTheBoardAndFailsTheTask()
    {
        var t = Znbf();
        // Items 2 and 3 are not the hinted first pair, so the error shows.
        Pair(t, 2, 3);
        EngineLoop.Run(0.2f);
        Assert.True(City.On(t.errorIma[0]));
        EngineLoop.Run(0.5f);
        // Half a second later the board is cleared, the hint hidden and the failure shown; after
        // closing, the task is ended with no retry.
        Assert.False(City.On(t.ATelements[2]) || City.On(t.correctIma[0]));
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.False(City.InBox(t));
        Assert.True(City.Ended(t));
    }

    private static AT_TaskBase_GX_BELVEVO Gx()
    {
        LevelScene.Build("BELVEVO");
        var t = LevelScene.Task<AT_TaskBase_GX_BELVEVO>("GX", 0, null, LevelScene.Items("GX", 3), g =>
        {
            g.pos = Scene.Obj("GX/tree/pos").transform;
            g.shu = Scene.Add<DragonBones.UnityArmatureComponent>("GX/tree");
            // endTime and endPos feed the tree shake; the prop is checked at endPos afterwards.
            g.endTime = 3;
            g.endPos = new Vector3(0, 2, 0);
        });
        // The butterflies are the item transforms, and the prop is the task's finish element.
        t.hudie = t.ATelements.Select(b => b.transform).ToArray();
        t.prop = t.finishElement;
        LevelScene.Load();
        return t;
    }

    [Fact]
    public void GxButterfliesLandingTogetherShakeTheTreeAndDropTheProp()
    {
        var t = Gx();
        Assert.False(t.shu.animation.isPlaying);
        // Taps from the last butterfly to the first, about a second apart, start the tree
        // animation.
        City.Tap(t.ATelements[2], 1f);
        City.Tap(t.ATelements[1], 1f);
        City.Tap(t.ATelements[0], 1.1f);
        Assert.True(t.shu.animation.isPlaying);
        EngineLoop.Run(0.5f);
        // The prop shows 0.5 s after the shake and is at endPos 0.5 s after that.
        Assert.True(City.On(t.prop.MainObj));
        EngineLoop.Run(0.5f);
        Assert.Equal(new Vector3(0, 2, 0), t.prop.transform.localPosition);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void GxButterfliesLandingApartFailAndRetryPutsThemBack()
    {
        var t = Gx();
        // Start positions are stored to check the retry puts the butterflies back.
        var start = t.hudie.Select(h => h.localPosition).ToArray();
        // Tapping all three with no wait, first to last, fails the task within a second.
        City.TapItems(t, 0, 1, 2);
        EngineLoop.Run(1f);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // Three seconds after the retry every butterfly is back at its start.
        EngineLoop.Run(3f);
        Assert.Equal(start, t.hudie.Select(h => h.localPosition));
        City.Tap(t.ATelements[2], 1f);
        City.Tap(t.ATelements[1], 1f);
        // The same spaced order as the success case then drops the prop.
        City.Tap(t.ATelements[0], 2f);
        Assert.True(City.On(t.prop.MainObj));
    }

    /// <summary>The LWY door task (slot 14) and its 6x7 grid panel (id 4) with a burrow at [1,1]; the door opened and the intro played.</summary>
    private static TC_Game3_LWY_BELVEVO Lwy(out AT_TaskBase_LWY_BELVEVO t, bool open = true)
    {
        LevelScene.Build("BELVEVO");
        const string p = "Canvas_UI/GamePanels/LWY/main/";
        // An out parameter cannot be captured by a lambda, so the task is also held in the local
        // task for the panel setup.
        var task = t = LevelScene.Task<AT_TaskBase_LWY_BELVEVO>("LWY", 14, null, LevelScene.Items("LWY", 1), x => x.openDoor = new Sprite { name = "open" });
        var def = new Sprite { name = "def" };
        TC_Game3_LWY_BELVEVO g = null;
        g = City.Panel<TC_Game3_LWY_BELVEVO>("LWY", 4, x =>
        {
            x.defaultGrid = def; x.whiteGrid = new Sprite { name = "white" }; x.burrowGrid = new Sprite { name = "burrow" };
            // Forty-two cells laid out six wide: cell i sits at (i mod 6, i / 6), so cell 7 is
            // (1,1), the burrow, and cell 41 is (5,6), the last cell.
            x.grid = Enumerable.Range(0, 42).Select(i => { var im = City.Img(p + "grid/c" + i + "/" + (i == 7 ? "dong" : "g")); im.sprite = def; im.transform.localPosition = new Vector3(i % 6, i / 6, 0); return im.transform; }).ToArray();
            x.person = Scene.Obj(p + "person").transform;
            x.zhujue = LevelScene.Element<ChatElement>("LWY/zhujue"); x.muqin = LevelScene.Element<ChatElement>("LWY/muqin"); x.bangfei = LevelScene.Element<ChatElement>("LWY/bangfei");
            // The arrows are kept as Images so visibility checks and clicks work on their
            // GameObjects.
            x.arrUp = ImgBtn(p + "up", () => g.MoveUp()).image; x.arrDown = ImgBtn(p + "down", () => g.MoveDown()).image;
            x.arrLeft = ImgBtn(p + "left", () => g.MoveLeft()).image; x.arrRight = ImgBtn(p + "right", () => g.MoveRight()).image;
            x.PersonDialogPos = x.otherDialogPos = x.person;
            x.prop = task.finishElement;
            x.dialogPanel = Scene.Add<CanvasGroup>(p + "dialog");
            x.task = City.Objs(p + "task", 2);
            x.aTBaseMananger = LevelScene.AT; x.aT_TaskBase_LWY_BELVEVO = task;
            x.skipButton = Wired(p + "skip", () => g.OnClickSkipButton());
        });
        // The skip button starts hidden and shows once the game panel is open.
        g.skipButton.gameObject.SetActive(false);
        LevelScene.Load();
        City.AdReady();
        // With open false the caller gets the panel before any door interaction.
        if (!open) return g;
        // The first tap swaps the door sprite to open without showing the panel; the second tap
        // and 5.5 s for the intro leave the grid ready.
        City.TapItems(t, 0);
        Assert.Equal("open", t.ATelements[0].ElementContent.SprteR.sprite.name);
        Assert.False(City.On(g.main));
        City.TapItems(t, 0);
        EngineLoop.Run(5.5f);
        return g;
    }

    private static void Walk(TC_Game3_LWY_BELVEVO g, string moves)
    {
        // Only u, l and r map to an arrow (up, left, right); each click must be accepted by the
        // engine loop.
        foreach (var m in moves) Assert.True(EngineLoop.Click(new[] { g.arrUp, g.arrLeft, g.arrRight }["ulr".IndexOf(m)].gameObject));
    }

    [Fact]
    public void LwyBurrowFailsAndIsSavedThenASafePathRescuesTheMother()
    {
        var g = Lwy(out var t);
        Assert.True(City.On(g.main) && City.On(g.skipButton) && City.On(g.arrUp));
        // At the start the down arrow is hidden while up is shown.
        Assert.False(City.On(g.arrDown));
        // One step up lands on the burrow: the failure shows and the burrow cell is saved as 11.
        Walk(g, "u");
        Assert.True(City.FailShown);
        Assert.Contains("11", Lotus);
        City.CloseFail();
        City.Again();
        // After the retry the up arrow is hidden.
        Assert.False(City.On(g.arrUp));
        var person = g.person;
        // The path starts left; the visited cell 0 turns white, and 0.5 s later the person is on
        // cell 41 and the prop shows.
        Walk(g, "luuuurr");
        Assert.Equal("white", g.grid[0].GetComponent<Image>().sprite.name);
        EngineLoop.Run(0.5f);
        Assert.True(City.On(t.finishElement.MainObj));
        Assert.Equal(g.grid[41].position, person.position);
        Assert.True(City.Reward(t));
        g.CloseWindow();
        EngineLoop.Run(1f);
        // Reopening the panel after the reward shows the grid without the skip button.
        LevelScene.Level.Click_OpenGamePanel(4);
        EngineLoop.Run(1f);
        Assert.True(City.On(g.main) && !City.On(g.skipButton));
    }

    [Fact]
    public void BelvevoAdSkipsWinTheDrillTheRescueAndEveryRoom()
    {
        var drill = Drill(out var jz);
        City.AdReady();
        // The next ad show is set to fail, so the first skip leaves the drill running with its
        // skip and buttons still live.
        lightSDK.AbsMediationAdService.FailNextShow = true;
        Press(drill.skip);
        EngineLoop.Run(1f);
        Assert.True(City.On(drill.skip) && drill.btns[0].enabled);
        // A second ready ad lets the skip close the drill and give the reward.
        City.AdReady();
        Press(drill.skip);
        EngineLoop.Run(3f);
        Assert.False(City.On(drill.main));
        Assert.True(City.Reward(jz));

        var lwy = Lwy(out var t);
        // Skipping the rescue shows the prop and hides the dialog and arrows.
        Press(lwy.skipButton);
        EngineLoop.Run(1f);
        Assert.True(City.On(t.finishElement.MainObj) && !City.On(lwy.dialogPanel) && !City.On(lwy.arrUp));
        Assert.True(City.Reward(t));

        var rczb = Rczb();
        // Each room is accepted and skipped in turn, and the three skips complete the task.
        for (int stage = 0; stage < 3; stage++) Stage(rczb, stage, skip: true);
        Assert.True(City.Reward(rczb));
    }

    [Fact]
    public void BdxoLanternsSwappedBackIntoTheirOwnPlacesComplete()
    {
        LevelScene.Build("YCL");
        var t = City.Issue<AT_IssueTask_BDXO_YCL>("BDXO", 0, 4, b => { b.denglongStartSpr = LevelScene.Sprites("d", 4); b.denglongClickSpr = LevelScene.Sprites("c", 4); });
        // The lantern positions are the item transforms, and their local positions before load are
        // the home spots.
        t.denglongPos = t.ATelements.Select(e => e.transform).ToArray();
        var home = t.denglongPos.Select(p => p.localPosition).ToList();
        // A fixed seed makes the shuffle at load the same on every run.
        UnityEngine.Random.InitState(5);
        City.LoadAccept(t);
        City.TapItems(t, 1);
        // A tap selects lantern 1 (click sprite c1), a second restores d1.
        Assert.Equal("c1", t.ATelements[1].ElementContent.SprteR.sprite.name);
        City.TapItems(t, 1);
        Assert.Equal("d1", t.ATelements[1].ElementContent.SprteR.sprite.name);
        // Standing(i) is the lantern now at home spot i, compared in x and y only.
        int Standing(int i) => System.Array.FindIndex(t.denglongPos, p => (Vector2)p.localPosition == (Vector2)home[i]);
        // At least one displacement is not a simple two-way swap, so the loop below must also undo
        // longer cycles.
        Assert.Contains(Enumerable.Range(0, 4), i => Standing(Standing(i)) != i);
        // Tapping lantern i and the one on its home swaps them and puts i home, so four passes
        // place every lantern.
        for (int i = 0; i < 4; i++) if (Standing(i) != i) City.TapItems(t, i, Standing(i));
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void HpjbWrongTableFailsThenEightDishesServedRightCompleteAndSaveTheOrder()
    {
        LevelScene.Build("YCL");
        const string p = "Canvas_UI/GamePanels/HPJB/main/";
        var panel = City.Panel<TC_Game1_HPJB_YCL>("HPJB", 1);
        AT_IssueTask_HPJB_YCL t = null;
        // A char converts to a number, so table 1's spots get x 49, table 2's 50 and table 3's 51,
        // with y counting up the spots.
        Transform[] Spots(string n, int k) => Enumerable.Range(0, k).Select(i => { var o = Scene.Obj(p + n + i).transform; o.localPosition = new Vector3(n[1], i, 0); return o; }).ToArray();
        var items = City.Items<AT_TaskItem_HPJB_YCL>("HPJB/staff", 2);
        items[1].chatStr = "我是服务员";
        t = LevelScene.Task<AT_IssueTask_HPJB_YCL>("HPJB", 13, LevelScene.Npc("HPJB/npc"), items, h =>
        {
            h.imaCai = City.Objs(p + "dishes/d", 8).Select(o => o.transform).ToArray();
            // t is captured while still null and is assigned by the time a table is clicked.
            h.btns = Enumerable.Range(0, 3).Select(i => ImgBtn(p + "table" + i, () => t.Z_ClickBtn(i))).ToArray();
            h.pos_1 = Spots("t1_", 3).ToList(); h.pos_2 = Spots("t2_", 3).ToList(); h.pos_3 = Spots("t3_", 2).ToList();
            h.startCaiPos = Scene.Obj(p + "start").transform;
            // Dish d belongs to table d / 3: dishes 0-2 to table 0, 3-5 to table 1, 6-7 to table
            // 2.
            h.correct1 = new List<int> { 0, 1, 2 }; h.correct2 = new List<int> { 3, 4, 5 }; h.correct3 = new List<int> { 6, 7 };
            h.person = City.Items<ChatElement>("HPJB/guest", 3);
            h.aTBaseMananger = LevelScene.AT; h.tC_Game1_HPJB_YCL = panel;
        });
        foreach (var d in t.imaCai) d.gameObject.SetActive(false);
        // Tables start disabled and transparent, so Serve waits for one to enable.
        foreach (var b in t.btns) { b.enabled = false; b.image.color = new Color(1, 1, 1, 0); }
        // An existing saved flag is preset so the test can check that saving dish positions keeps
        // it.
        LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"noFirstEntry\":\"true\"}";
        LevelScene.Load();
        // The current dish is read from the private cai list and selectCai index, and its sibling
        // index matches imaCai's order.
        int Dish() => ((List<Transform>)Scene.Get(t, "cai"))[(int)Scene.Get(t, "selectCai")].GetSiblingIndex();
        // Waits up to 10 s for any table to enable, then serves the given table.
        void Serve(int table) { Assert.True(EngineLoop.RunUntil(() => t.btns.Any(b => b.enabled), 10f)); Press(t.btns[table]); }
        LevelScene.Level.Click_OpenGamePanel(1);
        City.Accept(t);
        City.TapItems(t, 1);
        Assert.Equal("我是服务员", City.Bubble());
        EngineLoop.Run(3f);
        Assert.True(City.On(t.imaCai[Dish()]));
        Assert.EndsWith("好了~", City.Bubble());
        int first = Dish();
        // A wrong table is the next one mod 3; e.g. dish 4 belongs to table 1, so table 2 is
        // served and fails.
        Serve((first / 3 + 1) % 3);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // The retry puts the first dish back at the start spot.
        Assert.Equal(t.startCaiPos.localPosition, t.imaCai[first].localPosition);
        // Eight correct serves finish every dish.
        for (int n = 0; n < 8; n++) Serve(Dish() / 3);
        Assert.Equal("菜上完了", t.ATelements[0].chatStr);
        // The last dish ends on a table-3 spot, positions are saved, and the preset flag survives.
        Assert.Contains(t.pos_3, s => s.localPosition == t.imaCai[7].localPosition);
        Assert.Contains("\"Pos\":[", Lotus);
        Assert.Contains("\"noFirstEntry\":\"true\"", Lotus);
        // The close button shows only after the reward.
        Assert.False(City.On(panel.obj_Close));
        Assert.True(City.Reward(t));
        Assert.True(City.On(panel.obj_Close));
    }

    [Fact]
    public void JzyEightBaitsThenAPlainFishFailsAndTheRetryCatchesTheSpecialOne()
    {
        LevelScene.Build("YCL");
        var baits = City.Items<AT_TaskItem_JZY_YCL>("JZY/bait", 8);
        var t = LevelScene.Task<AT_IssueTask_JZY_YCL>("JZY", 0, LevelScene.Npc("JZY/npc"), baits, j =>
        {
            j.clickBubble = new Sprite { name = "picked" }; j.bubble = LevelScene.Sprites("spot", 2);
            j.startPerson = new Sprite { name = "start" }; j.endPersonA = new Sprite { name = "A" }; j.endPersonB = new Sprite { name = "B" };
            j.frameSpr = LevelScene.Sprites("frame", 9);
            j.frame = Scene.Add<SpriteRenderer>("JZY/frame");
            j.hCUvPlay_Sprite = Uv("JZY/npc/uv");
            j.aT_ClickBubble = City.Items<AT_TaskItem>("JZY/spot", 2);
        });
        // k copies i because a for loop's variable is shared by every closure; each bubble starts
        // unboxed with its own spot sprite.
        for (int i = 0; i < 2; i++) { int k = i; t.aT_ClickBubble[i].ElementContent.clickEvent.AddListener(() => t.ClickBubble(k)); t.aT_ClickBubble[i].ElementContent.SetBoxState(false); t.aT_ClickBubble[i].ElementContent.SprteR.sprite = t.bubble[i]; }
        foreach (var b in baits) b.gameObject.SetActive(false);
        // A fixed seed makes the bait layout and the special spot the same on every run.
        UnityEngine.Random.InitState(1);
        LevelScene.Load();
        Assert.Equal("frame0", t.frame.sprite.name);
        City.Accept(t);
        Assert.True(City.On(baits[7]));
        // Each of the eight baits advances the frame one step, from frame0 to frame8.
        City.TapItems(t, Enumerable.Range(0, 8).ToArray());
        Assert.Equal("frame8", t.frame.sprite.name);
        // Tapping a spot before the wait neither catches nor fails.
        City.Tap(t.aT_ClickBubble[0]);
        Assert.False(City.FailShown);
        EngineLoop.Run(4f);
        // After 4 s the first spot catches a plain fish (end sprite B) and fails.
        City.Tap(t.aT_ClickBubble[0]);
        Assert.Equal("B", t.hCUvPlay_Sprite.endSprite.name);
        Assert.True(City.FailShown);
        // While the failure shows, tapping the other spot leaves its sprite unchanged.
        City.Tap(t.aT_ClickBubble[1]);
        Assert.Equal("spot1", t.aT_ClickBubble[1].ElementContent.SprteR.sprite.name);
        City.CloseFail();
        City.Again();
        // The retry resets spot 0's sprite; the other spot then gives end sprite A and the reward.
        Assert.Equal("spot0", t.aT_ClickBubble[0].ElementContent.SprteR.sprite.name);
        City.Tap(t.aT_ClickBubble[1]);
        Assert.Equal("A", t.hCUvPlay_Sprite.endSprite.name);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void RoomsReopenedAfterTheirAchievementShowTheSavedLotusAndTheRescuedMother()
    {
        var t = Rczb();
        var l1 = t.tC_Game2_L1_BELVEVO;
        // Both lotus images start transparent so the reopened room must set one visible.
        l1.leftLotus.color = l1.rightLotus.color = new Color(1, 1, 1, 0);
        LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"Lotus\":[\"Left\"]}";
        // Slot 13 is the RCZB task's slot; marking it achieved with Left saved makes L1 show only
        // the left lotus.
        LevelScene.AT.isAcieveFinish[13] = true;
        LevelScene.Level.Click_OpenGamePanel(1);
        EngineLoop.Run(0.5f);
        Assert.True(l1.leftLotus.color.a == 1 && l1.rightLotus.color.a == 0);

        // The rescue panel is built without playing the door, then slot 14 is marked achieved.
        var lwy = Lwy(out _, open: false);
        LevelScene.AT.isAcieveFinish[14] = true;
        LevelScene.Level.Click_OpenGamePanel(4);
        EngineLoop.Run(0.5f);
        // Reopened after the achievement, the person stands on cell 41, the mother's line is set,
        // and close shows without skip.
        Assert.Equal(lwy.grid[41].localPosition, lwy.person.localPosition);
        Assert.Equal("呜呜呜呜~", lwy.muqin.chatStr);
        Assert.True(City.On(lwy.obj_Close) && !City.On(lwy.skipButton));
    }
}
