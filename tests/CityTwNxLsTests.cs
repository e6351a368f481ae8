/*
 * Exercises the tasks and mini-games of the TW, NX and LS levels by scripting a player against a
 * built level scene. Each test or helper builds a fresh level with LevelScene.Build, wires task
 * and panel components through City, Scene and LevelScene callbacks, loads the scene, then accepts
 * the task, taps items and presses buttons. Between those steps EngineLoop.Run advances engine
 * time so tweens, delays and timers can finish. Assertions then read panel visibility, count
 * strings, NPC chat, positions and the reward. Helpers such as Lock, Skewer, Inn, Dial, Moon,
 * Buddha, Incense and Robbery rebuild everything on each call, so a test that calls one twice runs
 * two independent setups.
 */
using System;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tasks and mini-games of the TW, NX and LS levels, built on LevelScene's City steps.</summary>
public class CityTwNxLsTests
{
    /// <summary>
    /// Reads the chat text currently shown through the ATTriggerChatModel, by way of
    /// LevelScene.Said. The count tests match substrings of it.
    /// </summary>
    static string Npc { get { return LevelScene.Said<ATTriggerChatModel>(); } }

    // ---------- TW ----------

    [Fact]
    public void GeLouOpensPanel0UntilSlot0IsDoneAndTheGameEndShowsTheRewardAtEndPos()
    {
        // The test runs twice. With done false the panel game is played to the end. With done
        // true, souvenir slot 0 is already collected, so the tap must not open the panel, and that
        // pass stops after the check.
        foreach (bool done in new[] { false, true })
        {
            // Each pass rebuilds the level, so the first pass's completed task and closed panel do
            // not leak into the second.
            LevelScene.Build("TW");
            var gelou = City.Entry("T0/gelou");
            var end = Scene.Obj("T0/end").transform;
            // The end marker is moved off the origin. The later position check can then only pass
            // if the finish element was actually moved to endPos.
            end.position = new Vector3(2, -1, 0);
            // The task has no trigger element and no items. Its callback hands it the tap entry
            // and the end marker.
            var t = LevelScene.Task<AT_Task0_HHMPG_TW>("T0", 0, null, new AT_TaskItem[0], x => { x.ele_GeLou = gelou; x.endPos = end; });
            var game = City.Panel<BaseGamePanel>(0);
            // This is set before Load and before the tap, so the tap sees the slot's state.
            LevelScene.Data.BaseIDGetLevelData(14).SouvenirIsGet[0] = done;
            LevelScene.Load();
            City.Tap(gelou);
            // The panel opens only while slot 0 is not yet done.
            Assert.Equal(!done, game.main.activeSelf);
            if (done) continue;
            // Completing the task and closing the open panel come first. The 1.1 s run then lets
            // the finish element finish its move before its position is checked.
            t.CompleteTask(Vector3.zero);
            t.CloseOpenTC();
            EngineLoop.Run(1.1f);
            Assert.True(t.finishElement.gameObject.activeSelf);
            Assert.Equal(end.position, t.finishElement.transform.position);
            // After completion the entry's collider is off, so it can no longer be tapped.
            Assert.False(gelou.Box2D.enabled);
            Assert.True(City.Reward(t));
        }
    }

    /// <summary>
    /// Covers two ordering rules. Item taps made before the task is accepted do not count. The
    /// close button does not close the panel while the finished task's reward is still untaken.
    /// </summary>
    [Fact]
    public void SjglPanelItemsCountOnlyAfterAcceptAndThePanelStaysOpenUntilTheRewardIsTaken()
    {
        LevelScene.Build("TW");
        var entry = City.Entry("T1/entry");
        var t = City.Issue<AT_Task1_SJGL_TW>(1, 2, x => x.ele_SJGL = entry);
        // The panel's items are the task items' contents, so taps on those items reach both the
        // panel and the task.
        t.gameTC = City.Panel<Game1_SJGL_Control_TW>(1, g => g.items = t.ATelements.Select(i => i.ElementContent).ToList());
        LevelScene.Load();
        City.Tap(entry);
        Assert.True(t.gameTC.main.activeSelf);
        // Item 0 is tapped before acceptance, and the count stays at 0/2.
        City.TapItems(t, 0);
        Assert.Equal("0/2", t.GetTaskCountInfo());
        City.Accept(t);
        // After acceptance, tapping items 0 and 1 completes the task at 2/2.
        City.TapItems(t, 0, 1);
        // Closing before the reward is taken leaves the panel open, even after 0.5 s.
        City.Press(t.gameTC.obj_Close.transform);
        EngineLoop.Run(0.5f);
        Assert.True(t.gameTC.main.activeSelf);
        Assert.True(City.Reward(t));
        // Once the reward is taken, the same press closes the panel.
        City.Press(t.gameTC.obj_Close.transform);
        EngineLoop.Run(0.5f);
        Assert.False(t.gameTC.main.activeSelf);
    }

    /// <summary>
    /// A win probability of 1 forces the guess to win and 0 forces it to lose, so both branches are
    /// checked without relying on chance.
    /// </summary>
    [Fact]
    public void PrinceGuessBringsTheKingAndShowsSortItem2OrFails()
    {
        foreach (float p in new[] { 1f, 0f })
        {
            LevelScene.Build("TW");
            var sort = City.Issue<AT_Task6_OXJYD_TW>(6, 4);
            // Sort item 2 is hidden first, so the final check proves the win turned it on.
            sort.ATelements[2].gameObject.SetActive(false);
            var king = LevelScene.Element<AT_TaskItem>("T2/king");
            var pos = Scene.Obj("T2/kingPos").transform;
            pos.position = new Vector3(1, 1, 0);
            var t = City.Issue<AT_Task2_WWZHB_TW>(2, 3, x => { x.winProbability = p; x.atTask_king = king; x.kingPos = pos; x.paixu = sort; });
            City.LoadAccept(t);
            // Tapping item 1 makes the guess. The 2.5 s run lets the king move and the result
            // settle.
            City.TapItems(t, 1);
            EngineLoop.Run(2.5f);
            // On a loss the task must be failed, and the king and reward checks are skipped.
            if (p == 0) { Assert.True(City.Failed(t)); continue; }
            Assert.Equal(pos.position, king.transform.position);
            Assert.True(City.Reward(t));
            Assert.True(sort.ATelements[2].gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Accepts the TW task at index 10 with n items. It taps the first two indices of order and
    /// checks that the NPC line shows the expected per-kind count, then taps the rest and expects
    /// the reward. Newlines are stripped because the chat text may wrap inside a word.
    /// </summary>
    static void Ingredients<T>(int n, string part, params int[] order) where T : AT_IssueTask
    {
        var t = City.Accepted<T>("TW", 10, n);
        City.TapItems(t, order.Take(2).ToArray());
        Assert.Contains(part, Npc.Replace("\n", ""));
        City.TapItems(t, order.Skip(2).ToArray());
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void MojitoIngredientsCountPerKind()
    {
        // Items 2 and 3 are tapped first and their kind shows 2/2, so those two items are the
        // whole of one kind. Items 0, 1, 4, 5 and 6 then finish all 7 items.
        Ingredients<AT_Task10_PCMX_TW>(7, "青柠<color=#8C1111>2/2</color>", 2, 3, 0, 1, 4, 5, 6);
    }

    [Fact]
    public void MotorbikePartsCountPerKind()
    {
        // Items 1 and 2 share a kind that totals 2. The other six taps finish all 8 items.
        Ingredients<AT_Task11_NHJC_TW>(8, "螺丝<color=#8C1111>2/2</color>", 1, 2, 0, 3, 4, 5, 6, 7);
    }

    [Fact]
    public void LanternMaterialsCountPerKind()
    {
        // Items 0 and 3 share a kind that needs 4, so after two taps the line shows 2/4. The
        // remaining seven taps finish all 9 items.
        Ingredients<AT_Task12_ZDL_TW>(9, "宣纸<color=#8C1111>2/4</color>", 0, 3, 1, 2, 4, 5, 6, 7, 8);
    }

    /// <summary>
    /// Tapping only item 4 raises the count to 2/5 and disables item 0's collider. Items 0 and 4
    /// therefore count as one pair, and items 1, 2 and 3 bring the count to 5/5.
    /// </summary>
    [Fact]
    public void ZjybItems0And4CountTogetherAndTheRewardShowsSortItem3()
    {
        LevelScene.Build("TW");
        var sort = City.Issue<AT_Task6_OXJYD_TW>(6, 4);
        // Sort item 3 is hidden so the reward's effect on it can be observed.
        sort.ATelements[3].gameObject.SetActive(false);
        var t = City.Issue<AT_Task14_ZJYB_TW>(14, 5, x => x.paixu = sort);
        City.LoadAccept(t);
        City.TapItems(t, 4);
        Assert.Equal("2/5", t.GetTaskCountInfo());
        Assert.False(t.ATelements[0].ElementContent.Box2D.enabled);
        City.TapItems(t, 1, 2, 3);
        Assert.True(City.Reward(t));
        Assert.True(sort.ATelements[3].gameObject.activeSelf);
    }

    /// <summary>
    /// Builds the TW three-digit lock on panel 3 with the answer 1, 0, 9. It checks that the entry
    /// does nothing before acceptance, then accepts the task and taps the entry again. It returns
    /// the task and the panel.
    /// </summary>
    static (AT_Task5_EZJZW_TW, Game3_EZJZW_Control_TW) Lock()
    {
        LevelScene.Build("TW");
        var entry = City.Entry("T5/entry");
        var t = City.Issue<AT_Task5_EZJZW_TW>(5, 0, x => x.ele_EZJZW = entry);
        var game = City.Panel<Game3_EZJZW_Control_TW>(3, g =>
        {
            // Ten digit sprites are supplied. The test later reads their names back from the digit
            // images ("n9", "n1").
            g.sp_Num = LevelScene.Sprites("n", 10).ToList();
            g.rightAnswer = new[] { 1, 0, 9 };
            g.skipButton = Scene.Obj("P3/skip");
            g.task = t;
            // Each digit item is created on one object that carries both its image and its button.
            for (int i = 0; i < 3; i++)
                g.item.Add(Scene.Add<Game3_EZJZW_Item_TW>("P3/d" + i, d => { d.img_Num = Scene.Add<Image>("P3/d" + i); d.btn_Click = City.Btn("P3/d" + i); }));
        });
        LevelScene.Load();
        City.Tap(entry);
        // Before acceptance, tapping the entry leaves the lock panel closed.
        Assert.False(game.main.activeSelf);
        City.Accept(t);
        City.Tap(entry);
        return (t, game);
    }

    /// <summary>
    /// Checks three paths: a wrong code shows the fail popup, the right code completes, and an ad
    /// skip fills in the answer.
    /// </summary>
    [Fact]
    public void ThreeDigitLockOpensOn109RetriesAWrongCodeAndSkipsByAd()
    {
        var (t, game) = Lock();
        // Confirming the untouched digits is a wrong code and shows the fail popup.
        game.Z_BtnClick_Sure();
        Assert.True(City.FailShown);
        City.CloseFail();
        // After retrying, digit 0 is pressed once and digit 2 nine times, which gives 1, 0, 9. The
        // image check confirms digit 2 now shows its ninth step.
        City.Again();
        City.Press(game.item[0].btn_Click);
        for (int i = 0; i < 9; i++) City.Press(game.item[2].btn_Click);
        Assert.Equal("n9", game.item[2].img_Num.sprite.name);
        game.Z_BtnClick_Sure();
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.True(City.Reward(t));

        (t, game) = Lock();
        // With an ad reported ready, Skip completes the lock. Digit 0 then shows the answer's
        // first digit.
        City.AdReady();
        game.Z_BtnClick_Skip();
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.Equal("n1", game.item[0].img_Num.sprite.name);
        Assert.True(City.Reward(t));
    }
}

public class CityNxTests
{
    /// <summary>
    /// Same chat reader as in the TW tests.
    /// </summary>
    static string Npc { get { return LevelScene.Said<ATTriggerChatModel>(); } }

    /// <summary>
    /// The NPC walks to one marker per stage. Re-finding an item that was already found must not
    /// move the count.
    /// </summary>
    [Fact]
    public void DjjbFourStagesMoveTheNpcAndAFoundItemDoesNotCountAgain()
    {
        var pos = Enumerable.Range(0, 4).Select(i => { var p = Scene.Obj("DJ/pos" + i).transform; return p; }).ToArray();
        var t = City.Accepted<AT_IssueTask_DJJB_NX>("NX", 0, 9, x => x.pos = pos);
        // The markers get distinct x values after acceptance, so each position check names exactly
        // one stage.
        for (int i = 0; i < 4; i++) pos[i].position = new Vector3(i - 2, -2, 0);
        // Items 2, 0 and 1 finish the first stage. The NPC is at marker 0 and says the stage line.
        City.TapItems(t, 2, 0, 1);
        Assert.Equal(pos[0].position, t.triggerEle.transform.position);
        Assert.Contains("一起面对敌人", Npc);
        // Item 2 was already found in the first stage. Double-tapping it and then tapping it again
        // leaves the count at 1/3.
        LevelScene.DoubleTap(t.ATelements[2].ElementContent);
        City.TapItems(t, 2);
        Assert.Equal("1/3", t.GetTaskCountInfo());
        // Items 3 to 6 move the NPC on to marker 2.
        City.TapItems(t, 3, 4, 5, 6);
        Assert.Equal(pos[2].position, t.triggerEle.transform.position);
        // Item 7 is tapped twice. Together with item 8 that still ends the last stage at marker 3.
        City.TapItems(t, 7, 7, 8);
        Assert.Equal(pos[3].position, t.triggerEle.transform.position);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void HlpyOpensItsFiveItemsAfterTheFirstTwoWithAStoryLine()
    {
        // Only items 0 and 1 belong to the first phase. Tapping item 2 first is ignored, so
        // tapping 2 and then 0 gives 1/2.
        var t = City.Accepted<AT_IssueTask_HLPY_NX>("NX", 1, 7);
        City.TapItems(t, 2, 0);
        Assert.Equal("1/2", t.GetTaskCountInfo());
        // Finishing the first phase shows the story line, and after it items 2 to 6 become the
        // five items to find.
        City.TapItems(t, 1);
        Assert.Contains("藏宝图也不见了", Npc.Replace("\n", ""));
        City.TapItems(t, 2, 3, 4, 5, 6);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Accepts the NX task at index 2 with n items. It taps item 0 and item first, and checks that
    /// both kind counts appear in the chat. Here newlines are kept because the expected text
    /// includes them. It then taps every other index from 1 to n-1 and expects the reward. Example:
    /// n = 6 and first = 3 gives the remaining taps 1, 2, 4, 5.
    /// </summary>
    static void TwoCounts<T>(int n, int first, string shown) where T : AT_IssueTask
    {
        var t = City.Accepted<T>("NX", 2, n);
        City.TapItems(t, 0, first);
        Assert.Contains(shown, Npc);
        City.TapItems(t, Enumerable.Range(1, n - 1).Where(i => i != first).ToArray());
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Items 0 and 3 are of different kinds, so each kind shows 1 of 3.
    /// </summary>
    [Fact]
    public void HnzCountsBunsAndMuttonApart() { TwoCounts<AT_IssueTask_HNZ_NX>(6, 3, "蒸馍<color=#8C1111>1/3</color>、羊\n肉<color=#8C1111>1/3</color>"); }

    /// <summary>
    /// Here items 0 and 4 are the same kind. The first kind stays at 0/5 and the second shows 2/5.
    /// </summary>
    [Fact]
    public void LsdCountsPoplarsAndWillowsApart() { TwoCounts<AT_IssueTask_LSD_NX>(10, 4, "胡杨<color=#8C1111>0/5</color>，红\n柳<color=#8C1111>2/5</color>"); }

    /// <summary>
    /// Items 0 and 5 are of different kinds, 1 of 3 each.
    /// </summary>
    [Fact]
    public void YzgqjCountsDartsAndKnivesApart() { TwoCounts<AT_IssueTask_YZGQJ_NX>(6, 5, "柳叶镖<color=#8C1111>1/3</color>、柳叶\n刀<color=#8C1111>1/3</color>"); }

    /// <summary>
    /// Both runs use eight flags whose back sprites are named back0 to back7 and whose face sprites
    /// come from the supplied list.
    /// </summary>
    [Fact]
    public void FlagPairsCountTogetherTheSameFlagFlipsBackAndAWrongPartnerFails()
    {
        foreach (bool wrong in new[] { false, true })
        {
            var t = City.Accepted<AT_IssueTask_LMKZT_NX>("NX", 3, 8, x =>
            {
                x.sprites = LevelScene.Sprites("face", 8);
                for (int i = 0; i < 8; i++) x.ATelements[i].ElementSprite = new Sprite { name = "back" + i };
            });
            if (wrong)
            {
                // Items 1 and 2 do not match, so flag 1 turns back to its back sprite and the fail
                // popup is shown.
                City.TapItems(t, 1, 2);
                Assert.Equal("back1", t.ATelements[1].ElementSprite.name);
                Assert.True(City.FailShown);
                City.CloseFail();
                Assert.True(City.Failed(t));
                continue;
            }
            // Tapping flag 0 once shows its face. Tapping the same flag again turns it back.
            City.TapItems(t, 0);
            Assert.Equal("face0", t.ATelements[0].ElementSprite.name);
            City.TapItems(t, 0);
            Assert.Equal("back0", t.ATelements[0].ElementSprite.name);
            // Flags 0 and 4 are partners, and one matched pair adds 2, giving 2/8. Every pair the
            // test matches differs by four in index (5 and 1, 2 and 6, 7 and 3).
            City.TapItems(t, 0, 4);
            Assert.Equal("2/8", t.GetTaskCountInfo());
            City.TapItems(t, 5, 1, 2, 6, 7, 3);
            Assert.True(City.Reward(t));
        }
    }

    [Fact]
    public void MxdbFoundItemsSettleOnTheirSpots()
    {
        var pos = Enumerable.Range(0, 3).Select(i => Scene.Obj("MX/pos" + i).transform).ToArray();
        var t = City.Accepted<AT_IssueTask_MXDB_NX>("NX", 4, 3, x => x.pos = pos);
        // The markers get distinct positions, so each item can be matched to its own marker.
        for (int i = 0; i < 3; i++) pos[i].position = new Vector3(i, -3, 0);
        // Items are tapped out of order. After 3 s each item i must still sit on marker i.
        City.TapItems(t, 1, 0, 2);
        EngineLoop.Run(3f);
        for (int i = 0; i < 3; i++) Assert.Equal(pos[i].position, t.ATelements[i].transform.position);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the NX skewer game on panel 3 with the given food sprites. The entry starts hidden
    /// and must appear once the task is accepted. Tapping it opens the panel. After 4.2 s the
    /// catching area must be active. Returns the panel.
    /// </summary>
    static TC_Game3_JXYRG_NX Skewer(params Sprite[] foods)
    {
        LevelScene.Build("NX");
        var entry = City.Entry("JX/entry");
        entry.gameObject.SetActive(false);
        var t = City.Issue<AT_IssueTask_JXYRG_NX>(5, 0, x => x.elementContent = entry);
        var game = City.Panel<TC_Game3_JXYRG_NX>(3, g =>
        {
            g.sprites = foods;
            g.aT_IssueTask_JXYRG_NX = t;
            g.qianzi = Scene.Obj("P3/main/skewer").transform;
            g.qianzi.position = new Vector3(5, -5, 0);
            g.yangrougan = Enumerable.Range(0, 3).Select(i => Scene.Obj("P3/main/skewer/lamb" + i)).ToArray();
            g.startGame = Scene.Obj("P3/main/start");
            g.startGame.SetActive(false);
        });
        // The lamb pieces on the skewer start hidden, so the win check shows they were turned on.
        foreach (var l in game.yangrougan) l.SetActive(false);
        // The drop manager is linked to the panel and given a 1 s timer.
        Scene.Add<TC3_DropMgr_JXYRG_NX>("P3/main/start/col", m => { m.tC_Game3_JXYRG_NX = game; m.timer = 1f; });
        for (int i = 0; i < 4; i++)
        {
            string d = "P3/main/start/col/d" + i;
            Scene.Add<Image>(d);
            City.Btn(d);
            // The four drops each get an image, a button and a drop component falling at speed
            // 1000. They start inactive.
            Scene.Add<TC3_Drop_JXYRG_NX>(d, x => x.speed = 1000).gameObject.SetActive(false);
        }
        City.LoadAccept(t);
        Assert.True(entry.gameObject.activeSelf);
        City.Tap(entry);
        Assert.True(game.main.activeSelf && !entry.gameObject.activeSelf);
        EngineLoop.Run(4.2f);
        Assert.True(game.startGame.activeSelf);
        return game;
    }

    /// <summary>
    /// Finds an active drop (GetComponentsInChildren skips inactive ones) inside the catch band,
    /// between local y -20 and -300. foodType 0 is treated as lamb and anything else as other food.
    /// Returns null when none is in the band.
    /// </summary>
    static Transform Falling(TC_Game3_JXYRG_NX g, bool lamb)
    {
        return g.startGame.GetComponentsInChildren<TC3_Drop_JXYRG_NX>().Where(d => (d.foodType == 0) == lamb && d.transform.localPosition.y < -20 && d.transform.localPosition.y > -300).Select(d => d.transform).FirstOrDefault();
    }

    [Fact]
    public void SkewerCatchingThreeLambCompletesAndAnyOtherFoodFails()
    {
        var game = Skewer(new Sprite { name = "lamb" });
        // With only the lamb sprite, one lamb is caught. After 3.5 s all three skewer pieces must
        // be shown and the task rewarded.
        Assert.True(EngineLoop.RunUntil(() => Falling(game, true) != null, 3f));
        City.Press(Falling(game, true));
        EngineLoop.Run(3.5f);
        Assert.All(game.yangrougan, l => Assert.True(l.activeSelf));
        City.CloseSuc();
        Assert.True(City.Reward(game.aT_IssueTask_JXYRG_NX));

        // A fixed random seed makes the two-food run produce a non-lamb drop within the 20 s wait
        // on every run.
        UnityEngine.Random.InitState(3);
        game = Skewer(new Sprite { name = "lamb" }, new Sprite { name = "onion" });
        Assert.True(EngineLoop.RunUntil(() => Falling(game, false) != null, 20f));
        City.Press(Falling(game, false));
        EngineLoop.Run(1f);
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.True(City.Failed(game.aT_IssueTask_JXYRG_NX));
    }

    /// <summary>
    /// Builds the NX inn game. There are six guests and six desks, and 36 "down" objects, one per
    /// guest and desk pair. All of those start hidden. The entry opens the panel before the task is
    /// accepted.
    /// </summary>
    static AT_IssueTask_KZYHQ_NX Inn()
    {
        LevelScene.Build("NX");
        var entry = City.Entry("KZ/entry");
        var game = City.Panel<TC_Game2_KZYHQ_NX>(2);
        var t = City.Issue<AT_IssueTask_KZYHQ_NX>(6, 6, x =>
        {
            x.elementContent = entry; x.tC_Game2_KZYHQ_NX = game;
            x.chatElement = LevelScene.Element<ChatElement>("KZ/boss");
            x.ATItemObj_Down = Enumerable.Range(0, 36).Select(i => Scene.Obj("KZ/down" + i)).ToArray();
            x.desks = Enumerable.Range(0, 6).Select(i => Scene.Add<Image>("P2/main/desk" + i)).ToArray();
        });
        foreach (var o in t.ATItemObj_Down) o.SetActive(false);
        LevelScene.Load();
        City.Tap(entry);
        Assert.True(game.main.activeSelf);
        City.Accept(t);
        return t;
    }

    [Fact]
    public void InnSeatsEachGuestAtTheDeskOfItsIndexElseFails()
    {
        var t = Inn();
        // Guest 2 is selected and then guest 0. Guest 2 must be back at unit scale.
        City.TapItems(t, 2, 0);
        Assert.Equal(Vector3.one, t.ATelements[2].transform.localScale);
        // Guest i is seated at desk i. Guest 0 is already selected, so the first pass only clicks
        // the desk.
        for (int i = 0; i < 6; i++) { if (i > 0) City.TapItems(t, i); t.Z_ClickDesk(i); }
        // The pair index is guest × 6 + desk, so guest 2 at desk 2 is object 14. That desk also
        // stops taking raycasts.
        Assert.True(t.ATItemObj_Down[2 * 6 + 2].activeSelf && !t.desks[2].raycastTarget);
        EngineLoop.Run(1f);
        City.CloseSuc();
        // The close button stays hidden until the reward is taken.
        Assert.False(t.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);
        Assert.True(City.Reward(t));
        Assert.True(t.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);

        t = Inn();
        // Guests 0 and 1 swap desks, which must fail.
        foreach (int i in new[] { 1, 0, 2, 3, 4, 5 }) { City.TapItems(t, i); t.Z_ClickDesk(i == 1 ? 0 : i == 0 ? 1 : i); }
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.True(City.Failed(t));
    }

    /// <summary>
    /// The door opens only on its fifth tap. Opening it leads to a rounds panel that moves its NPC
    /// across five markers. The task is accepted only at the end.
    /// </summary>
    [Fact]
    public void DoorOpensOnTheFifthTapAndLeadsToFiveRoundsOfMovingNpc()
    {
        LevelScene.Build("NX");
        var entry = City.Entry("YG/entry");
        var t = City.Issue<AT_IssueTask_YGZ_NX>(7, 1, x => x.elementContent = entry);
        var door = City.Panel<TC_Game4_NMBDoor_NX>(4, g => g.doors = new[] { Scene.Obj("P4/main/shut"), Scene.Obj("P4/main/open") });
        door.doors[1].SetActive(false);
        var rounds = City.Panel<TC_Game5_NMB_NX>(5, g =>
        {
            // Markers sit on distinct x values along one line, so each check names one round.
            g.pos = Enumerable.Range(0, 5).Select(i => { var p = Scene.Obj("P5/main/pos" + i).transform; p.position = new Vector3(i, 0, 0); return p; }).ToArray();
            g.NMW = LevelScene.Element<ChatElement>("P5/main/nmw");
            g.Sun = Scene.Obj("P5/main/sun").transform;
            g.pos_Sun = Enumerable.Range(0, 3).Select(i => { var p = Scene.Obj("P5/main/sun" + i).transform; p.position = new Vector3(i, 3, 0); return p; }).ToArray();
            g.bang = Scene.Obj("P5/main/bang").transform;
            g.huiheText = Scene.Obj("P5/main/round").transform;
            g.nums = Enumerable.Range(0, 5).Select(i => Scene.Obj("P5/main/round/n" + i).transform).ToArray();
        });
        LevelScene.Load();
        City.Tap(entry);
        // Four taps leave the open door hidden.
        for (int i = 0; i < 4; i++) door.Z_ClickWhite();
        Assert.False(door.doors[1].activeSelf);
        door.Z_ClickWhite();
        Assert.True(door.doors[1].activeSelf && !door.doors[0].activeSelf);
        door.Z_ClickOpen();
        // After opening, 2 s pass, the door panel closes and the NPC starts at marker 0. It
        // reaches marker 1 after 6 s more and marker 4 after 30 s more.
        EngineLoop.Run(2f);
        Assert.False(door.main.activeSelf);
        Assert.Equal(rounds.pos[0].position, rounds.NMW.transform.position);
        EngineLoop.Run(6f);
        Assert.Equal(rounds.pos[1].position, rounds.NMW.transform.position);
        EngineLoop.Run(30f);
        Assert.Equal(rounds.pos[4].position, rounds.NMW.transform.position);
        // Two left moves place the sun on its first marker.
        rounds.Z_ToLeft(); rounds.Z_ToLeft();
        Assert.Equal(rounds.pos_Sun[0].position, rounds.Sun.position);
        rounds.Z_ToBig();
        // Enlarging scales the object to 1.8 on x. The assertion checks this to 3 decimal places.
        Assert.Equal(1.8f, rounds.bang.localScale.x, 3);
        City.Accept(t);
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the NX five-wheel dial. The entry's collider starts off and npc2 has its own line
    /// "own". When refuse is true, the maximum trigger count is zeroed after Load and before
    /// acceptance. The 2.5 s run lets the chat lines play out.
    /// </summary>
    static AT_IssueTask_YXLP_NX Dial(out TC_Game1_YXLP_NX game, bool refuse = false)
    {
        LevelScene.Build("NX");
        var entry = City.Entry("YX/entry");
        entry.SetBoxState(false);
        var npc2 = LevelScene.Element<ChatElement>("YX/npc2", null, e => e.chatStr = "own");
        var t = City.Issue<AT_IssueTask_YXLP_NX>(8, 0, x => { x.elementContent = entry; x.npc2 = npc2; x.npcChat = new[] { "npc2 line", "follow-up line" }; });
        var g = game = City.Panel<TC_Game1_YXLP_NX>(1, p =>
        {
            p.di_Img = Enumerable.Range(0, 5).Select(i => Scene.Add<Image>("P1/main/w" + i)).ToArray();
            // There are 50 number objects: wheel w, digit d is index w × 10 + d.
            p.nums = Enumerable.Range(0, 50).Select(i => Scene.Obj("P1/main/w" + i / 10 + "/n" + i % 10)).ToArray();
            p.aT_IssueTask_YXLP_NX = t;
        });
        LevelScene.Load();
        if (refuse) LevelScene.AT.oncGameMaxTriggerCount = 0;
        City.Accept(t);
        EngineLoop.Run(2.5f);
        return t;
    }

    [Fact]
    public void DialLockOpensAfterTheFollowUpLineOn86630AndARefusedAcceptLeavesNpc2Alone()
    {
        var t = Dial(out var game);
        // While the task runs, npc2 says the first task line and the trigger NPC shows the
        // follow-up line.
        Assert.Equal("npc2 line", t.npc2.chatStr);
        Assert.Contains("follow-up line", Npc.Replace("\n", ""));
        City.Tap(t.elementContent);
        Assert.True(game.main.activeSelf);
        // These are presses per wheel from 0. The last wheel gets ten presses, which brings it
        // back to the 0 in 86630.
        int[] code = { 8, 6, 6, 3, 10 };
        for (int w = 0; w < 5; w++) for (int n = 0; n < code[w]; n++) game.Z_ClickNums(w);
        // Wheel 0 now shows 8 instead of 0, and its image no longer takes raycasts.
        Assert.True(game.nums[8].activeSelf && !game.nums[0].activeSelf && !game.di_Img[0].raycastTarget);
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.True(City.Reward(t));
        // After the reward, npc2 returns to its own line.
        Assert.Equal("own", t.npc2.chatStr);

        t = Dial(out game, true);
        // With the acceptance refused, npc2 keeps its own line and the entry's collider stays off.
        Assert.Equal("own", t.npc2.chatStr);
        Assert.False(t.elementContent.Box2D.enabled);
    }

    /// <summary>
    /// Builds the NX moon game. Tip prefabs sit under an inactive root for TipsMgr. The cloud panel
    /// has three clouds. Item 1 is placed in a box scaled 1/60 with zero scale of its own, so the
    /// reveal can be measured. finishTime sets the time limit and addTime is 0.
    /// </summary>
    static AT_IssueTask_ZXSL_NX Moon(int finishTime = 180)
    {
        LevelScene.Build("NX");
        Scene.Obj("prefabs").SetActive(false);
        Scene.Add<Canvas>("prefabs/TipsCanvas");
        Scene.Obj("prefabs/TipsFc/main").AddComponent<CanvasGroup>();
        Scene.Obj("prefabs/TipsFc/main/img/txt").AddComponent<Text>();
        Scene.Obj("prefabs/TipsFc/main/img").AddComponent<Image>();
        Scene.Add<TipsFcService>("prefabs/TipsFc");
        Scene.Add<TipsMgr>("Managers", m => { m.tipsCanvasPref = Scene.Obj("prefabs/TipsCanvas"); m.tipsFcPref = Scene.Obj("prefabs/TipsFc"); });
        var entry = City.Entry("ZX/entry");
        var cloud = Scene.Add<TC_Game0_ZXSL_Moon_NX>("P0/main/clouds", c =>
        {
            c.obj_Main = Scene.Obj("P0/main/clouds/main"); c.obj_Zhezhao = Scene.Obj("P0/main/clouds/mask"); c.obj_Close = Scene.Obj("P0/main/clouds/close");
            c.yun = Enumerable.Range(0, 3).Select(i => Scene.Obj("P0/main/clouds/main/y" + i).transform).ToArray();
            c.yunImage = c.yun.Select(y => Scene.Add<Image>(y.gameObject.name.Insert(0, "P0/main/clouds/main/"))).ToArray();
        });
        var game = City.Panel<TC_Game0_ZXSL_NX>(0, g =>
        {
            g.moonLight_Image = Scene.Add<Image>("P0/main/moon");
            g.moonLight = Scene.Obj("P0/main/light");
            g.zixia = LevelScene.Element<ChatElement>("P0/main/zixia", null, z => z.chatStr = "zixia");
            g.tC_Game0_ZXSL_Moon_NX = cloud;
        });
        cloud.tC_Game0_ZXSL_NX = game;
        game.moonLight_Image.raycastTarget = false;
        game.moonLight.SetActive(false);
        var t = City.Issue<AT_IssueTask_ZXSL_NX>(9, 2, x => { x.elementContent = entry; x.tC_Game0_ZXSL_NX = game; x.finishTime = finishTime; x.addTime = 0; });
        game.aT_IssueTask_ZXSL_NX = t;
        var box = Scene.Obj("T9/box").transform;
        // At a box scale of 1/60, a local scale of 60 on item 1 is a world scale of 1 (60 × 1/60).
        box.localScale = Vector3.one / 60;
        t.ATelements[1].transform.SetParent(box, true);
        t.ATelements[1].transform.localScale = Vector3.zero;
        City.LoadAccept(t);
        // Finding item 0 makes the moon image clickable. The entry tap then opens the game.
        City.TapItems(t, 0);
        Assert.True(game.moonLight_Image.raycastTarget);
        City.Tap(entry);
        return t;
    }

    [Fact]
    public void MoonCloudsPushedEnoughRevealTheBoxAndATimeoutKeepsTheMoonOff()
    {
        var t = Moon();
        var game = t.tC_Game0_ZXSL_NX;
        EngineLoop.Run(0.5f);
        Assert.Equal("月光宝盒就在客栈里面", game.zixia.chatStr);
        // Clicking the moon disables the trigger's collider until the clouds are cleared.
        game.OnClickMoonButton();
        Assert.False(t.triggerEle.ElementContent.Box2D.enabled);
        var cloud = game.tC_Game0_ZXSL_Moon_NX;
        // Clouds 0, 1 and 2 are clicked 4, 3 and 5 times, with 0.25 s between clicks.
        foreach (int y in new[] { 0, 0, 0, 0, 1, 1, 1, 2, 2, 2, 2, 2 }) { cloud.Z_ClickYun(y); EngineLoop.Run(0.25f); }
        EngineLoop.Run(1f);
        City.CloseSuc();
        EngineLoop.Run(0.5f);
        // Item 1 is revealed at local scale 60, the moonlight is on, and the trigger can be tapped
        // again.
        Assert.Equal(60f, t.ATelements[1].transform.localScale.x);
        Assert.True(game.moonLight.activeSelf && t.triggerEle.ElementContent.Box2D.enabled);
        City.TapItems(t, 1);
        Assert.True(City.Reward(t));

        // With a 4 s limit, the task fails by timeout, and the moon image stops taking raycasts.
        t = Moon(4);
        EngineLoop.Run(4f);
        Assert.True(City.Failed(t));
        Assert.True(t.taskFail && !t.tC_Game0_ZXSL_NX.moonLight_Image.raycastTarget);
    }
}

public class CityLsTests
{
    /// <summary>
    /// Sets up panel n and the task at index n, then loads the scene. The panel is set up before
    /// the task is issued. The callers rely on this order, because their task callbacks read the g
    /// that their panel callbacks assign.
    /// </summary>
    static (T, AT_IssueTask) Game<T, TT>(int n, Action<T> panel, Action<TT> task) where T : BaseGamePanel where TT : AT_IssueTask
    {
        var game = City.Panel(n, panel);
        var t = City.Issue<TT>(n, 0, task);
        LevelScene.Load();
        return (game, t);
    }

    static (TC_Game0_FXSB_LS, AT_IssueTask) Buddha()
    {
        LevelScene.Build("LS");
        var entry = City.Entry("FX/entry");
        TC_Game0_FXSB_LS g = null;
        var r = Game<TC_Game0_FXSB_LS, AT_Issue_FoXiangShouBan>(0, p =>
        {
            p.skip_btn = Scene.Obj("P0/main/skip").transform;
            // Four password buttons, each with a Text starting at "0".
            p.pwd_btns = Enumerable.Range(0, 4).Select(i => { Scene.Add<Text>("P0/main/b" + i + "/txt").text = "0"; return City.Btn("P0/main/b" + i); }).ToList();
            g = p;
        }, x => { x.entry = entry; x.tc_comp = g; });
        City.Accept(r.Item2);
        City.Tap(entry);
        // The skip button is visible when the panel opens.
        Assert.True(g.main.activeSelf && g.skip_btn.gameObject.activeSelf);
        return r;
    }

    [Fact]
    public void BuddhaLockOpensOn5418AndSkipsByAd()
    {
        var (game, t) = Buddha();
        // Button b is pressed code[b] times from 0, which gives 5, 4, 1, 8. Success hides the skip
        // button.
        int[] code = { 5, 4, 1, 8 };
        for (int b = 0; b < 4; b++) for (int n = 0; n < code[b]; n++) City.Press(game.pwd_btns[b]);
        Assert.False(game.skip_btn.gameObject.activeSelf);
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.True(City.Reward(t));

        (game, t) = Buddha();
        // With an ad ready, Skip completes the lock and sets the last button's text to its answer
        // digit, 8.
        City.AdReady();
        game.OnclickSkipButton();
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.Equal("8", game.pwd_btns[3].GetComponentInChildren<Text>().text);
        Assert.True(City.Reward(t));
    }

    static (TC_Game1_ZX_LS, AT_IssueTask) Incense()
    {
        LevelScene.Build("LS");
        var entry = City.Entry("ZX/entry");
        TC_Game1_ZX_LS g = null;
        var r = Game<TC_Game1_ZX_LS, AT_Issue_ZangXiang>(1, p =>
        {
            p.pointer = Scene.Add<DG.Tweening.DOTweenAnimation>("P1/main/pointer");
            p.next_btn = City.Btn("P1/main/zone/next");
            p.stop_btn = City.Btn("P1/main/stop");
            p.btn_texts = new[] { Scene.Obj("P1/main/t0").transform, Scene.Obj("P1/main/t1").transform };
            g = p;
        }, x => { x.entrys = new[] { entry }; x.tc_comp = g; });
        // The pointer turns 360° every 3 s, linearly and forever. Each update calls
        // UpdateNextState, which is what shows or hides the next button as the pointer enters or
        // leaves the green zone. The tween is attached after Load.
        g.pointer.tween = g.pointer.transform.DOLocalRotate(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).SetLoops(-1).OnUpdate(g.UpdateNextState);
        g.next_btn.gameObject.SetActive(false);
        City.Accept(r.Item2);
        City.Tap(entry);
        return r;
    }

    /// <summary>
    /// Counts the entries in StatisticsMgr's private _events list, read by reflection, whose
    /// "event" value matches the fail event name. Used to check that a failure is logged once.
    /// </summary>
    static int FailEvents { get { return ((System.Collections.IEnumerable)Scene.Get(MonoSingleton<StatisticsMgr>.Instance, "_events")).Cast<System.Collections.Generic.Dictionary<string, object>>().Count(e => (string)e["event"] == "jnp_sb_n"); } }

    [Fact]
    public void IncensePointerStoppedThreeTimesInTheGreenCompletesAMissRetriesOrFailsOnce()
    {
        var (game, t) = Incense();
        // Waiting until the next button is hidden means the pointer is outside the green zone, so
        // pressing stop fails.
        EngineLoop.RunUntil(() => !game.next_btn.gameObject.activeSelf, 3f);
        City.Press(game.stop_btn);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // Three floors, each stopped while the next button is visible, followed by a press on
        // next.
        for (int floor = 0; floor < 3; floor++)
        {
            Assert.True(EngineLoop.RunUntil(() => game.next_btn.gameObject.activeSelf, 4f));
            City.Press(game.stop_btn);
            City.Press(game.next_btn);
        }
        EngineLoop.Run(1f);
        City.CloseSuc();
        Assert.True(City.Reward(t));

        (game, t) = Incense();
        EngineLoop.RunUntil(() => !game.next_btn.gameObject.activeSelf, 3f);
        City.Press(game.stop_btn);
        City.CloseFail();
        // Giving up fails the task and closes the panel, with one fail event. The entry no longer
        // reopens the panel.
        City.GiveUp();
        Assert.True(City.Failed(t));
        Assert.False(game.main.activeSelf);
        Assert.Equal(1, FailEvents);
        City.Tap(((AT_Issue_ZangXiang)t).entrys[0]);
        Assert.False(game.main.activeSelf);

        (game, t) = Incense();
        // A timeout also fails and closes the panel. The fail count is again one after this fresh
        // build.
        t.TaskTimeOut();
        Assert.True(City.Failed(t));
        Assert.False(game.main.activeSelf);
        Assert.Equal(1, FailEvents);
    }

    [Fact]
    public void OilTeaBucketCompletesAtExactly100RetriesAWrongWeightAndKeepsThePanelOpenUntilTheReward()
    {
        LevelScene.Build("LS");
        var entry = City.Entry("YS/entry");
        // Items i0 to i7 get weights[i]. Item i8 has id 0 (8 % 8) but id != i, so it gets
        // weights[8] = 7. The eight real weights sum to 20+5+5+10+10+10+15+25 = 100.
        int[] weights = { 20, 5, 5, 10, 10, 10, 15, 25, 7 };
        TC_Game2_YST_LS g = null;
        var (game, t) = Game<TC_Game2_YST_LS, AT_Issue_YouSuTong>(2, p =>
        {
            p.content = Scene.Obj("P2/main/items").transform;
            for (int i = 0; i < 9; i++)
            {
                int id = i % 8;
                City.Btn("P2/main/items/i" + i).transform.localPosition = new Vector3(i, 0, 0);
                Scene.Add<Game2_Item_YST_LS>("P2/main/items/i" + i, it => { it.item_id = id; it.weight = weights[id == i ? i : 8]; });
            }
            p.electronicScale = City.Btn("P2/main/scale");
            Scene.Add<Text>("P2/main/scale/txt");
            Scene.Obj("P2/main/scale/plate").transform.position = new Vector3(3, 3, 0);
            p.bucket = City.Btn("P2/main/bucket");
            Scene.Obj("P2/main/bucket/in");
            g = p;
        }, x => { x.entry = entry; x.tc_comp = g; });
        City.Tap(entry);
        Assert.True(game.main.activeSelf);
        City.Accept(t);
        // Children of content are in creation order, so child i is item i.
        Transform Item(int i) { return game.content.GetChild(i); }
        // Putting item 8 (weight 7) into the bucket fails.
        City.Press(Item(8));
        City.Press(game.bucket);
        Assert.True(City.FailShown);
        EngineLoop.Run(1f);
        City.CloseFail();
        City.Again();
        // After the retry, item 8 is back at unit scale.
        Assert.Equal(Vector3.one, Item(8).localScale);
        // Selecting item 0 after item 1 returns item 1 to unit scale. The scale then shows item
        // 0's weight, 20.
        City.Press(Item(1));
        City.Press(Item(0));
        Assert.Equal(Vector3.one, Item(1).localScale);
        City.Press(game.electronicScale);
        Assert.Equal("20", game.electronicScale.GetComponentInChildren<Text>().text);
        // Items 0 to 7 go into the bucket, 0.6 s apart, for exactly 100.
        for (int i = 0; i < 8; i++) { City.Press(Item(i)); City.Press(game.bucket); EngineLoop.Run(0.6f); }
        // Closing before the reward keeps the panel open. After the reward it closes.
        game.CloseWindow();
        EngineLoop.Run(0.5f);
        Assert.True(game.main.activeSelf);
        Assert.True(City.Reward(t));
        game.CloseWindow();
        EngineLoop.Run(0.5f);
        Assert.False(game.main.activeSelf);
    }

    /// <summary>
    /// Creates an LS trigger NPC and puts its task icon one unit above it.
    /// </summary>
    static AT_TriggerElement_LS LsNpc(string path)
    {
        var npc = LevelScene.Npc<AT_TriggerElement_LS>(path);
        npc.TaskIconPos.localPosition = Vector3.up;
        return npc;
    }

    /// <summary>
    /// Builds the LS robbery skit on panel 3. The skit has a trigger NPC, a police NPC, three
    /// people each with a hint child, a money button, and two four-button quizzes that start
    /// hidden. The task has no items. Tapping one person after acceptance opens quiz 1 and hides
    /// the close button.
    /// </summary>
    static (TC_Game3_WZJQ_LS, AT_Issue_WuZeiJinQi) Robbery()
    {
        LevelScene.Build("LS");
        var entry = City.Entry("WZ/entry");
        var fanwei = LsNpc("P3/main/items/fanwei");
        T Person<T>(string n) where T : ChatElement { var e = LevelScene.Element<T>("P3/main/items/" + n); Scene.Obj("P3/main/items/" + n + "/hint"); return e; }
        var game = City.Panel<TC_Game3_WZJQ_LS>(3, g =>
        {
            g.fanwei = fanwei;
            g.police = LsNpc("P3/main/items/police");
            g.nishu = Person<AT_TaskItem_LS>("nishu");
            g.liudehua = Person<AT_TaskItem_LS>("liudehua");
            g.jiefei2 = Person<AT_TaskItem_LS>("jiefei2");
            g.allPeopel = new ChatElement[] { g.liudehua, g.nishu, g.jiefei2 };
            g.items = Scene.Obj("P3/main/items").transform;
            g.money = City.Btn("P3/main/money");
            g.tc_bg = Scene.Obj("P3/main/tcbg").transform;
            g.tcs = new[] { Scene.Add<Game3_TC1_LS>("P3/main/q1").transform, Scene.Add<Game3_TC2_LS>("P3/main/q2").transform };
            ((Game3_TC1_LS)g.tcs[0].GetComponent<Game3_TC_LS>()).select_btns = City.Buttons("P3/main/q1", 4).ToList();
            ((Game3_TC2_LS)g.tcs[1].GetComponent<Game3_TC_LS>()).select_btns = City.Buttons("P3/main/q2", 4).ToList();
        });
        foreach (var q in game.tcs) q.gameObject.SetActive(false);
        var t = LevelScene.Task<AT_Issue_WuZeiJinQi>("WZ", 4, fanwei, new AT_TaskItem[0], x => { x.entry = entry; x.tc_comp = game; });
        LevelScene.Load();
        City.Tap(entry);
        Assert.True(game.main.activeSelf);
        City.Accept(t);
        City.Tap(game.nishu.ElementContent);
        Assert.True(game.tcs[0].gameObject.activeSelf && !game.obj_Close.activeSelf);
        return (game, t);
    }

    [Fact]
    public void RobberySkitRunsFromTheQuizzesToThePoliceRewardAndAWrongAnswerRetriesOrFails()
    {
        var (game, t) = Robbery();
        // Quiz 1 answer 0 is wrong. After retrying, the person is tapped again and answer 3
        // passes. After 3.5 s quiz 2 shows and answer 2 passes.
        City.Press(game.tcs[0].GetChild(0));
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        City.Tap(game.nishu.ElementContent);
        City.Press(game.tcs[0].GetChild(3));
        EngineLoop.Run(3.5f);
        Assert.True(game.tcs[1].gameObject.activeSelf);
        City.Press(game.tcs[1].GetChild(2));
        // The long runs let the scripted scenes play. The people are then tapped in the order
        // jiefei2, liudehua, nishu, jiefei2.
        EngineLoop.Run(35f);
        City.Press(game.money);
        EngineLoop.Run(7f);
        foreach (var p in new[] { game.jiefei2, game.liudehua, game.nishu, game.jiefei2 }) City.Tap(p.ElementContent);
        EngineLoop.Run(11f);
        // The task's trigger has become the police NPC. No exceptions were recorded by the engine
        // loop.
        Assert.Same(game.police, t.triggerEle);
        Assert.True(City.Reward(t));
        Assert.Empty(EngineLoop.Exceptions);

        (game, t) = Robbery();
        // Answer 1 is wrong. Giving up fails the task.
        City.Press(game.tcs[0].GetChild(1));
        City.CloseFail();
        City.GiveUp();
        Assert.True(City.Failed(t));
    }
}
