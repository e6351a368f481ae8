using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityBelvevoYclTests
{
    [Fact]
    public void CountCollectTasksShowEachKindsCount()
    {
        CityA.CountCollect<AT_IssueTask_HHHHZ_BELVEVO>("BELVEVO", 6, 0, "编钟模型<color=#8C1111>1/2</color>");
        CityA.CountCollect<AT_IssueTask_NCCBH_BELVEVO>("BELVEVO", 4, 0, "兰花<color=#8C1111>1/1</color>、迎客松<color=#8C1111>0/1</color>");
        CityA.CountCollect<AT_IssueTask_WZXB_BELVEVO>("BELVEVO", 3, 0, "紫色<color=#8C1111>1/1</color>");
        CityA.CountCollect<AT_IssueTask_YFMBZ_BELVEVO>("BELVEVO", 5, 0, "竹帘<color=#8C1111>1/2</color>");
        CityA.CountCollect<AT_IssueTask_HASD_YCL>("YCL", 7, 0, "凿子<color=#8C1111>1/2</color>");
        CityA.CountCollect<AT_IssueTask_HAY_YCL>("YCL", 4, 0, "玉凉席<color=#8C1111>1/1</color>");
        CityA.CountCollect<AT_IssueTask_LCY_YCL>("YCL", 3, 0, "宣纸<color=#8C1111>1/1</color>");
        CityA.CountCollect<AT_IssueTask_TTQQ_YCL>("YCL", 8, 0, "木椅<color=#8C1111>1/3</color>");
    }

    [Fact]
    public void LdmbWrapsItsRequestAtSevenCharacters()
    {
        LevelScene.Build("BELVEVO");
        var t = CityA.Issue<AT_IssueTask_LDMB_BELVEVO>("LDMB", 0, 1, l => l.triggerChatStr = "一二三四五六七八九");
        LevelScene.Load();
        CityA.Accept(t);
        Assert.StartsWith("一二三四五六七\n八九", LevelScene.Said<ATTriggerChatModel>());
        CityA.TapItems(t, 0);
        Assert.True(CityA.Reward(t));
    }

    [Fact]
    public void FzzsItemOpensItsPanelOnceAccepted()
    {
        LevelScene.Build("YCL");
        var panel = CityA.Panel<BaseGamePanel>("FZZS", 2);
        var t = CityA.Issue<AT_IssueTask_FZZS_YCL>("FZZS", 0, 1);
        LevelScene.Load();
        CityA.Tap(t.ATelements[0]);
        Assert.False(CityA.On(panel.main));
        CityA.Accept(t);
        CityA.TapItems(t, 0);
        Assert.True(CityA.On(panel.main));
    }

    [Fact]
    public void RmhFourMoreTapsCompleteAndARefusalDoesNotDeadenTheNpc()
    {
        LevelScene.Build("YCL", slots: 1);
        var first = CityA.Issue<AT_IssueTask>("First", 0, 1);
        var t = CityA.Issue<AT_IssueTask_RMH_YCL>("RMH", 1, 0);
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        LevelScene.Load();
        CityA.Accept(first);
        CityA.Accept(t);
        Assert.False(CityA.InBox(t));
        first.TaskManualFail();
        EngineLoop.Run(3f);
        CityA.Tap(t.triggerEle, 4.5f);
        Assert.True(CityA.InBox(t));
        for (int i = 0; i < 3; i++) CityA.Tap(t.triggerEle, 4.5f);
        Assert.Equal("前面客人的作品，马上就好了！", t.GetNowChatStr().Replace("\n", ""));
        CityA.Accept(t);
        Assert.Equal("既然你这么坚持不懈，那就给你吧。", t.GetNowChatStr().Replace("\n", ""));
        Assert.True(CityA.Reward(t));
    }

    [Fact]
    public void RczbRefusalKeepsItsNpcAndALaterAcceptWorks()
    {
        LevelScene.Build("BELVEVO", slots: 1);
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        var first = CityA.Issue<AT_IssueTask>("First", 0, 1);
        var npcs = Enumerable.Range(0, 3).Select(i => LevelScene.Npc("RCZB/npc" + i)).ToArray();
        var t = LevelScene.Task<AT_IssueTask_RCZB_BELVEVO>("RCZB", 1, null, new AT_TaskItem[0], r =>
        {
            r.triggerEle_BELVEVO = npcs;
            r.triggerChatStr_BELVEVO = new[] { "一", "二", "三" };
            r.rewardTankWord_BELVEVO = new[] { "a", "b", "c" };
            r.taskFailChatStr_BELVEVO = new[] { "x", "y", "z" };
            r.btns = CityA.Objs("RCZB/btn", 3);
            r.tC_Game2_L1_BELVEVO = CityA.Panel<TC_Game2_L1_BELVEVO>("L1", 1, g => { g.kettle = CityA.Btn("Canvas_UI/GamePanels/L1/main/kettle"); g.skipButton = CityA.Btn("Canvas_UI/GamePanels/L1/main/skip"); });
        });
        LevelScene.Load();
        CityA.Accept(first);
        CityA.Tap(npcs[0], 3f);
        Assert.False(CityA.InBox(t));
        Assert.Same(npcs[0], t.triggerEle);
        first.TaskManualFail();
        CityA.Tap(npcs[0]);
        Assert.True(CityA.InBox(t));
        Assert.True(t.isTrigger[0] && t.tC_Game2_L1_BELVEVO.kettle.enabled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void XmzxPiecesStepBounceAndAllAtTheEndComplete()
    {
        LevelScene.Build("YCL");
        var t = CityA.Issue<AT_IssueTask_XMZX_YCL>("XMZX", 0, 2, x =>
        {
            x.moveAllCount = 2;
            x.endPos = new[] { Scene.Obj("XMZX/end0").transform, Scene.Obj("XMZX/end1").transform };
        });
        t.endPos[0].position = t.ATelements[0].transform.position + new Vector3(0.6f, 0, 0);
        t.endPos[1].position = t.ATelements[1].transform.position + new Vector3(0.6f, 0, 0);
        LevelScene.Load();
        CityA.Accept(t);
        CityA.TapItems(t, 0, 0, 0);
        Assert.Equal(t.endPos[0].position.x - 0.3f, t.ATelements[0].transform.position.x, 3);
        CityA.TapItems(t, 1, 1);
        Assert.False(CityA.InBox(t) && t.triggerEle.QMark.activeSelf);
        CityA.TapItems(t, 0, 0, 0);
        Assert.True(CityA.Reward(t));
    }

    [Fact]
    public void Door13FirstOpensThenItsPanelAndOtherIndicesFlashTheDoor()
    {
        LevelScene.Build("BELVEVO");
        var p4 = CityA.Panel<BaseGamePanel>("LWY", 4);
        var p2 = CityA.Panel<BaseGamePanel>("L2", 2);
        var d = Scene.Add<AT_ClickDoor13_BELVEVO>("Door13", x => { x.door = Scene.Obj("Door13/open"); x.closeDoor = Scene.Obj("Door13/closed"); x.openIndex = 4; });
        d.door.SetActive(false);
        LevelScene.Load();
        d.ClickDoor();
        Assert.True(CityA.On(d.door) && !CityA.On(d.closeDoor) && !CityA.On(p4.main));
        d.ClickDoor();
        Assert.True(CityA.On(p4.main));
        d.door.SetActive(false); d.closeDoor.SetActive(true);
        d.openIndex = 2;
        d.ClickDoor();
        Assert.True(CityA.On(d.door) && CityA.On(p2.main));
        EngineLoop.Run(1.1f);
        Assert.True(!CityA.On(d.door) && CityA.On(d.closeDoor));
    }

    [Fact]
    public void HrjzToyPassesFromStudentToStudentInOrder()
    {
        LevelScene.Build("BELVEVO");
        var items = CityA.Items<AT_TaskItem_HRJZ_BELVEVO>("HRJZ/item", 3);
        items[0].chatStr = "我是甲";
        items[2].gameObject.SetActive(false);
        var t = LevelScene.Task<AT_IssueTask_HRJZ_BELVEVO>("HRJZ", 0, LevelScene.Npc("HRJZ/npc"), items, h => h.showObj = Scene.Obj("HRJZ/show"));
        LevelScene.Load();
        CityA.Accept(t);
        CityA.Tap(items[1]);
        Assert.Null(CityA.Bubble());
        CityA.Tap(items[0]);
        Assert.Equal("玩具吗？已经不在我这里了，我给了戴帽子的同学。", CityA.Bubble());
        Assert.False(CityA.On(items[2]));
        CityA.Tap(items[1]);
        Assert.Equal("是这个玩具吗？给你。", CityA.Bubble());
        CityA.Tap(items[2]);
        Assert.Equal("我是甲", items[0].chatStr);
        Assert.True(CityA.Reward(t));
    }

    /// <summary>A button wired in the editor to the handler; pressing it goes through EngineLoop.Click.</summary>
    private static Button Wired(string path, UnityEngine.Events.UnityAction a)
    {
        var b = CityA.Btn(path);
        b.onClick.AddListener(a);
        return b;
    }

    private static void Press(Component c, int times = 1) { for (int i = 0; i < times; i++) EngineLoop.Click(c.gameObject); }

    private static TC_Game1_CiZuan_BELVEVO Drill(out AT_IssueTask_JZ_BELVEVO jz)
    {
        LevelScene.Build("BELVEVO");
        const string p = "Canvas_UI/GamePanels/JZ/main/";
        TC_Game1_CiZuan_BELVEVO g = null;
        g = CityA.Panel<TC_Game1_CiZuan_BELVEVO>("JZ", 0, d =>
        {
            d.textTime = CityA.Txt(p + "time");
            d.bigCircle = Scene.Obj(p + "big").transform; d.smallCircle = Scene.Obj(p + "small").transform; d.zhuzi = Scene.Obj(p + "zhuzi").transform;
            d.btns = Enumerable.Range(0, 4).Select(i => Wired(p + "btn" + i, () => g.Click(i))).ToArray();
            d.trans = CityA.Objs(p + "force", 4).Select(o => o.transform).ToArray();
            d.correctOrder = new[] { 1, 4, 0, 0 };
            d.dong = CityA.Objs(p + "hole", 2).Select(o => o.transform).ToArray();
            d.zuan = CityA.Objs(p + "drill", 2).Select(o => o.transform).ToArray();
            d.skip = CityA.Btn(p + "skip");
        });
        jz = CityA.Issue<AT_IssueTask_JZ_BELVEVO>("JZ", 0, 1, t => t.tc_Game1_CiZhuan_BELVEVO = g);
        g.aT_IssueTask_JZ_BELVEVO = jz;
        LevelScene.Load();
        CityA.Accept(jz);
        CityA.TapItems(jz, 0, 0);
        return g;
    }

    [Fact]
    public void JzDrillCountsReadClockwiseFromTheFirstMatchSinkTheDrills()
    {
        var g = Drill(out var jz);
        Assert.True(CityA.On(g.main));
        Press(g.btns[0], 5);
        Assert.Equal(1f, g.trans[0].localPosition.y, 3);
        Assert.True(g.btns[3].enabled);
        Press(g.btns[3]);
        Assert.False(g.btns[3].enabled);
        EngineLoop.Run(2.5f);
        Assert.False(CityA.On(g.main) || CityA.On(jz.ATelements[0]));
        Assert.True(CityA.Reward(jz));
    }

    [Fact]
    public void JzDrillTimesOutToFailThenRetryResets()
    {
        var g = Drill(out var jz);
        Press(g.btns[1], 2);
        EngineLoop.Run(23f);
        Assert.False(CityA.FailShown);
        EngineLoop.Run(1.5f);
        Assert.True(CityA.FailShown && g.textTime.text == "00");
        CityA.CloseFail();
        CityA.Again();
        Assert.Equal(0f, g.trans[1].localPosition.y, 3);
        EngineLoop.Run(1.1f);
        Assert.Equal("24", g.textTime.text);
    }
}
