using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelCoreTests
{
    private static bool Shown(AT_CollectElement reward) { return reward.gameObject.activeSelf; }

    [Fact]
    public void LevelStartLoadsCommonResReadsSaveAndInitsManagers()
    {
        var level = LevelScene.Build("NMG");
        bool ran = false;
        level.AddLevelCommomHandel(() => ran = true);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, LevelScene.Items("Task0", 2));
        LevelScene.Data.BaseIDGetLevelData(2).SouvenirIsGet[1] = true;
        Assert.False(ran);
        LevelScene.Load();
        Assert.True(ran);
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal(2, level.levelID);
        Assert.True(level.BaseIDGetAchieveIsComplete(1));
        Assert.True(task.finishElement.isInit);
        Assert.Equal("clip_bg", GameObject.Find("GameConfig").GetComponents<AudioSource>()[0].clip?.name);
    }

    [Fact]
    public void CollectTaskIsAcceptedFoundAndItsSouvenirStored()
    {
        LevelScene.Build();
        var items = LevelScene.Items("Task0", 3);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, items);
        LevelScene.Load();
        LevelScene.Tap(items[0]);
        Assert.True(LevelScene.Level.GetAchieveIsAchieving(0));
        LevelScene.Tap(items[1]);
        LevelScene.Tap(items[2]);
        Assert.Equal("3/3", task.GetTaskCountInfo());
        Assert.False(Shown(task.finishElement));
        EngineLoop.Run(1.1f);
        Assert.True(Shown(task.finishElement));
        Assert.Equal(items[2].transform.position.x, task.finishElement.transform.position.x, 3);
        LevelScene.Tap(task.finishElement);
        Assert.False(Shown(task.finishElement));
        Assert.True(LevelScene.Level.GetAchievingIsComplete(0));
        Assert.True(task.GetAchieveIsFinish());
    }

    [Fact]
    public void FullBoxRefusesTheAcceptAndTheTaskStaysOpen()
    {
        LevelScene.Build(slots: 1);
        var first = LevelScene.Items("Task0", 1);
        var second = LevelScene.Items("Task1", 2);
        LevelScene.Task<AT_TaskBase>("Task0", 0, null, first);
        var task = LevelScene.Task<AT_TaskBase>("Task1", 1, null, second);
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        LevelScene.Load();
        LevelScene.Tap(first[0]);
        LevelScene.Tap(second[0]);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        Assert.Equal("0/2", task.GetTaskCountInfo());
        Assert.True(second[0].ElementContent.Box2D.enabled);
    }

    [Fact]
    public void NpcTaskCountsItemsAndOffersTheReward()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc0");
        var items = LevelScene.Items("Task0", 2);
        var task = LevelScene.Task<AT_IssueTask>("Task0", 0, npc, items, t => { t.triggerChatStr = "帮我找"; t.rewardTankWord = "谢谢你"; });
        LevelScene.Load();
        Assert.True(npc.TMark.activeSelf);
        LevelScene.Tap(npc);
        Assert.Equal("帮我找<color=#8C1111>0/2</color>", LevelScene.Said<ATTriggerChatModel>());
        Assert.True(LevelScene.Level.GetAchieveIsAchieving(0));
        LevelScene.Tap(items[0]);
        Assert.Equal("帮我找<color=#8C1111>1/2</color>", LevelScene.Said<ATTriggerChatModel>());
        LevelScene.Tap(items[1]);
        EngineLoop.Run(0.5f);
        Assert.False(items[1].gameObject.activeSelf);
        Assert.True(npc.QMark.activeSelf);
        LevelScene.Tap(npc);
        Assert.Equal("谢谢你", LevelScene.Said<ATTaskRewardModel>());
        Assert.True(Shown(task.finishElement));
        LevelScene.Tap(task.finishElement);
        Assert.True(LevelScene.Level.GetAchievingIsComplete(0));
    }

    [Fact]
    public void TriggerLimitRefusesASecondNpcWithItsChat()
    {
        LevelScene.Build();
        var npcs = new[] { LevelScene.Npc("Npc0"), LevelScene.Npc("Npc1") };
        for (int i = 0; i < 2; i++)
            LevelScene.Task<AT_IssueTask>("Task" + i, i, npcs[i], LevelScene.Items("Task" + i, 1), t => t.triggerChatStr = "帮我");
        LevelScene.Load();
        LevelScene.Tap(npcs[0]);
        LevelScene.Tap(npcs[1]);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        Assert.StartsWith("※", LevelScene.Said<NormalChatModel>());
        Assert.True(npcs[1].TMark.activeSelf);
    }

    [Fact]
    public void FailedOrTimedOutTaskClosesAndPopupsCallBack()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc0");
        var items = LevelScene.Items("Task0", 2);
        var issue = LevelScene.Task<AT_IssueTask>("Task0", 0, npc, items, t => { t.finishTime = 3; t.taskFailChatStr = "好可惜"; });
        var collect = LevelScene.Items("Task1", 2);
        var task = LevelScene.Task<AT_TaskBase>("Task1", 1, null, collect);
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        LevelScene.Load();
        LevelScene.Tap(npc);
        LevelScene.Tap(collect[0]);
        task.TaskManualFail();
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        LevelScene.Tap(collect[1]);
        Assert.Equal("1/2", task.GetTaskCountInfo());

        EngineLoop.Run(3.5f);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(0));
        Assert.True(npc.WMark.activeSelf);
        Assert.Equal("好可惜", npc.chatStr);

        var calls = new List<string>();
        LevelScene.Popups.GetChallangeFailTC_YJTc().OpenWindow(() => calls.Add("closed"), "失败", 0);
        LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow();
        var again = LevelScene.Popups.GetGameAgainTC_YJTc();
        again.OpenWindow(() => calls.Add("again"), () => calls.Add("give up"), "再来");
        Assert.True(again.main.activeSelf);
        again.Z_BtnClick_Again();
        again.OpenWindow(() => calls.Add("again"), () => calls.Add("give up"), "再来");
        again.Z_BtnClick_GiveUp();
        Assert.Equal(new[] { "closed", "again", "give up" }, calls);
        Assert.False(again.main.activeSelf);
    }

    private static ElementContent Clickable(string path, Vector3 pos, List<string> log, bool inPanel = false)
    {
        var e = LevelScene.Element<ChatElement>(path, pos).ElementContent;
        e.isTcElementContent = inPanel;
        e.SetL_ClickAction(() => log.Add(path));
        e.SetL_DoubleClickAction(() => log.Add(path + " x2"));
        return e;
    }

    [Fact]
    public void TapsReachElementsUnlessLockedOrBehindAPanel()
    {
        LevelScene.Build();
        var log = new List<string>();
        var field = Clickable("Field", new Vector3(-2, 0, 0), log);
        var inPanel = Clickable("Panel/Item", new Vector3(2, 0, 0), log, true);
        LevelScene.Load();
        LevelScene.Tap(field);
        LevelScene.DoubleTap(field);
        EngineLoop.Tap(Camera.main.WorldToScreenPoint(new Vector3(0, -3, 0)));
        LevelScene.Tap(inPanel);
        Assert.Equal(new[] { "Field", "Field", "Field x2" }, log);

        var panel = Scene.Add<JudgeIsTCOpen>("Panel");
        LevelScene.Tap(field);
        LevelScene.Tap(inPanel);
        panel.gameObject.SetActive(false);
        var lockArea = Scene.Add<LockTcArea>("Lock");
        LevelScene.Tap(field);
        Assert.Equal(new[] { "Field", "Field", "Field x2", "Panel/Item" }, log);
    }

    [Fact]
    public void GamePanelOpensByNumberAndCloses()
    {
        LevelScene.Build();
        var panel = Scene.Add<BaseGamePanel>("Canvas_UI/GamePanels/Game0", p =>
        {
            p.main = Scene.Obj("Canvas_UI/GamePanels/Game0/main");
            p.zhezhao = Scene.Obj("Canvas_UI/GamePanels/Game0/zhezhao");
        });
        Object.FindObjectOfType<SceneGamePanelMananger>().gamePanels.Add(panel);
        LevelScene.Load();
        Assert.False(panel.main.activeSelf);
        LevelScene.Level.Click_OpenGamePanel(0);
        Assert.True(panel.main.activeSelf);
        Assert.True(LevelScene.Level.ChatModelTopTran.gameObject.activeSelf);
        panel.CloseWindow();
        EngineLoop.Run(0.5f);
        Assert.False(panel.main.activeSelf);
        Assert.False(LevelScene.Level.ChatModelTopTran.gameObject.activeSelf);
    }

    [Fact]
    public void FinishingEveryTaskSavesItSendsTheStatAndGoesHome()
    {
        LevelScene.Build();
        var items = LevelScene.Items("Task0", 1);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, items);
        var got = LevelScene.Data.BaseIDGetLevelData(0).SouvenirIsGet;
        for (int i = 1; i < got.Count; i++) got[i] = true;
        LevelScene.Load();
        LevelScene.Tap(items[0]);
        EngineLoop.Run(1.1f);
        LevelScene.Tap(task.finishElement);
        LevelScene.Level.PreFinishGame();
        Assert.True(LevelScene.Level.JuageIsGameOver());
        var settle = LevelScene.Popups.GetSettlementResultTC_YJTc();
        Assert.Equal("1", settle.txt_SouCount.text);
        settle.Z_BtnClick_Get();
        Assert.Equal(1f, LevelScene.Data.BaseIDGetLevelData(0).Exploration);
        Assert.Contains("jnp_jrcs", Scene.Get(StatisticsMgr.Instance, "_events").ToString() + string.Join(",", ((List<object>)Scene.Get(StatisticsMgr.Instance, "_events")).Select(e => ((Dictionary<string, object>)e)["event"])));
        Assert.Equal("HallRoom", PlayerPrefs.GetString("LoadName"));
    }

    // ---- issue 9: level extras ----

    [Fact]
    public void HandBookShowsTheMapSpecialtiesAndSouvenirsAndCloses()
    {
        LevelScene.Build();
        LevelScene.Data.BaseIDGetLevelData(0).SouvenirIsGet[2] = true;
        LevelScene.Load();
        Scene.Add<OpenHandBook>("Canvas_UI/HandBookBtn").Z_BtnCick_OpenHandBook();
        var book = LevelScene.HandBook;
        Assert.True(book.main.activeSelf);
        Assert.Equal("敦煌", book.txt_Title.text);
        Assert.Equal("收集5个纪念品可招人代购", book.txt_FootInfo.text);
        Assert.Equal("special7", book.specialItem[7].img_Icon.sprite.name);
        Assert.False(book.souvenirItem[2].obj_Lock.activeSelf);
        Assert.True(book.souvenirItem[3].obj_Lock.activeSelf);
        book.Z_BtnCLick_CloseWindow(false);
        Assert.False(book.main.activeSelf);
    }

    private static bool On(Component c) { return c.gameObject.activeSelf; }

    [Fact]
    public void SouvenirPanelHintsByAdAndShowsProgressAndClaim()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc4");
        var items = LevelScene.Items("Task4", 1);
        var task = LevelScene.Task<AT_IssueTask>("Task4", 4, npc, items, t => { t.triggerChatStr = "帮我\n找"; t.rewardTankWord = "送你"; });
        LevelScene.Load();
        var sou = LevelScene.SouInfo;
        LevelScene.HandBook.OpenWindow();
        EngineLoop.Click(LevelScene.HandBook.souvenirItem[3].gameObject);
        Assert.True(sou.main.activeSelf);
        Assert.True(On(sou.img_HeadQuestion) && On(sou.group_TriggerTipsBtn) && On(sou.group_TipsBtn));
        Assert.Equal("未获得", sou.txt_State.text);
        sou.Z_BtnCLick_SeeTriggerTips();
        EngineLoop.Run(3f);
        sou.Z_BtnCLick_SeeFinishTips();
        EngineLoop.Run(3f);
        Assert.True(On(sou.img_Head) && On(sou.txt_TriggerTips) && On(sou.txt_Tips));
        var saved = LevelScene.Data.localSaveStruct.PersistenceDataAsset;
        Assert.True(saved.GetSouIsSeeTriggerAdv(3) && saved.GetSouIsSeeAdv(3));
        sou.OpenWindow(0);
        sou.Z_BtnCLick_SeeTriggerTips();
        Assert.True(saved.GetSouIsSeeTriggerAdv(0));
        sou.OpenWindow(1);
        sou.Z_BtnCLick_SeeFinishTips();
        Assert.True(saved.GetSouIsSeeAdv(1));

        LevelScene.Tap(npc);
        sou.OpenWindow(4);
        Assert.True(On(sou.img_Head));
        Assert.Equal("帮我找<color=#8C1111>0/1</color>", sou.txt_triggerChat.text);
        LevelScene.Tap(items[0]);
        sou.OpenWindow(4);
        Assert.True(On(sou.btn_LiangGet) && sou.obj_Get.activeSelf);
        Assert.Equal("送你", sou.txt_triggerChat.text);
        sou.Z_BtnClick_GetSou();
        Assert.True(LevelScene.Level.GetAchievingIsComplete(4));
        Assert.Equal("已领取", sou.txt_State.text);
    }

    [Fact]
    public void HintEffectFollowsATaskItemUntilItHides()
    {
        LevelScene.Build();
        var effect = Scene.Add<ATEffect>("HintEffects/effect0", e => e.effects = new[] { Scene.Obj("HintEffects/effect0/yellow"), Scene.Obj("HintEffects/effect0/blue") });
        Scene.Add<ATShowEffectMgr>("HintEffects", m => m.effects.Add(effect));
        var npc = LevelScene.Npc("Npc5");
        var items = LevelScene.Items("Task5", 2);
        LevelScene.Task<AT_IssueTask>("Task5", 5, npc, items, t => t.isShowTipsFindEddect = true);
        LevelScene.AT.effect = EffectType.blue;
        LevelScene.Load();
        LevelScene.Tap(npc);
        var sou = LevelScene.SouInfo;
        sou.OpenWindow(5);
        sou.Z_BtnCLick_SeeFinishTips();
        EngineLoop.Run(3f);
        sou.Z_BtnClick_CLoseWindow();
        Scene.Frames();
        var shown = effect.effects[1];
        Assert.True(shown.activeSelf);
        Assert.Equal(2, Object.FindObjectOfType<ATShowEffectMgr>().effects.Count);
        Assert.Equal(items[0].transform.position, shown.transform.position);
        LevelScene.Tap(items[0]);
        EngineLoop.Run(0.5f);
        Assert.False(shown.activeSelf);
    }
}
