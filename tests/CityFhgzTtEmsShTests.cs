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
}
