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
}
