using System.Linq;
using UnityEngine;
using Xunit;

public class CityBjLjsTests
{
    static T Issue<T>(int slot, int items, System.Action<T> init = null) where T : AT_TaskBase
    {
        LevelScene.Build("BJ");
        var t = City.Issue<T>(typeof(T).Name, slot, items, init);
        LevelScene.Load();
        return t;
    }

    static GameObject Hidden(string path) { var o = Scene.Obj(path); o.SetActive(false); return o; }

    [Fact]
    public void BJMRL_FourDoughMaterialsComplete()
    {
        var t = Issue<AT_IssueTask_BJMRL_BJ>(1, 4);
        City.Accept(t);
        City.TapItems(t, 0, 1, 2, 3);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void GD_EachLanternFoundIsLit()
    {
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
        var t = LevelScene.Task<AT_IssueTask_LBJBX_BJ>("LBJBX", 4, LevelScene.Npc("LBJBX/npc"), City.Items<AT_TaskItem_LBJBX_BJ>("LBJBX", 5));
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 1, 0, 1, 2, 3, 4);
        EngineLoop.Run(1f);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void SHHH_TorchPassedAlongTheRandomRelayComplete()
    {
        var t = Issue<AT_IssueTask_SHHH_BJ>(2, 6, x => { x.huo_small = Enumerable.Range(0, 6).Select(i => Scene.Obj("huo" + i)).ToArray(); x.huo_big = Hidden("huo_big"); });
        var small = t.huo_small;
        var big = t.huo_big;
        City.Accept(t);
        var order = (int[])Scene.Get(t, "randomArray");
        Assert.True(small[order[0]].activeSelf);
        City.TapItems(t, order[1]);
        Assert.Equal(0, (int)Scene.Get(t, "clickTimes"));
        foreach (var i in order.ToArray()) City.TapItems(t, i);
        Assert.True(big.activeSelf);
        Assert.True(City.Reward(t));
    }

    static AT_IssueTask_WMZJD_BJ Wmzjd()
    {
        LevelScene.Build("BJ");
        var decoys = City.Items<AT_TaskItem>("WMZJD/decoys", 2);
        var t = City.Issue<AT_IssueTask_WMZJD_BJ>("WMZJD", 5, 2, x => x.fadeScissor = decoys);
        LevelScene.Load();
        City.Accept(t);
        return t;
    }

    [Fact]
    public void WMZJD_RealScissorsCompleteADecoyFailsAndDecoysStopAfterTheEnd()
    {
        var t = Wmzjd();
        City.TapItems(t, 0, 1);
        City.Tap(t.fadeScissor[0]);
        Assert.False(City.FailShown);
        Assert.True(City.Reward(t));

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
        var t = City.Issue<AT_IssueTask_YYNN_BJ>("YYNN", 11, 2, x => x.aT_TaskItems = shown);
        LevelScene.Load();
        City.Accept(t);
        City.TapItems(t, 0, 1);
        Assert.False(shown[1].gameObject.activeSelf);
        Assert.True(City.Reward(t));
    }
}
