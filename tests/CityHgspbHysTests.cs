using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Small steps shared by the HGSPB/HYS and TW/NX/LS city tests, on top of LevelScene.</summary>
static class CityC
{
    public static LevelSceneMananger Level { get { return LevelScene.Level; } }

    /// <summary>The city level; the touch camera's double-tap window is set short so taps 0.3 s apart stay single.</summary>
    public static LevelSceneMananger Build(string scene)
    {
        var level = LevelScene.Build(scene);
        Camera.main.GetComponent<TouchInputController>().doubleclickDurationThreshold = 0.25f;
        return level;
    }

    /// <summary>An issue task T in slot with its NPC and n items of type TI (under "T{slot}").</summary>
    public static T Issue<T, TI>(int slot, int n, Action<T> init = null) where T : AT_IssueTask where TI : AT_TaskItem
    {
        var npc = LevelScene.Npc("T" + slot + "/npc");
        return LevelScene.Task("T" + slot, slot, npc, Items<TI>("T" + slot, n), init);
    }

    public static T Issue<T>(int slot, int n, Action<T> init = null) where T : AT_IssueTask
    {
        return Issue<T, AT_TaskItem>(slot, n, init);
    }

    public static AT_TaskItem[] Items<TI>(string path, int n) where TI : AT_TaskItem
    {
        return Enumerable.Range(0, n).Select(i => (AT_TaskItem)LevelScene.Element<TI>(path + "/item" + i)).ToArray();
    }

    /// <summary>A game panel T as game n of the level (lower numbers padded with plain panels).</summary>
    public static T Panel<T>(int n, Action<T> init = null) where T : BaseGamePanel
    {
        var mgr = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>();
        while (mgr.gamePanels.Count <= n) mgr.gamePanels.Add(null);
        string p = "Canvas_UI/GamePanels/P" + n;
        var panel = Scene.Add<T>(p, t =>
        {
            t.main = Scene.Obj(p + "/main");
            t.zhezhao = Scene.Obj(p + "/zhezhao");
            t.obj_Close = Scene.Add<Button>(p + "/main/close").gameObject;
            init?.Invoke(t);
        });
        mgr.gamePanels[n] = panel;
        for (int i = 0; i < mgr.gamePanels.Count; i++)
            if (mgr.gamePanels[i] == null) mgr.gamePanels[i] = Panel<BaseGamePanel>(i);
        return panel;
    }

    public static Button Btn(string path) { return Scene.Add<Button>(path); }

    /// <summary>Accepts the task at its NPC.</summary>
    public static void Accept(AT_IssueTask t) { LevelScene.Tap(t.triggerEle); EngineLoop.Run(0.3f); }

    public static void Tap(AT_TaskBase t, params int[] items)
    {
        foreach (int i in items) { LevelScene.Tap(t.ATelements[i]); EngineLoop.Run(0.3f); }
    }

    /// <summary>Collects the reward as the player would (NPC "?" then the souvenir); true if the box stored it.</summary>
    public static bool Collect(AT_TaskBase t)
    {
        EngineLoop.Run(1.2f);
        if (t is AT_IssueTask i && i.triggerEle.ElementContent.Box2D.enabled) { LevelScene.Tap(i.triggerEle); EngineLoop.Run(0.3f); }
        LevelScene.Tap(t.finishElement);
        EngineLoop.Run(0.3f);
        return Level.GetAchievingIsComplete(t.achievementID);
    }

    /// <summary>The task left the box as failed (or timed out) and its NPC shows the "failed" mark.</summary>
    public static bool Failed(AT_IssueTask t)
    {
        EngineLoop.Run(0.5f);
        return !Level.GetAchieveIsAchieving(t.achievementID) && t.triggerEle.WMark.activeSelf;
    }

    public static bool FailShown { get { return LevelScene.Popups.GetChallangeFailTC_YJTc().main.activeSelf; } }
    public static void FailOk() { LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow(); }
    public static void Again() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_Again(); }
    public static void GiveUp() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp(); }
    public static void SucOk() { LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow(); }
    public static void Press(Button b) { EngineLoop.Click(b.gameObject); EngineLoop.Run(0.1f); }
    public static void Press(Component c) { EngineLoop.Click(c.gameObject); EngineLoop.Run(0.1f); }
}

public class CityHgspbHysTests
{
    [Fact]
    public void HgspbLoadRevealsLsItemWhenZbbDoneAndZbbItem5RevealsIt()
    {
        CityC.Build("HGSPB");
        var ls = CityC.Issue<AT_IssueTask_LS_HGSPB>(1, 8);
        var zbb = CityC.Issue<AT_IssueTask_ZBB_HGSPB>(4, 6, t => t.ls_comp = ls);
        ls.ATelements[7].gameObject.SetActive(false);
        LevelScene.Load();
        CityC.Accept(zbb);
        CityC.Tap(zbb, 0, 1, 2, 3, 4);
        Assert.False(ls.ATelements[7].gameObject.activeSelf);
        CityC.Tap(zbb, 5);
        Assert.True(ls.ATelements[7].gameObject.activeSelf);
        Assert.True(CityC.Collect(zbb));
    }
}
