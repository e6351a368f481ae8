/*
 * Each test drives one level scene end to end. It calls Build, registers NPCs, items and tasks,
 * and may seed save data or the trigger settings on LevelScene.AT. It then calls Load, taps
 * elements and advances time with EngineLoop.Run before asserting on achievement state, save data,
 * marks and UI text. The order matters: registrations and save edits must come before Load so the
 * level reads them, and taps only mean anything after Load. Task state is read back through
 * LevelScene.Level and LevelScene.Data, and popups through LevelScene.Popups. Later groups reuse
 * the Issue helper for the task subclasses and then check standalone scene components.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelCoreTests
{
    /// <summary>
    /// Reads activeSelf, not activeInHierarchy, so a reward whose own object is on counts as shown
    /// even if a parent is off.
    /// </summary>
    private static bool Shown(AT_CollectElement reward) { return reward.gameObject.activeSelf; }

    [Fact]
    public void LevelStartLoadsCommonResReadsSaveAndInitsManagers()
    {
        // The scene name passed here is the only input that differs from the other tests, and the
        // level is expected to resolve it to level ID 2 during Load.
        var level = LevelScene.Build("NMG");
        bool ran = false;
        // The handler is registered before Load so the assert pair around Load proves that Load,
        // and not Build, invokes it.
        level.AddLevelCommomHandel(() => ran = true);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, LevelScene.Items("Task0", 2));
        LevelScene.Data.BaseIDGetLevelData(2).SouvenirIsGet[1] = true;
        Assert.False(ran);
        LevelScene.Load();
        Assert.True(ran);
        // EngineLoop collects exceptions thrown during the simulated frames, and an empty list
        // means Load ran without one.
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal(2, level.levelID);
        Assert.True(level.BaseIDGetAchieveIsComplete(1));
        Assert.True(task.finishElement.isInit);
        // The first AudioSource on GameConfig is expected to carry the background clip; the
        // null-conditional turns a missing clip into a failed comparison rather than a
        // NullReferenceException.
        Assert.Equal("clip_bg", GameObject.Find("GameConfig").GetComponents<AudioSource>()[0].clip?.name);
    }

    [Fact]
    public void CollectTaskIsAcceptedFoundAndItsSouvenirStored()
    {
        // Default Build: later tests pass slots to change the collect-box size.
        LevelScene.Build();
        var items = LevelScene.Items("Task0", 3);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, items);
        LevelScene.Load();
        // A task with no NPC is accepted by tapping its first item, and that tap already counts,
        // so the backpack slot shows 1 of 3.
        LevelScene.Tap(items[0]);
        Assert.True(LevelScene.Level.GetAchieveIsAchieving(0));
        Assert.Equal("1/3", GameObject.Find("Canvas_UI/CollectBox/BackPack/slot0/count").GetComponent<Text>().text);
        LevelScene.Tap(items[1]);
        LevelScene.Tap(items[2]);
        Assert.Equal("3/3", task.GetTaskCountInfo());
        // All three items are counted, but the reward stays hidden until the reveal delay has
        // passed.
        Assert.False(Shown(task.finishElement));
        // 1.1 seconds is just past the delay the reward waits before it appears.
        EngineLoop.Run(1.1f);
        Assert.True(Shown(task.finishElement));
        // The reward appears at the x of the last item tapped (items[2]), compared to three
        // decimal places.
        Assert.Equal(items[2].transform.position.x, task.finishElement.transform.position.x, 3);
        LevelScene.Tap(task.finishElement);
        Assert.False(Shown(task.finishElement));
        Assert.True(LevelScene.Level.GetAchievingIsComplete(0));
        Assert.True(task.GetAchieveIsFinish());
        // Task ID 0 maps to souvenir index 0 of level 0, and claiming the reward writes that flag
        // into save data.
        Assert.True(LevelScene.Data.BaseIDGetLevelData(0).SouvenirIsGet[0]);
    }

    [Fact]
    public void FullBoxRefusesTheAcceptAndTheTaskStaysOpen()
    {
        // A box with one slot is filled by the first accepted task, so any second task must be
        // refused.
        LevelScene.Build(slots: 1);
        var first = LevelScene.Items("Task0", 1);
        var second = LevelScene.Items("Task1", 2);
        LevelScene.Task<AT_TaskBase>("Task0", 0, null, first);
        var task = LevelScene.Task<AT_TaskBase>("Task1", 1, null, second);
        // The trigger limit is raised to 5 so that only the full box, not the trigger count, can
        // be what refuses Task1.
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        LevelScene.Load();
        LevelScene.Tap(first[0]);
        LevelScene.Tap(second[0]);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        Assert.Equal("0/2", task.GetTaskCountInfo());
        // The refused item keeps its collider enabled, so it can be tapped again once a slot frees
        // up.
        Assert.True(second[0].ElementContent.Box2D.enabled);
    }

    [Fact]
    public void NpcTaskCountsItemsAndOffersTheReward()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc0");
        var items = LevelScene.Items("Task0", 2);
        // The init callback sets the accept chat and the reward words, which the chat asserts
        // below compare against.
        var task = LevelScene.Task<AT_IssueTask>("Task0", 0, npc, items, t => { t.triggerChatStr = "帮我找"; t.rewardTankWord = "谢谢你"; });
        LevelScene.Load();
        // An NPC that offers a task shows its TMark as soon as the level loads.
        Assert.True(npc.TMark.activeSelf);
        LevelScene.Tap(npc);
        // The bubble text is the trigger chat followed by the current count wrapped in a colour
        // tag, 0 of 2 right after accepting.
        Assert.Equal("帮我找<color=#8C1111>0/2</color>", LevelScene.Said<ATTriggerChatModel>());
        Assert.True(LevelScene.Level.GetAchieveIsAchieving(0));
        LevelScene.Tap(items[0]);
        Assert.Equal("帮我找<color=#8C1111>1/2</color>", LevelScene.Said<ATTriggerChatModel>());
        LevelScene.Tap(items[1]);
        // After the last item the level needs half a second to hide it and switch the NPC to its
        // QMark.
        EngineLoop.Run(0.5f);
        Assert.False(items[1].gameObject.activeSelf);
        Assert.True(npc.QMark.activeSelf);
        LevelScene.Tap(npc);
        // Tapping the NPC again while the QMark shows opens the reward chat with the reward words
        // and reveals the reward element.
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
        // With the default limit, one accepted NPC task already blocks the next one.
        LevelScene.Tap(npcs[1]);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        // The refusal is shown in a NormalChatModel whose text starts with the ※ mark, not in the
        // task's accept chat.
        Assert.StartsWith("※", LevelScene.Said<NormalChatModel>());
        // The refused NPC keeps its TMark so it stays offerable.
        Assert.True(npcs[1].TMark.activeSelf);
    }

    [Fact]
    public void FailedOrTimedOutTaskClosesAndPopupsCallBack()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc0");
        var items = LevelScene.Items("Task0", 2);
        // finishTime of 3 seconds gives the NPC task a deadline, and the fail chat is what the NPC
        // says once it runs out.
        var issue = LevelScene.Task<AT_IssueTask>("Task0", 0, npc, items, t => { t.finishTime = 3; t.taskFailChatStr = "好可惜"; });
        var collect = LevelScene.Items("Task1", 2);
        var task = LevelScene.Task<AT_TaskBase>("Task1", 1, null, collect);
        // A limit of 5 lets both the NPC task and the collect task be active at once.
        LevelScene.AT.oncGameMaxTriggerCount = 5;
        LevelScene.Load();
        LevelScene.Tap(npc);
        LevelScene.Tap(collect[0]);
        // A manual fail closes task 1 at once, so the later tap on collect[1] must not count and
        // the count stays at 1 of 2.
        task.TaskManualFail();
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        LevelScene.Tap(collect[1]);
        Assert.Equal("1/2", task.GetTaskCountInfo());

        // 3.5 seconds passes the 3 second deadline of task 0, which is then no longer achieving
        // and sets the NPC's WMark and chatStr to the fail text.
        EngineLoop.Run(3.5f);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(0));
        Assert.True(npc.WMark.activeSelf);
        Assert.Equal("好可惜", npc.chatStr);

        var calls = new List<string>();
        // The fail popup runs its callback when closed, so closed is logged first.
        LevelScene.Popups.GetChallangeFailTC_YJTc().OpenWindow(() => calls.Add("closed"), "失败", 0);
        LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow();
        var again = LevelScene.Popups.GetGameAgainTC_YJTc();
        // The game-again popup takes the again callback first and the give-up callback second;
        // each button runs only its own callback.
        again.OpenWindow(() => calls.Add("again"), () => calls.Add("give up"), "再来");
        Assert.True(again.main.activeSelf);
        again.Z_BtnClick_Again();
        again.OpenWindow(() => calls.Add("again"), () => calls.Add("give up"), "再来");
        again.Z_BtnClick_GiveUp();
        // One call per action in this order shows that neither button fired the other's callback.
        Assert.Equal(new[] { "closed", "again", "give up" }, calls);
        // Giving up leaves the popup's main object hidden.
        Assert.False(again.main.activeSelf);
    }

    [Fact]
    public void TimedOutTaskFinishedLaterPaysNothingWhileANeverAcceptedOnePays()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc0");
        // Task 0 has a 3 second deadline, while Task1 has no NPC and is never accepted before
        // CompleteTask.
        var issue = LevelScene.Task<AT_IssueTask>("Task0", 0, npc, LevelScene.Items("Task0", 1), t => t.finishTime = 3);
        var free = LevelScene.Task<AT_TaskBase>("Task1", 1, null, LevelScene.Items("Task1", 1));
        LevelScene.Load();
        LevelScene.Tap(npc);
        // Accept, then let the deadline pass, so Task 0 is already timed out when it is completed.
        EngineLoop.Run(3.5f);
        issue.CompleteTask(Vector3.zero);
        free.CompleteTask(Vector3.zero);
        // 1.5 seconds covers the reward reveal delay for both tasks before their rewards are
        // clicked.
        EngineLoop.Run(1.5f);
        // A timed-out task gets no QMark at its NPC even after CompleteTask.
        Assert.False(npc.QMark.activeSelf);
        issue.finishElement.ElementContent.Click();
        free.finishElement.ElementContent.Click();
        // Clicking the late task's reward records nothing for base ID 0, while the never-accepted
        // task pays out for base ID 1.
        Assert.False(LevelScene.Level.BaseIDGetAchieveIsComplete(0));
        Assert.True(LevelScene.Level.BaseIDGetAchieveIsComplete(1));
    }

    /// <summary>
    /// Builds a ChatElement at pos that logs its path on a click and the path plus " x2" on a
    /// double click. inPanel sets isTcElementContent, the flag that decides whether taps need an
    /// open panel.
    /// </summary>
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
        // A double tap logs a single click and then the double click, which is why Field appears
        // twice before Field x2 in the expected log.
        LevelScene.DoubleTap(field);
        // A tap on empty world space at (0, -3, 0) reaches nothing and logs nothing.
        EngineLoop.Tap(Camera.main.WorldToScreenPoint(new Vector3(0, -3, 0)));
        // An in-panel element ignores taps while no JudgeIsTCOpen panel exists.
        LevelScene.Tap(inPanel);
        Assert.Equal(new[] { "Field", "Field", "Field x2" }, log);

        // Once a JudgeIsTCOpen object exists, field taps are blocked and only in-panel elements
        // receive taps.
        var panel = Scene.Add<JudgeIsTCOpen>("Panel");
        LevelScene.Tap(field);
        LevelScene.Tap(inPanel);
        panel.gameObject.SetActive(false);
        // With the panel deactivated, an added LockTcArea still blocks the field tap, so the final
        // log gains only Panel/Item.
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
        // The panel is appended before Load, so it is at index 0 and Click_OpenGamePanel(0) finds
        // it.
        Object.FindObjectOfType<SceneGamePanelMananger>().gamePanels.Add(panel);
        LevelScene.Load();
        Assert.False(panel.main.activeSelf);
        LevelScene.Level.Click_OpenGamePanel(0);
        Assert.True(panel.main.activeSelf);
        // Opening a game panel also shows the top chat layer, and closing it hides the layer
        // again.
        Assert.True(LevelScene.Level.ChatModelTopTran.gameObject.activeSelf);
        panel.CloseWindow();
        // CloseWindow hides main only after its half-second close has run.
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
        // All souvenirs but index 0 are marked as got before Load, so finishing the single task
        // completes every one of them.
        for (int i = 1; i < got.Count; i++) got[i] = true;
        LevelScene.Load();
        LevelScene.Tap(items[0]);
        EngineLoop.Run(1.1f);
        LevelScene.Tap(task.finishElement);
        // PreFinishGame starts the end-of-level flow, after which JuageIsGameOver reports true and
        // the settlement popup is filled.
        LevelScene.Level.PreFinishGame();
        Assert.True(LevelScene.Level.JuageIsGameOver());
        var settle = LevelScene.Popups.GetSettlementResultTC_YJTc();
        Assert.Equal("1", settle.txt_SouCount.text);
        // Collecting the settlement writes Exploration 1 for level 0, records the stat event and
        // sets LoadName to the hall scene.
        settle.Z_BtnClick_Get();
        Assert.Equal(1f, LevelScene.Data.BaseIDGetLevelData(0).Exploration);
        // Scene.Get reads StatisticsMgr's private _events list by reflection; the searched string
        // holds the list's ToString plus each entry's event name, joined by commas.
        Assert.Contains("jnp_jrcs", Scene.Get(StatisticsMgr.Instance, "_events").ToString() + string.Join(",", ((List<object>)Scene.Get(StatisticsMgr.Instance, "_events")).Select(e => ((Dictionary<string, object>)e)["event"])));
        Assert.Equal("HallRoom", PlayerPrefs.GetString("LoadName"));
    }

    [Fact]
    public void TriggerLimitSparesUnlimitedAndRepeatIdsAndClosesListedMarks()
    {
        // Six slots keep the collect box from refusing any of the five tasks, so only the trigger
        // settings decide the outcome.
        LevelScene.Build(slots: 6);
        var npcs = Enumerable.Range(0, 4).Select(i => LevelScene.Npc("Npc" + i)).ToArray();
        for (int i = 0; i < 4; i++) LevelScene.Task<AT_IssueTask>("Task" + i, i, npcs[i], LevelScene.Items("Task" + i, 1));
        LevelScene.Task<AT_TaskBase>("Task4", 4, null, LevelScene.Items("Task4", 1));
        var at = LevelScene.AT;
        // ID 2 is exempt from the trigger limit, ID 3's TMark is closed once a trigger is
        // accepted, and IDs 1 and 4 have their marks hidden from the start.
        at.unLimitTrigger.Add(2);
        at.closeTMarkList.Add(3);
        at.hideMarkList.AddRange(new[] { 1, 4 });
        LevelScene.Load();
        // The marks scale over time, so 0.3 seconds lets them settle: a listed hidden mark stays
        // near scale 0 and an unlisted one reaches about 1.
        EngineLoop.Run(0.3f);
        Assert.False(npcs[1].TMark.transform.localScale.x > 0.01f);
        Assert.True(npcs[3].TMark.transform.localScale.x > 0.99f);
        LevelScene.Tap(npcs[0]);
        // Accepting NPC 0 shrinks NPC 3's TMark because ID 3 is in closeTMarkList.
        EngineLoop.Run(0.3f);
        Assert.False(npcs[3].TMark.transform.localScale.x > 0.01f);
        // With task 0 active, IsCanContinue allows the active ID 0 and the unlimited ID 2 but
        // refuses ID 3.
        Assert.True(at.IsCanContinue(0));
        Assert.True(at.IsCanContinue(2));
        Assert.False(at.IsCanContinue(3));
        // Base ID 99 has no task, and it must answer the same as ID 0, which is not yet complete.
        Assert.True(LevelScene.Level.BaseIDGetAchieveIsComplete(99) == LevelScene.Level.BaseIDGetAchieveIsComplete(0));
    }

    [Fact]
    public void RefusedNpcWaitsBeforeAnotherTryAndShowsOneLimitBubble()
    {
        LevelScene.Build();
        var npcs = new[] { LevelScene.Npc("Npc0"), LevelScene.Npc("Npc1") };
        for (int i = 0; i < 2; i++) LevelScene.Task<AT_IssueTask>("Task" + i, i, npcs[i], LevelScene.Items("Task" + i, 1));
        LevelScene.Load();
        LevelScene.Tap(npcs[0]);
        LevelScene.Tap(npcs[1]);
        // A second refused tap adds no new limit bubble, so exactly one NormalChatModel exists.
        LevelScene.Tap(npcs[1]);
        Assert.Single(Object.FindObjectsOfType<NormalChatModel>());
        // Raising the limit to 2 does not let the refused NPC accept at once; it must wait first.
        LevelScene.AT.oncGameMaxTriggerCount = 2;
        LevelScene.Tap(npcs[1]);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(1));
        // After 2.5 seconds the wait has passed and the same NPC accepts under the raised limit.
        EngineLoop.Run(2.5f);
        LevelScene.Tap(npcs[1]);
        Assert.True(LevelScene.Level.GetAchieveIsAchieving(1));
        int clicks = 0;
        npcs[1].ElementContent.clickEvent.AddListener(() => clicks++);
        // SetClickState(false) stops the tap from reaching clickEvent listeners, so the counter
        // stays 0.
        npcs[1].ElementContent.SetClickState(false);
        LevelScene.Tap(npcs[1]);
        Assert.Equal(0, clicks);
    }

    // ---- level extras ----

    [Fact]
    public void HandBookShowsTheMapSpecialtiesAndSouvenirsAndCloses()
    {
        LevelScene.Build();
        // Souvenir 2 of level 0 is marked as got before Load, so the handbook shows it unlocked
        // while souvenir 3 stays locked.
        LevelScene.Data.BaseIDGetLevelData(0).SouvenirIsGet[2] = true;
        LevelScene.Load();
        // The handbook is opened through its scene button component rather than directly.
        Scene.Add<OpenHandBook>("Canvas_UI/HandBookBtn").Z_BtnCick_OpenHandBook();
        var book = LevelScene.HandBook;
        Assert.True(book.main.activeSelf);
        Assert.Equal("敦煌", book.txt_Title.text);
        Assert.Equal("收集5个纪念品可招人代购", book.txt_FootInfo.text);
        // specialItem[7] is expected to show the sprite named for its index.
        Assert.Equal("special7", book.specialItem[7].img_Icon.sprite.name);
        Assert.False(book.souvenirItem[2].obj_Lock.activeSelf);
        Assert.True(book.souvenirItem[3].obj_Lock.activeSelf);
        // The handbook is closed with false as its argument, which the test expects to hide main.
        book.Z_BtnCLick_CloseWindow(false);
        Assert.False(book.main.activeSelf);
    }


    [Fact]
    public void SouvenirPanelHintsByAdAndShowsProgressAndClaim()
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc4");
        var items = LevelScene.Items("Task4", 1);
        // The accept chat holds a newline that the souvenir panel drops when it shows the chat
        // (see the assert on txt_triggerChat below).
        var task = LevelScene.Task<AT_IssueTask>("Task4", 4, npc, items, t => { t.triggerChatStr = "帮我\n找"; t.rewardTankWord = "送你"; });
        LevelScene.Load();
        var sou = LevelScene.SouInfo;
        LevelScene.HandBook.OpenWindow();
        // A click on handbook souvenir 3 opens the info panel for that souvenir.
        EngineLoop.Click(LevelScene.HandBook.souvenirItem[3].gameObject);
        Assert.True(sou.main.activeSelf);
        // Before any hint is watched, the question head and both hint buttons are shown and the
        // state reads not got.
        Assert.True(City.On(sou.img_HeadQuestion) && City.On(sou.group_TriggerTipsBtn) && City.On(sou.group_TipsBtn));
        Assert.Equal("未获得", sou.txt_State.text);
        sou.Z_BtnCLick_SeeTriggerTips();
        // Each hint button waits 3 seconds before unlocking, and then the head and both hint texts
        // replace the buttons.
        EngineLoop.Run(3f);
        sou.Z_BtnCLick_SeeFinishTips();
        EngineLoop.Run(3f);
        Assert.True(City.On(sou.img_Head) && City.On(sou.txt_TriggerTips) && City.On(sou.txt_Tips));
        var saved = LevelScene.Data.localSaveStruct.PersistenceDataAsset;
        // The watched hints are stored per souvenir in PersistenceDataAsset, one flag for the
        // trigger hint and one for the finish hint.
        Assert.True(saved.GetSouIsSeeTriggerAdv(3) && saved.GetSouIsSeeAdv(3));
        sou.OpenWindow(0);
        // The trigger-hint button for souvenir 0 and the finish-hint button for souvenir 1 each
        // set only their own flag.
        sou.Z_BtnCLick_SeeTriggerTips();
        Assert.True(saved.GetSouIsSeeTriggerAdv(0));
        sou.OpenWindow(1);
        sou.Z_BtnCLick_SeeFinishTips();
        Assert.True(saved.GetSouIsSeeAdv(1));

        LevelScene.Tap(npc);
        sou.OpenWindow(4);
        Assert.True(City.On(sou.img_Head));
        // After the NPC is accepted, the panel shows the head and the accept chat with a 0 of 1
        // count.
        Assert.Equal("帮我找<color=#8C1111>0/1</color>", sou.txt_triggerChat.text);
        LevelScene.Tap(items[0]);
        sou.OpenWindow(4);
        // With the item collected, the claim button and obj_Get are shown and the chat shows the
        // reward words.
        Assert.True(City.On(sou.btn_LiangGet) && sou.obj_Get.activeSelf);
        Assert.Equal("送你", sou.txt_triggerChat.text);
        // Claiming from the panel completes task 4 just like tapping its reward, and the state
        // stays claimed when the panel reopens.
        sou.Z_BtnClick_GetSou();
        Assert.True(LevelScene.Level.GetAchievingIsComplete(4));
        Assert.Equal("已领取", sou.txt_State.text);
        sou.OpenWindow(4);
        Assert.Equal("已领取", sou.txt_State.text);
    }

    [Fact]
    public void HintEffectFollowsATaskItemUntilItHides()
    {
        LevelScene.Build();
        // The effect holds two colour objects, yellow at index 0 and blue at index 1; with
        // LevelScene.AT.effect set to blue, the shown object should be index 1.
        var effect = Scene.Add<ATEffect>("HintEffects/effect0", e => e.effects = new[] { Scene.Obj("HintEffects/effect0/yellow"), Scene.Obj("HintEffects/effect0/blue") });
        Scene.Add<ATShowEffectMgr>("HintEffects", m => m.effects.Add(effect));
        var npc = LevelScene.Npc("Npc5");
        var items = LevelScene.Items("Task5", 2);
        // isShowTipsFindEddect makes watching the finish hint mark the task's items with an
        // effect.
        LevelScene.Task<AT_IssueTask>("Task5", 5, npc, items, t => t.isShowTipsFindEddect = true);
        LevelScene.AT.effect = EffectType.blue;
        LevelScene.Load();
        LevelScene.Tap(npc);
        var sou = LevelScene.SouInfo;
        sou.OpenWindow(5);
        sou.Z_BtnCLick_SeeFinishTips();
        EngineLoop.Run(3f);
        sou.Z_BtnClick_CLoseWindow();
        // Frames are run so the effect manager can place its effects after the panel closes.
        Scene.Frames();
        var shown = effect.effects[1];
        Assert.True(shown.activeSelf);
        // The manager ends with two effects, one more than the one registered at setup.
        Assert.Equal(2, Object.FindObjectOfType<ATShowEffectMgr>().effects.Count);
        // The shown effect sits on the first task item, and hides within half a second once that
        // item is tapped.
        Assert.Equal(items[0].transform.position, shown.transform.position);
        LevelScene.Tap(items[0]);
        EngineLoop.Run(0.5f);
        Assert.False(shown.activeSelf);
    }

    // ---- the shared AT_Issue_* tasks ----

    /// <summary>A city with the task T in slot 0 (its NPC "Npc", items made by init), loaded; the NPC tapped unless told.</summary>
    private static T Issue<T>(System.Action<T> init, int items = 0, bool accept = true) where T : AT_IssueTask
    {
        LevelScene.Build();
        var npc = LevelScene.Npc("Npc");
        // init runs before Load, so every field it sets is read by the level at load time.
        var task = LevelScene.Task<T>("Task", 0, npc, LevelScene.Items("Task", items), init);
        LevelScene.Load();
        if (accept) LevelScene.Tap(npc);
        return task;
    }

    private static bool Done(AT_IssueTask task)
    {
        // Half a second lets the task finish its end steps, after which a finished task shows the
        // QMark on its NPC.
        EngineLoop.Run(0.5f);
        return task.triggerEle.QMark.activeSelf;
    }

    private static List<ElementContent> Clickables(string path, int n)
    {
        // Makes n clickable elements named path0 to path(n-1), in order.
        return Enumerable.Range(0, n).Select(i => LevelScene.Clickable(path + i)).ToList();
    }

    [Fact]
    public void ZhaNangPuLuCompletesOnTheFifthLamp()
    {
        // Six lamps are created but the fifth tap completes the task, so the sixth is never
        // needed.
        var task = Issue<AT_Issue_ZhaNangPuLu>(t => t.lights = Clickables("Lamp", 6));
        for (int i = 0; i < 4; i++) LevelScene.Tap(task.lights[i]);
        // Each tapped lamp is hidden, and four taps are not enough to finish.
        Assert.False(task.lights[3].gameObject.activeSelf);
        Assert.False(Done(task));
        LevelScene.Tap(task.lights[4]);
        Assert.True(Done(task));
    }

    [Fact]
    public void TianZhuShowsLampsOneAtATimeUntilAllAreTapped()
    {
        var lamps = new List<ElementContent>();
        var task = Issue<AT_Issue_TianZhu>(t =>
        {
            t.lights = lamps = Clickables("Lamp", 3);
            // All lamps start inactive, and the task is expected to show them one at a time.
            lamps.ForEach(l => l.gameObject.SetActive(false));
        });
        var all = lamps.ToList();
        for (int i = 0; i < 3; i++)
        {
            // Exactly one lamp is visible before each tap, and tapping it reveals the next one
            // until all three are done.
            Assert.Single(all, l => l.gameObject.activeSelf);
            LevelScene.Tap(all.First(l => l.gameObject.activeSelf));
        }
        Assert.True(Done(task));
    }

    [Fact]
    public void ZhuoMaDaoTakesTheSongLinesInOrderThenTheMusician()
    {
        AT_TriggerElement_LS musician = null;
        // The musician NPC is set through init and the task gets three song-line elements.
        var task = Issue<AT_Issue_ZhuoMaDao>(t => t.a_diao = musician = LevelScene.Npc<AT_TriggerElement_LS>("ADiao"), 3);
        LevelScene.Tap(task.ATelements[1]);
        Assert.StartsWith("阿刁，你总把", LevelScene.Said<NormalChatModel>());
        foreach (var line in task.ATelements) LevelScene.Tap(line);
        // Tapping the lines from the first on fills the count to 1 of 1; newlines are removed so
        // the check matches the end of the text.
        Assert.EndsWith("1/1", LevelScene.Said<NormalChatModel>().Replace("\n", ""));
        // The musician tap then shows the reward and hides the musician's TMark.
        LevelScene.Tap(musician);
        Assert.True(task.finishElement.gameObject.activeSelf);
        Assert.False(musician.TMark.activeSelf);
        LevelScene.Tap(task.finishElement);
        Assert.True(LevelScene.Level.GetAchievingIsComplete(0));
    }

    [Fact]
    public void SheXiangCountsBothDeerKinds()
    {
        // Six elements with no init: indices 0 to 2 are counted as the first deer kind and 3 to 5
        // as the second, giving 1 of 3 and 2 of 3 after tapping 0, 3 and 4.
        var task = Issue<AT_Issue_SheXiang>(null, 6);
        LevelScene.Tap(task.ATelements[0]);
        LevelScene.Tap(task.ATelements[3]);
        LevelScene.Tap(task.ATelements[4]);
        var said = LevelScene.Said<ATTriggerChatModel>().Replace("\n", "");
        Assert.Contains("马麝<color=#8C1111>1/3</color>、林麝<color=#8C1111>2/3</color>", said);
        Assert.False(Done(task));
        // The remaining indices 1, 2 and 5 bring both counts to 3 of 3.
        foreach (var i in new[] { 1, 2, 5 }) LevelScene.Tap(task.ATelements[i]);
        Assert.True(Done(task));
    }

    [Fact]
    public void XiZangBiYanHuWantsTheWindowsInSpriteOrder()
    {
        // Four windows share six sprites, so the windows are expected to change sprites as they
        // are tapped.
        var task = Issue<AT_Base_XiZangBiYanHu>(t => { t.windows = Clickables("Window", 4); t.windowSprites = LevelScene.Sprites("w", 6).ToList(); });
        // Finds the window showing sprite k wherever it currently is, since taps move sprites
        // between windows.
        ElementContent Showing(int k) { return task.windows.First(w => w.SprteR.sprite == task.windowSprites[k]); }
        // Tapping a window that is not showing sprite 0 must leave some window showing sprite 0.
        LevelScene.Tap(task.windows.First(w => w.SprteR.sprite != task.windowSprites[0]));
        Assert.Contains(task.windows, w => w.SprteR.sprite == task.windowSprites[0]);
        // Tapping the window that shows each sprite in turn, from 0 to 5, completes the task.
        for (int k = 0; k < 6; k++) LevelScene.Tap(Showing(k));
        Assert.True(Done(task));
    }

    [Fact]
    public void GaWuHeCompletesWhenTheWordsAreSwappedBackInOrder()
    {
        var at = new List<Vector3>();
        var task = Issue<AT_Issue_GaWuHe>(t =>
        {
            t.words = Clickables("Word", 4);
            // Start positions are recorded before Load, and each word gets a txt child renderer
            // that shows the normal or selected sprite.
            t.words.ForEach(w => { at.Add(w.transform.position); Scene.Add<SpriteRenderer>("Word" + t.words.IndexOf(w) + "/txt"); });
            t.normalSPs = LevelScene.Sprites("n", 4).ToList();
            t.selectSPs = LevelScene.Sprites("s", 4).ToList();
        });
        // After Load at least one word has moved off its recorded spot, so the words start
        // shuffled.
        Assert.Contains(task.words, w => w.transform.position != at[task.words.IndexOf(w)]);
        LevelScene.Tap(task.words[0]);
        // A tap selects the word and shows s0, and a second tap on it deselects it back to n0.
        Assert.Equal("s0", task.words[0].GetComponentsInChildren<SpriteRenderer>()[1].sprite.name);
        LevelScene.Tap(task.words[0]);
        Assert.Equal("n0", task.words[0].GetComponentsInChildren<SpriteRenderer>()[1].sprite.name);
        // For each slot i, the word sitting at position i is swapped with word i. Earlier slots
        // stay fixed because the word at position i is never an earlier word, so after four steps
        // each word is home.
        for (int i = 0; i < 4; i++)
        {
            var there = task.words.First(w => w.transform.position == at[i]);
            if (there == task.words[i]) continue;
            LevelScene.Tap(task.words[i]);
            LevelScene.Tap(there);
        }
        Assert.True(Done(task));
    }

    [Fact]
    public void CmsLotusesInOrderAndAWrongOneFailsOrRetries()
    {
        LevelScene.Build();
        var lotus = LevelScene.Items("Task", 3);
        // Lotuses start with the bud sprites and change to the open sprites when tapped in order.
        var task = LevelScene.Task<AT_BaseTask_CMS_HGSPB>("Task", 0, null, lotus, t => { t.sprites1 = LevelScene.Sprites("bud", 3); t.sprites2 = LevelScene.Sprites("open", 3); });
        LevelScene.Load();
        LevelScene.Tap(lotus[0]);
        Assert.Equal("open0", lotus[0].ElementContent.SprteR.sprite.name);
        // Skipping lotus 1 fails the game and opens the fail popup.
        LevelScene.Tap(lotus[2]);
        var popups = LevelScene.Popups;
        Assert.True(popups.GetChallangeFailTC_YJTc().main.activeSelf);
        popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow();
        // Again resets the game, so lotus 0 goes back to its bud sprite.
        popups.GetGameAgainTC_YJTc().Z_BtnClick_Again();
        Assert.Equal("bud0", lotus[0].ElementContent.SprteR.sprite.name);
        // Tapping all three in order succeeds, and the reward appears after the 1.1 second reveal.
        foreach (var l in lotus) LevelScene.Tap(l);
        EngineLoop.Run(1.1f);
        LevelScene.Tap(task.finishElement);
        Assert.True(LevelScene.Level.GetAchievingIsComplete(0));

        // A fresh scene is built for the give-up path, with two lotuses.
        LevelScene.Build();
        lotus = LevelScene.Items("Task", 2);
        task = LevelScene.Task<AT_BaseTask_CMS_HGSPB>("Task", 0, null, lotus, t => { t.sprites1 = LevelScene.Sprites("bud", 2); t.sprites2 = LevelScene.Sprites("open", 2); });
        LevelScene.Load();
        LevelScene.Tap(lotus[0]);
        // A second tap on lotus 0 also fails.
        LevelScene.Tap(lotus[0]);
        LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow();
        // GiveUp closes the task: lotus 1 then gets no sprite at all and task 0 is no longer
        // achieving.
        LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp();
        LevelScene.Tap(lotus[1]);
        Assert.Null(lotus[1].ElementContent.SprteR.sprite);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(0));
    }

    [Fact]
    public void GcEntryOpensPanelThreeWhileActiveAndCompleteSwapsTheObjects()
    {
        LevelScene.Build();
        var panel = City.Panel<BaseGamePanel>(3);
        var entry = LevelScene.Clickable("Entry");
        // The task has no items; it is driven by the entry and by CompleteTask.
        var task = LevelScene.Task<AT_BaseTask_GC_HGSPB>("Task", 0, null, new AT_TaskItem[0], t =>
        {
            t.entry_btn = entry;
            t.close_object = Scene.Obj("Gate/closed").transform;
            t.open_object = Scene.Obj("Gate/open").transform;
        });
        LevelScene.Load();
        Assert.True(task.close_object.gameObject.activeSelf);
        // While the task is active, the entry opens game panel 3.
        LevelScene.Tap(entry);
        Assert.True(panel.main.activeSelf);
        task.CompleteTask();
        // CompleteTask hides the closed object and shows the open one.
        Assert.False(task.close_object.gameObject.activeSelf);
        Assert.True(task.open_object.gameObject.activeSelf);
        panel.CloseWindow();
        EngineLoop.Run(0.5f);
        // After completion and the half-second close, the entry no longer opens the panel.
        LevelScene.Tap(entry);
        Assert.False(panel.main.activeSelf);
    }

    /// <summary>
    /// Creates a Button at path with one Text child per name, each set to the text 0.
    /// </summary>
    private static Button Btn(string path, params string[] children)
    {
        var b = Scene.Add<Button>(path);
        foreach (var c in children) Scene.Add<Text>(path + "/" + c).text = "0";
        return b;
    }

    [Fact]
    public void FoXiangShouBanEntryOpensTheLockAndCompleteOrTimeoutCloseIt()
    {
        // The same setup runs twice: run 0 takes the success path and run 1 lets the 5 second
        // deadline pass.
        for (int run = 0; run < 2; run++)
        {
            TC_Game0_FXSB_LS tc = null;
            var task = Issue<AT_Issue_FoXiangShouBan>(t =>
            {
                t.finishTime = 5;
                t.entry = LevelScene.Clickable("Entry");
                t.tc_comp = tc = City.Panel<TC_Game0_FXSB_LS>(0, p =>
                {
                    p.skip_btn = Scene.Obj("Canvas_UI/GamePanels/Game0/main/skip").transform;
                    // Four password buttons are built whose digit child texts are set to 5, 4, 1
                    // and 7.
                    p.pwd_btns = new[] { "5", "4", "1", "7" }.Select((d, i) => { var b = Btn("Canvas_UI/GamePanels/Game0/main/pwd" + i, "digit"); b.transform.GetChild(0).GetComponent<Text>().text = d; return b; }).ToList();
                });
            });
            LevelScene.Tap(task.entry);
            Assert.True(tc.main.activeSelf);
            if (run == 0)
            {
                // A click on the fourth password button is expected to bring up the success popup.
                EngineLoop.Click(tc.pwd_btns[3].gameObject);
                LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow();
                Assert.True(Done(task));
            }
            else
            {
                // 5.5 seconds passes finishTime 5, so the task times out and the NPC shows its
                // WMark.
                EngineLoop.Run(5.5f);
                Assert.True(task.triggerEle.WMark.activeSelf);
            }
            // Both paths end with the panel closed and the entry's collider off, so the entry
            // cannot reopen it.
            Assert.False(tc.main.activeSelf);
            Assert.False(task.entry.Box2D.enabled);
        }
    }

    [Fact]
    public void ZangXiangEntriesOpenTheIncensePanelAndATimeoutClosesIt()
    {
        TC_Game1_ZX_LS tc = null;
        var task = Issue<AT_Issue_ZangXiang>(t =>
        {
            t.finishTime = 5;
            t.entrys = new[] { LevelScene.Clickable("Entry0"), LevelScene.Clickable("Entry1") };
            const string m = "Canvas_UI/GamePanels/Game1/main/";
            t.tc_comp = tc = City.Panel<TC_Game1_ZX_LS>(1, p =>
            {
                p.pointer = Scene.Add<DG.Tweening.DOTweenAnimation>(m + "pointer");
                // The pointer gets an endless looping sequence so the panel has a running tween to
                // work with.
                p.pointer.tween = DG.Tweening.DOTween.Sequence().AppendInterval(1).SetLoops(-1);
                p.stop_btn = Btn(m + "stop");
                p.next_btn = Btn(m + "zone/next");
                p.btn_texts = new[] { Scene.Obj(m + "t0").transform, Scene.Obj(m + "t1").transform };
            });
        });
        // Either entry opens panel 1; the second entry is used here.
        LevelScene.Tap(task.entrys[1]);
        Assert.True(tc.main.activeSelf);
        // Passing the 5 second deadline closes the panel and ends the task, after which the first
        // entry no longer opens it.
        EngineLoop.Run(5.5f);
        Assert.False(tc.main.activeSelf);
        Assert.False(LevelScene.Level.GetAchieveIsAchieving(0));
        LevelScene.Tap(task.entrys[0]);
        Assert.False(tc.main.activeSelf);
    }

    [Fact]
    public void YouSuTongEntryOpensTheBucketPanelWhichStaysUntilTheSouvenirIsGot()
    {
        TC_Game2_YST_LS tc = null;
        var task = Issue<AT_Issue_YouSuTong>(t =>
        {
            t.entry = LevelScene.Clickable("Entry");
            const string m = "Canvas_UI/GamePanels/Game2/main/";
            t.tc_comp = tc = City.Panel<TC_Game2_YST_LS>(2, p =>
            {
                p.content = Scene.Obj(m + "items").transform;
                // Eight items whose weights add up to 100 (20 + 5 + 5 + 10 + 10 + 10 + 15 + 25).
                int[] w = { 20, 5, 5, 10, 10, 10, 15, 25 };
                for (int i = 0; i < 8; i++) { Btn(m + "items/" + i); Scene.Add<Game2_Item_YST_LS>(m + "items/" + i, x => { x.item_id = i; x.weight = w[i]; }); }
                p.electronicScale = Btn(m + "scale", "weight", "plate");
                p.bucket = Btn(m + "bucket", "mouth");
            });
        });
        LevelScene.Tap(task.entry);
        Assert.True(tc.main.activeSelf);
        for (int i = 0; i < 8; i++)
        {
            // Each item is clicked and then dropped into the bucket, with 0.7 seconds for the
            // transfer to finish before the next item.
            EngineLoop.Click(tc.content.GetChild(i).gameObject);
            EngineLoop.Click(tc.bucket.gameObject);
            EngineLoop.Run(0.7f);
        }
        Assert.True(Done(task));
        tc.CloseWindow();
        EngineLoop.Run(0.5f);
        // The panel stays open after CloseWindow until the souvenir has been got.
        Assert.True(tc.main.activeSelf);
        LevelScene.Tap(task.triggerEle);
        // After the NPC is tapped and the reward claimed, CloseWindow does close the panel.
        LevelScene.Tap(task.finishElement);
        tc.CloseWindow();
        EngineLoop.Run(0.5f);
        Assert.False(tc.main.activeSelf);
    }

    [Fact]
    public void WuZeiJinQiEntryOpensTheQuizPanelAndTheAcceptArmsTheThief()
    {
        TC_Game3_WZJQ_LS tc = null;
        var task = Issue<AT_Issue_WuZeiJinQi>(t =>
        {
            t.entry = LevelScene.Clickable("Entry");
            t.tc_comp = tc = City.Panel<TC_Game3_WZJQ_LS>(3, p =>
            {
                p.fanwei = LevelScene.Npc<AT_TriggerElement_LS>("FanWei");
                Scene.Obj("NiShu/mark");
                Scene.Obj("NiShu/mark2").SetActive(false);
                p.nishu = LevelScene.Element<AT_TaskItem_LS>("NiShu");
            });
        }, accept: false);
        LevelScene.Tap(task.entry);
        Assert.True(tc.main.activeSelf);
        // Accepting then arms the target element: its second child (mark2) turns on, its collider
        // is enabled and FanWei's TMark is hidden.
        LevelScene.Tap(task.triggerEle);
        Assert.True(tc.nishu.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(tc.nishu.ElementContent.Box2D.enabled);
        Assert.False(tc.fanwei.TMark.activeSelf);
    }

    // ---- helpers ----

    [Fact]
    public void JumperHopsWithItsDialogAndShadow()
    {
        // Reset rather than Build, because JumpController needs no level.
        Scene.Reset();
        var jump = Scene.Add<JumpController>("Npc", j =>
        {
            j.delayTime = 0.5f;
            j.mainObj = Scene.Obj("Npc/body");
            j.dialog = Scene.Obj("Npc/dialog").transform;
            j.dialog.localPosition = new Vector3(0.5f, 1, 0);
            j.shadow = Scene.Obj("Npc/shadow");
            j.sprite_shadow = Scene.Add<SpriteRenderer>("Npc/shadow");
        });
        // 1.7 seconds puts the body mid-hop, above its rest height.
        EngineLoop.Run(1.7f);
        Assert.True(jump.mainObj.transform.localPosition.y > 0);
        Assert.True(jump.shadow.transform.localScale.x < 1);       // the shadow shrinks with the hop
        EngineLoop.Run(0.6f);
        // At 2.3 seconds the body has moved to x -0.36 and the dialog has moved by the same
        // amount, from 0.5 to 0.14, while the shadow also sits left of 0.
        Assert.Equal(-0.36f, jump.mainObj.transform.localPosition.x, 3);
        Assert.Equal(0.14f, jump.dialog.localPosition.x, 3);
        Assert.True(jump.shadow.transform.localPosition.x < 0);
        // After 3 more seconds the body is back at x 0.
        EngineLoop.Run(3f);
        Assert.Equal(0f, jump.mainObj.transform.localPosition.x, 3);
    }

    [Fact]
    public void ClickOpenWindowShowsItsWindowAndTurnsItsBoxOff()
    {
        LevelScene.Build();
        var content = LevelScene.Clickable("Board");
        Scene.Obj("Board/icon");
        var window = Scene.Obj("Board/window");
        window.SetActive(false);
        // ClickOpenWindow is added after the icon and the inactive window children exist under
        // Board.
        Scene.Add<ClickOpenWindow>("Board");
        LevelScene.Load();
        LevelScene.Tap(content);
        // A tap shows the window and turns the board's collider off.
        Assert.True(window.activeSelf && !content.Box2D.enabled);
    }

    [Fact]
    public void DragonBonesPlayForTheirTimeWithTheClickBoxOff()
    {
        LevelScene.Build();
        var content = LevelScene.Clickable("Dragon");
        var arm = Scene.Add<DragonBones.UnityArmatureComponent>("Dragon/arm");
        // The armature plays for 2 seconds when the content's click event fires.
        var play = Scene.Add<PlayDragonBones>("Dragon", p => { p.obj = arm; p.time = 2; });
        content.clickEvent.AddListener(play.PlayContoller);
        var npc = LevelScene.Element<ChatElement>("Singer");
        // The singer plays sing on a click for 1 second and then returns to idle.
        var anim = Scene.Add<ClickPlayAnim>("Singer/arm", c => { c.anim = Scene.Add<DragonBones.UnityArmatureComponent>("Singer/arm"); c.element = npc; c.time = 1; c.playName = "sing"; c.stopName = "idle"; });
        npc.ElementContent.clickEvent.AddListener(anim.Z_Click);
        LevelScene.Load();
        Assert.False(arm.animation.isPlaying);
        LevelScene.Tap(content);
        LevelScene.Tap(npc);
        Assert.True(arm.animation.isPlaying && anim.anim.animation.lastAnimationName == "sing");
        // Both colliders are off while the animations play, so neither can be tapped again.
        Assert.False(content.Box2D.enabled || npc.ElementContent.Box2D.enabled);
        // After 2 seconds both animations have ended, the singer is back on idle and both
        // colliders are on again.
        EngineLoop.Run(2f);
        Assert.False(arm.animation.isPlaying);
        Assert.Equal("idle", anim.anim.animation.lastAnimationName);
        Assert.True(content.Box2D.enabled && npc.ElementContent.Box2D.enabled);
    }
}
