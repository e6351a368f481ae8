/*
 * These tests drive the HGSPB and HYS levels through a shared harness. Each test builds a level
 * scene and registers its tasks, game panels and scene objects. It then calls LevelScene.Load,
 * simulates taps, presses and elapsed engine time, and checks rewards, failure popups, object
 * visibility and save data. The helpers Hgspb, Frogs, Stove and Tbe call LevelScene.Build first,
 * so each loop iteration that calls them repeats the whole setup. Tasks, panels and save flags are
 * set before Load, and tasks are accepted before their item taps are expected to count. Some
 * branches are forced by writing private fields or seeding UnityEngine.Random.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityHgspbHysTests
{
    /// <summary>The HGSPB level with its own AT manager and audio clips (frog croak, splash).</summary>
    static ATBaseMananger_HGSPB Hgspb()
    {
        // The scene is built before the clips are registered and the manager is looked up.
        LevelScene.Build("HGSPB");
        // These clip names are the ones later checked with City.Played in the frog test and the
        // fish test.
        City.Audio<AudioDataSource_HGSPB>("Audio_QingWaJiao_HGSPB", "Audio_ShuiHua_HGSPB");
        return City.AtMgr<ATBaseMananger_HGSPB>();
    }

    [Fact]
    public void HgspbLoadShowsLsItem7OnlyWhenSlot10IsDone()
    {
        // Running both flag values shows that item 7's visibility follows the save flag in each
        // direction.
        foreach (bool done in new[] { false, true })
        {
            var mgr = Hgspb();
            var ls = City.Issue<AT_IssueTask_LS_HGSPB>(1, 8);
            // The manager is given the LS task here, before Load.
            mgr.ls_comp = ls;
            // Item 7 is hidden first, so a visible result can only come from Load turning it on.
            ls.ATelements[7].gameObject.SetActive(false);
            // The flag is written for base ID 11, souvenir slot 10, before Load reads it.
            LevelScene.Data.BaseIDGetLevelData(11).SouvenirIsGet[10] = done;
            LevelScene.Load();
            Assert.Equal(done, ls.ATelements[7].gameObject.activeSelf);
        }
    }

    [Fact]
    public void LotteryButtonWinsOnRollAbove6ElseFailsAndPressesOnce()
    {
        // A roll of 8 is above 6 and a roll of 3 is not, so the two iterations cover one branch
        // each.
        foreach (int roll in new[] { 8, 3 })
        {
            Hgspb();
            var btn = City.Entry("L/btn");
            var t = City.Issue<AT_BaseTask_LHCTX_HGSPB>(0, 0, x => { x.click_button = btn; x.content = Scene.Obj("L/content").transform; });
            LevelScene.Load();
            // This tap comes before the task is accepted, and the finish element is expected to
            // stay hidden.
            City.Tap(btn);
            Assert.True(t.finishElement.gameObject.activeSelf == false);
            City.Accept(t);
            // The private randomValue is overwritten after acceptance, so the roll the test
            // supplies decides the outcome.
            Scene.Set(t, "randomValue", roll);
            // The second tap checks that a repeated press still leaves exactly one outcome: a
            // reward for 8 or a failure for 3.
            City.Tap(btn);
            City.Tap(btn);
            if (roll > 6) Assert.True(City.Reward(t)); else Assert.True(City.Failed(t));
        }
    }

    /// <summary>
    /// Indices of the 16 cells under content, pressed in this order after a reset to reach a
    /// completed board.
    /// </summary>
    static readonly int[] XsWin = { 0, 1, 2, 6, 3, 8, 4, 5, 1, 5, 11, 10, 12, 7, 7, 6, 6, 5, 13, 9, 8, 9, 15, 14, 14, 10, 9, 10, 5, 10 };
    /// <summary>
    /// Indices pressed on a fresh board to reach a dead end, which shows the fail popup.
    /// </summary>
    static readonly int[] XsDead = { 0, 1, 2, 6, 3, 4, 7, 12, 9, 10, 14, 15 };

    [Fact]
    public void MergePuzzleCompletesOnTwoType3TilesRetriesAtADeadEndAndSkipsByAd()
    {
        Hgspb();
        var btn = City.Entry("XS/btn");
        // game may still be null when the task's setup lambda runs, so tc_comp is assigned again
        // once the panel exists.
        TC_Game0_XiangShui_HGSPB game = null;
        var t = LevelScene.Task<AT_BaseTask_XS_HGSPB>("XS", 2, null, new AT_TaskItem[0], x => { x.button = btn; x.tc_comp = game; });
        game = City.Panel<TC_Game0_XiangShui_HGSPB>(0, g =>
        {
            g.skip_button = Scene.Obj("XSP/skip").transform;
            g.content = Scene.Obj("XSP/content").transform;
            // The 16 cells are added in index order, each with an Image, a Button and an item
            // holding 4 sprites, so child i of content is cell i.
            for (int i = 0; i < 16; i++)
            {
                Scene.Add<Image>("XSP/content/c" + i);
                Scene.Add<Button>("XSP/content/c" + i);
                Scene.Add<Game0_XiangShui_Item>("XSP/content/c" + i, c => c.sprites = LevelScene.Sprites("xs", 4).ToList());
            }
        });
        t.tc_comp = game;
        LevelScene.Load();
        City.Tap(btn);
        Assert.True(game.main.activeSelf);
        Transform C(int i) { return game.content.GetChild(i); }
        // Pressing the dead-end sequence should raise the fail popup.
        foreach (int i in XsDead) City.Press(C(i));
        Assert.True(City.FailShown);
        City.CloseFail();
        // Retrying after closing the popup is expected to reset every cell to PicType 0.
        City.Again();
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(0, C(i).GetComponent<Game0_XiangShui_Item>().PicType));
        // Pressing cell 0 and then cell 15 leaves cell 15 at 0.8 scale on x.
        City.Press(C(0));
        City.Press(C(15));
        Assert.Equal(0.8f, C(15).localScale.x, 3);
        // Cell 15 is pressed once more before the winning sequence, which begins at cell 0.
        City.Press(C(15));
        foreach (int i in XsWin) City.Press(C(i));
        // A finished board hides the skip button.
        Assert.False(game.skip_button.gameObject.activeSelf);
        Assert.True(City.Reward(t));

        // The second half rebuilds the level with no cells and completes the task through the ad
        // skip instead.
        Hgspb();
        btn = City.Entry("XS/btn");
        t = LevelScene.Task<AT_BaseTask_XS_HGSPB>("XS", 2, null, new AT_TaskItem[0], x => x.button = btn);
        game = City.Panel<TC_Game0_XiangShui_HGSPB>(0, g => { g.skip_button = Scene.Obj("XSP/skip").transform; g.content = Scene.Obj("XSP/content").transform; });
        t.tc_comp = game;
        LevelScene.Load();
        // An ad is marked ready before the skip button is clicked.
        City.AdReady();
        City.Tap(btn);
        game.OnClickSkipButton();
        // One second of engine time passes before the success popup is closed; the reward is
        // checked only after it closes.
        EngineLoop.Run(1f);
        LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow();
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void ShadowPlacingRevealsThePhoneAfterAWrongTargetRetry()
    {
        Hgspb();
        var entry = City.Entry("AS/entry");
        var t = City.Issue<AT_IssueTask_ASLR_HGSPB>(5, 1, x => x.entry_button = entry);
        var phone = t.ATelements[0];
        // The phone starts hidden, so the final visibility check can only pass if the game reveals
        // it.
        phone.gameObject.SetActive(false);
        var game = City.Panel<TC_Game2_AnShunLaRan_HGSPB>(2, g =>
        {
            g.content = Scene.Obj("ASP/items").transform;
            g.content1 = Scene.Obj("ASP/shadows").transform;
            // Three item and shadow pairs are created, with shadows at x = 0, 1 and 2.
            for (int i = 0; i < 3; i++) { Scene.Obj("ASP/items/i" + i); Scene.Obj("ASP/shadows/s" + i).transform.localPosition = new Vector3(i, 1, 0); }
            g.selete_btn = City.Btn("ASP/select");
            g.target_btn1 = City.Btn("ASP/t1");
            g.target_btn2 = City.Btn("ASP/t2");
            g.target_btn3 = City.Btn("ASP/t3");
            // Each target button gets one index: target 1 maps to 2, target 2 maps to 1 and target
            // 3 maps to 0.
            g.targets1 = new System.Collections.Generic.List<int> { 2 };
            g.targets2 = new System.Collections.Generic.List<int> { 1 };
            g.targets3 = new System.Collections.Generic.List<int> { 0 };
            g.phone = phone.transform;
            g.taskComp = t;
        });
        LevelScene.Load();
        // Tapping the entry before acceptance must not open the panel.
        City.Tap(entry);
        Assert.False(game.main.activeSelf);
        City.Accept(t);
        City.Tap(entry);
        City.Press(game.selete_btn);
        // Target 2 is pressed as the first choice, which the test treats as wrong and expects the
        // fail popup.
        City.Press(game.target_btn2);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // After the retry, each select press is followed by the targets in order 1, 2, 3, which
        // should reveal the phone.
        foreach (var target in new[] { game.target_btn1, game.target_btn2, game.target_btn3 })
        {
            City.Press(game.selete_btn);
            City.Press(target);
        }
        Assert.True(phone.gameObject.activeSelf);
        // Tapping the revealed phone, element 0, completes the task.
        City.TapItems(t, 0);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void DeliveryChainCompletesAfterTheSixthPersonTalksAndIgnoresLaterPeople()
    {
        Hgspb();
        var t = City.Issue<AT_IssueTask_BJH_HGSPB>(6, 6);
        City.LoadAccept(t);
        // Person 3 is tapped both before and after persons 0 to 2, and then 3 s of engine time
        // pass before the last three taps.
        City.TapItems(t, 3, 0, 1, 2);
        City.TapItems(t, 3);
        EngineLoop.Run(3f);
        City.TapItems(t, 3, 4, 5);
        // Right after the sixth person is tapped the achievement is not yet finished; it completes
        // only after 2.5 more seconds.
        Assert.False(LevelScene.Box.GetAchieveIsFinishAll(6));
        EngineLoop.Run(2.5f);
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the level and issues the frog task with six frogs and six chat anchors. Frog and
    /// croak sprites are kept apart by name prefix so that Croaking can find the current croaker.
    /// The task is then loaded and accepted.
    /// </summary>
    static AT_IssueTask_JC_HGSPB Frogs()
    {
        Hgspb();
        var t = City.Issue<AT_IssueTask_JC_HGSPB>(7, 6, x =>
        {
            x.sprites1 = LevelScene.Sprites("frog", 6).ToList();
            x.sprites2 = LevelScene.Sprites("croak", 6).ToList();
            x.chats = Enumerable.Range(0, 6).Select(i => Scene.Obj("JC/chat" + i).transform).ToList();
        });
        City.LoadAccept(t);
        return t;
    }

    /// <summary>
    /// FindIndex returns the first element whose sprite name starts with "croak", or -1 when no
    /// element shows a croak sprite.
    /// </summary>
    static int Croaking(AT_TaskBase t) { return t.ATelements.FindIndex(f => f.ElementContent.SprteR.sprite != null && f.ElementContent.SprteR.sprite.name.StartsWith("croak")); }

    [Fact]
    public void FrogTappedOnTheFourthCroakCompletesAnEarlierTapFails()
    {
        var t = Frogs();
        // After 12.5 s the croak clip has played, and tapping the croaking frog then is expected
        // to win.
        EngineLoop.Run(12.5f);
        Assert.True(City.Played("Audio_QingWaJiao_HGSPB"));
        City.TapItems(t, Croaking(t));
        Assert.True(City.Reward(t));

        t = Frogs();
        // At 6.5 s, which the test name places before the fourth croak, the same tap shows the
        // fail popup and fails the task.
        EngineLoop.Run(6.5f);
        City.TapItems(t, Croaking(t));
        Assert.True(City.FailShown);
        City.CloseFail();
        Assert.True(City.Failed(t));

        t = Frogs();
        // With no tap at all, 22 s of engine time are enough for the task to fail.
        EngineLoop.Run(22f);
        Assert.True(City.Failed(t));
    }

    [Fact]
    public void JmjzItem5CountsOnlyAfterP66IsTapped()
    {
        Hgspb();
        var p65 = LevelScene.Element<ChatElement>("JM/p65");
        var p66 = LevelScene.Element<AT_TaskItem_HGSPB>("JM/p66");
        var pji = LevelScene.Element<AT_TaskItem_HGSPB>("JM/pji", null, e => e.chatStr = "hi");
        var t = City.Issue<AT_IssueTask_JMJZ_HGSPB>(13, 6, x => { x.p65 = p65; x.p66 = p66; x.pJI = pji; });
        City.LoadAccept(t);
        // Item 5 is tapped before p66, and its collider stays enabled, so it has not been counted
        // yet.
        City.TapItems(t, 5);
        Assert.True(t.ATelements[5].ElementContent.Box2D.enabled);
        City.Tap(p66.ElementContent);
        // Tapping p66 moves it to (-4.4, -1, 0).
        Assert.Equal(new Vector3(-4.4f, -1f, 0), p66.transform.localPosition);
        // After p66, tapping all six items, including item 5 again, gives the reward.
        City.TapItems(t, 0, 1, 2, 3, 4, 5);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void KlnlFeatherMovesOnFirstTapAndCountsOnTheNextWhileBirdsFly()
    {
        Hgspb();
        var anim = Scene.Add<Animation>("KL/birds");
        var t = City.Issue<AT_IssueTask_KLNL_HGSPB>(8, 8, x => x.anim = anim);
        // Element 7 is the feather, and it is stored as at_taskItem.
        t.at_taskItem = t.ATelements[7];
        LevelScene.Load();
        // 30 s pass before acceptance, and the birds' animation is expected to be playing a clip
        // whose name starts with "bird".
        EngineLoop.Run(30f);
        Assert.StartsWith("bird", anim.playingClip);
        City.Accept(t);
        // Tapping all eight elements only moves element 7 to (5, 5.6, 0) on its first tap, so the
        // task is not finished yet.
        City.TapItems(t, 0, 1, 2, 3, 4, 5, 6, 7);
        Assert.Equal(new Vector3(5f, 5.6f, 0), t.ATelements[7].transform.localPosition);
        Assert.False(LevelScene.Box.GetAchieveIsFinishAll(8));
        // The second tap on element 7 is the one that counts.
        City.TapItems(t, 7);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void FishCatchingNeedsEightSurfacedFishAndTheFisherman()
    {
        Hgspb();
        var fish = City.Items<AT_TaskItem_HGSPB>("MZ/fish", 4);
        // The four fish start hidden and each gets an Animation component.
        foreach (var f in fish) { f.gameObject.AddComponent<Animation>(); f.gameObject.SetActive(false); }
        var yufu = City.Entry("MZ/yufu");
        var armature = Scene.Add<DragonBones.UnityArmatureComponent>("MZ/yufu/content/arm");
        Scene.Add<SpriteRenderer>("MZ/splash");
        var splash = Scene.Add<HCUvPlay_Sprite>("MZ/splash", s => s.uvs = LevelScene.Sprites("sp", 3));
        var t = City.Issue<AT_IssueTask_MZJZ_HGSPB>(9, 0, x =>
        {
            x.fishs = fish.ToList();
            // ATelements is replaced by the fish list, so the task's elements are exactly these
            // four fish.
            x.ATelements = fish.ToList<AT_TaskItem>();
            x.clickYuFu = yufu;
            x.sprite_comp = splash;
        });
        City.LoadAccept(t);
        // Returns the first active fish not marked isClickHide, or null when none is surfaced.
        AT_TaskItem_HGSPB Up() { return fish.Cast<AT_TaskItem_HGSPB>().FirstOrDefault(f => f.gameObject.activeSelf && !f.isClickHide); }
        // A fish must surface within 4 s, and the splash clip should play.
        Assert.True(EngineLoop.RunUntil(() => Up() != null, 4f));
        var dived = Up();
        Assert.True(City.Played("Audio_ShuiHua_HGSPB"));
        // A surfaced fish is tapped before the fisherman, and isClickHide stays false, so the tap
        // does not count.
        dived.AnimationEvent();
        City.Tap(dived.ElementContent);
        Assert.False(dived.isClickHide);
        dived.gameObject.SetActive(false);
        // After the fisherman is tapped and 1.2 s pass, the armature's last animation is "01".
        City.Tap(yufu);
        EngineLoop.Run(1.2f);
        Assert.Equal("01", armature.animation.lastAnimationName);
        // Eight catches are needed from only four fish, so fish must resurface; each wait allows
        // up to 15 s.
        for (int n = 0; n < 8; n++)
        {
            Assert.True(EngineLoop.RunUntil(() => Up() != null, 15f));
            City.Tap(Up().ElementContent);
        }
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void ZbbItem5RevealsLsItem7WhichLsThenNeeds()
    {
        // The manager's oncGameMaxTriggerCount is set to 2 before the tasks are issued.
        Hgspb().oncGameMaxTriggerCount = 2;
        var villager = LevelScene.Element<ChatElement_Item_HGSPB>("ZB/villager", null, c => c.chatStr = "hello");
        var ls = City.Issue<AT_IssueTask_LS_HGSPB>(1, 8);
        ls.ATelements[7].gameObject.SetActive(false);
        var zbb = City.Issue<AT_IssueTask_ZBB_HGSPB>(10, 6, x => x.ls_comp = ls);
        LevelScene.Load();
        City.Tap(villager.ElementContent);
        Assert.Equal("hello", LevelScene.Said<NormalChatModel>());
        City.Accept(zbb);
        // Items 0 to 4 of the ZBB task leave LS item 7 hidden; only item 5 reveals it.
        City.TapItems(zbb, 0, 1, 2, 3, 4);
        Assert.False(ls.ATelements[7].gameObject.activeSelf);
        City.TapItems(zbb, 5);
        Assert.True(ls.ATelements[7].gameObject.activeSelf);
        Assert.True(City.Reward(zbb));
        City.Accept(ls);
        // The LS task then needs all eight items, including the newly shown item 7.
        City.TapItems(ls, 0, 1, 2, 3, 4, 5, 6, 7);
        Assert.True(City.Reward(ls));
    }

    [Fact]
    public void PopUpItemsCountWhenTappedWhileShown()
    {
        Hgspb();
        var items = City.Items<AT_TaskItem_MZWW_HGSPB>("MW", 3);
        for (int i = 0; i < 3; i++)
        {
            var it = (AT_TaskItem_MZWW_HGSPB)items[i];
            // Item i shows at x = -3 + 3i, that is -3, 0 or 3, and hides 3 units lower. It starts
            // at zero scale.
            it.showPoss.Add(new Vector3(-3 + 3 * i, 0, 0));
            it.hidePos = new Vector3(-3 + 3 * i, -3, 0);
            it.transform.localScale = Vector3.zero;
        }
        var t = LevelScene.Task("MW", 10, LevelScene.Npc("MW/npc"), items, (AT_IssueTask_MZWW_HGSPB x) => { });
        City.LoadAccept(t);
        foreach (var it in items)
        {
            // An item counts as shown once its x scale passes 0.49, and each wait allows up to 12
            // s.
            Assert.True(EngineLoop.RunUntil(() => it.transform.localScale.x > 0.49f, 12f));
            City.Tap(it.ElementContent);
        }
        Assert.True(City.Reward(t));
    }

    /// <summary>
    /// Builds the level, the stove panel with five fire buttons, a bar and a thermometer, and the
    /// YH task with the given finishTime. It then taps the entry and accepts the task, so the panel
    /// is ready for presses.
    /// </summary>
    static (AT_IssueTask_YH_HGSPB, TC_Game1_YinHua_HGSPB) Stove(int finishTime = 180)
    {
        Hgspb();
        var entry = City.Entry("YH/entry");
        var game = City.Panel<TC_Game1_YinHua_HGSPB>(1, g =>
        {
            for (int i = 0; i < 5; i++) { g.fire_button.Add(City.Btn("YHP/f" + i)); Scene.Obj("YHP/f" + i + "/fire"); }
            g.degrees = Scene.Add<RectTransform>("YHP/bar");
            g.chatPos = Scene.Obj("YHP/chat").transform;
            g.thermometer = City.Btn("YHP/thermo");
        });
        var t = City.Issue<AT_IssueTask_YH_HGSPB>(3, 0, x => { x.entry_button = entry; x.tc_comp = game; x.finishTime = finishTime; });
        LevelScene.Load();
        City.Tap(entry);
        City.Accept(t);
        return (t, game);
    }

    [Fact]
    public void StoveCompletesAtExactly38AndLocksOnTimeout()
    {
        var (t, game) = Stove();
        Assert.True(game.main.activeSelf);
        // Presses 0, 1, 2, 3, 3 should land on 38. The bar height is 80 + 170 * 38 / 60, which is
        // 80 + 107.67 = 187.67.
        foreach (int i in new[] { 0, 1, 2, 3, 3 }) City.Press(game.fire_button[i]);
        Assert.Equal(80 + 170 * 38 / 60f, game.degrees.sizeDelta.y, 2);
        Assert.True(City.Reward(t));

        (t, game) = Stove(2);
        // With finishTime 2, 2.5 s of engine time make the task fail.
        EngineLoop.Run(2.5f);
        Assert.True(City.Failed(t));
        City.Press(game.fire_button[0]);
        // After a press following the timeout, the bar is expected at the 25 level, 80 + 70.83 =
        // 150.83.
        Assert.Equal(80 + 170 * 25 / 60f, game.degrees.sizeDelta.y, 2);
    }

    [Fact]
    public void PeanutVisitCounterAdvancesInTheSaveAndItem6CountsOnlyAtStage2()
    {
        // Stage 0 checks a non-final visit, and stage 2 checks the visit where item 6 counts.
        foreach (int stage in new[] { 0, 2 })
        {
            Hgspb();
            var peanuts = Enumerable.Range(0, 3).Select(i => Scene.Obj("YP/peanut" + i).transform).ToList();
            peanuts.ForEach(p => p.gameObject.SetActive(false));
            var items = City.Items<AT_TaskItem_HGSPB>("YP", 7);
            var t = LevelScene.Task("YP", 11, LevelScene.Npc("YP/npc"), items, (AT_IssueTask_YPXD_HGSPB x) => { x.peanut6 = peanuts; x.itemComp = (AT_TaskItem_HGSPB)items[6]; });
            var level0 = LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0];
            // The stored gametimes is the stage. The Pos entry is also present so the test can
            // check it survives the rewrite.
            level0.LevelInfo = "{\"gametimes\":" + stage + ",\"Pos\":[1,2]}";
            LevelScene.Load();
            // Peanut i is shown when gametimes is i.
            Assert.True(peanuts[stage].gameObject.activeSelf);
            // Load writes back (stage + 1) % 3, so 0 becomes 1 and 2 wraps to 0.
            Assert.Contains("\"gametimes\":" + (stage + 1) % 3, level0.LevelInfo);
            Assert.Contains("\"Pos\":[1,2]", level0.LevelInfo);   // another game's value in the shared save
            City.Accept(t);
            City.TapItems(t, 0, 1, 2, 3, 4, 5, 6);
            // Tapping all seven items rewards only at stage 2.
            Assert.Equal(stage == 2, City.Reward(t));
        }
    }

    [Fact]
    public void FinishedMergeAndPeanutTasksLoadAsDone()
    {
        Hgspb();
        var btn = City.Entry("XS/btn");
        LevelScene.Task<AT_BaseTask_XS_HGSPB>("XS", 2, null, new AT_TaskItem[0], x => x.button = btn);
        var merge = City.Panel<BaseGamePanel>(0);
        var peanuts = Enumerable.Range(0, 3).Select(i => Scene.Obj("YP/peanut" + i).transform).ToList();
        peanuts.ForEach(p => p.gameObject.SetActive(false));
        var items = City.Items<AT_TaskItem_HGSPB>("YP", 7);
        LevelScene.Task("YP", 11, LevelScene.Npc("YP/npc"), items, (AT_IssueTask_YPXD_HGSPB x) => { x.peanut6 = peanuts; x.itemComp = (AT_TaskItem_HGSPB)items[6]; });
        var level0 = LevelScene.Data.localSaveStruct.LevelDataAsset._AllLevelDatas[0];
        level0.LevelInfo = "{\"gametimes\":0}";
        // Slots 2 and 11 of base ID 11 match the merge task (ID 2) and the peanut task (ID 11).
        foreach (var slot in new[] { 2, 11 }) LevelScene.Data.BaseIDGetLevelData(11).SouvenirIsGet[slot] = true;
        LevelScene.Load();
        City.Tap(btn);
        // A finished merge task does not open its panel when its button is tapped.
        Assert.False(merge.main.activeSelf);
        // A finished peanut task shows peanut 2 even though gametimes is 0, and it leaves the
        // counter unchanged.
        Assert.True(peanuts[2].gameObject.activeSelf && !peanuts[0].gameObject.activeSelf);
        Assert.Contains("\"gametimes\":0", level0.LevelInfo);
    }

    [Fact]
    public void CamelAndSheepPicksCompleteOnTheRightOnesAndFailOnADecoy()
    {
        // The cases are camel picking 4 (win), camel picking 2 (decoy), sheep tapping items 0 to 4
        // (win) and sheep picking 5 (decoy). A pick of -1 marks the tap-all case.
        foreach (var (camel, pick) in new[] { (true, 4), (true, 2), (false, -1), (false, 5) })
        {
            LevelScene.Build("HYS");
            AT_IssueTask t = camel ? City.Issue<AT_IssueTask_MZLT_HYS>(2, 6) : City.Issue<AT_IssueTask_YMS_HYS>(3, 7);
            City.LoadAccept(t);
            if (pick >= 0) City.TapItems(t, pick); else City.TapItems(t, 0, 1, 2, 3, 4);
            if (pick == 4 || pick < 0) { Assert.True(City.Reward(t)); continue; }
            Assert.True(City.FailShown);
            City.CloseFail();
            Assert.True(City.Failed(t));
        }
    }

    [Fact]
    public void StallStaysClosedUntilSlot9AndThenOnlyTheRightClothCompletes()
    {
        foreach (bool open in new[] { false, true })
        {
            LevelScene.Build("HYS");
            var chat = LevelScene.Element<ChatElement>("XJ/chat");
            var t = City.Issue<AT_IssueTask_XJDT_HYS>(4, 4, x =>
            {
                x.aTBaseMananger = LevelScene.AT; x.chatElement = chat;
                x.closCloth = Scene.Obj("XJ/closed"); x.openCloth = Scene.Obj("XJ/open"); x.bu = Scene.Obj("XJ/bu");
            });
            // The stall depends on base ID 12, slot 9, which is set before Load.
            LevelScene.Data.BaseIDGetLevelData(12).SouvenirIsGet[9] = open;
            LevelScene.Load();
            Assert.Equal(open, t.ATelements[2].gameObject.activeSelf);
            // While the stall is closed, element 0 is hidden as well as element 2, and the
            // iteration ends there.
            if (!open) { Assert.False(t.ATelements[0].gameObject.activeSelf); continue; }
            City.Accept(t);
            // Element 2 is the right cloth. Tapping it shows bu and completes the task.
            City.TapItems(t, 2);
            Assert.True(t.bu.activeSelf);
            Assert.True(City.Reward(t));
        }
    }

    /// <summary>Taps lamps 0.3 s apart (they stay lit only 1-2 s), with the double-tap window set short to keep them single.</summary>
    static void Lamps(AT_TaskBase t, params int[] idx)
    {
        Camera.main.GetComponent<TouchInputController>().doubleclickDurationThreshold = 0.25f;
        // Each tap uses the 0.3 s argument.
        foreach (var i in idx) City.Tap(t.ATelements[i], 0.3f);
    }

    [Fact]
    public void LampsMustAllBeLitAtTheCheckElseRetry()
    {
        LevelScene.Build("HYS");
        var t = City.Issue<AT_IssueTask_KSTT_HYS>(5, 6, x =>
        {
            x.lightIma = Enumerable.Range(0, 5).Select(i => Scene.Obj("KS/light" + i)).ToArray();
            x.unLightIma = Enumerable.Range(0, 5).Select(i => Scene.Obj("KS/dark" + i)).ToArray();
        });
        City.LoadAccept(t);
        // Taps 4, 0, 5 leave lamps 1 to 3 unlit at the check, which fails.
        Lamps(t, 4, 0, 5);
        Assert.True(City.FailShown);
        City.CloseFail();
        City.Again();
        // 3 s pass after the retry before the second attempt starts.
        EngineLoop.Run(3f);
        // Lamps 4, 0, 2, 1, 3 are lit first and then 5 is tapped, so lamp 4 is tapped 1.5 s before
        // 5.
        Lamps(t, 4, 0, 2, 1, 3, 5);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void InstrumentsCountPerKindInTheNpcText()
    {
        var t = City.Accepted<AT_IssueTask_SMYP_HYS>("HYS", 6, 6);
        // After taps 0, 2 and 3, the NPC text names one instrument kind with 2/2, so two of those
        // three taps are of that kind.
        City.TapItems(t, 0, 2, 3);
        Assert.Contains("卡龙琴", LevelScene.Said<ATTriggerChatModel>());
        Assert.Contains("2/2", LevelScene.Said<ATTriggerChatModel>());
        City.TapItems(t, 1, 4, 5);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void TsghmItemOpensGamePanel1()
    {
        LevelScene.Build("HYS");
        var game = City.Panel<BaseGamePanel>(1);
        var t = City.Issue<AT_IssueTask_TSGHM_HYS>(7, 1);
        City.LoadAccept(t);
        // Tapping item 0 of this task opens game panel 1.
        City.TapItems(t, 0);
        Assert.True(game.main.activeSelf);
    }

    /// <summary>HYS with the curtain task (its pieces layered 2..6) and its panel 4, accepted.</summary>
    static AT_IssueTask_TBE_HYS Tbe()
    {
        LevelScene.Build("HYS");
        var game = City.Panel<TC_Game4_TBE_HYS>(4, g => g.skipButton = City.Btn("P4/skip"));
        var t = City.Issue<AT_IssueTask_TBE_HYS>(8, 7, x =>
        {
            x.tc_TBE = game; x.person = Scene.Obj("TB/person");
            x.objs = new[] { Scene.Obj("TB/o0"), Scene.Obj("TB/o1") };
            foreach (var o in x.objs) o.SetActive(false);
            x.selectedSpr = LevelScene.Sprites("sel", 5); x.startSpr = LevelScene.Sprites("st", 5); x.menLianSpr = new Sprite();
            // Elements 2 to 6 get sorting orders equal to their index, which is the order the swap
            // loop later restores.
            for (int i = 2; i < 7; i++) x.ATelements[i].ElementContent.SprteR.sortingOrder = i;
        });
        // The panel gets a reference back to the task.
        game.aT_IssueTask_TBE_HYS = t;
        City.LoadAccept(t);
        return t;
    }

    [Fact]
    public void CurtainPiecesSwappedBackInLayerOrderLeadToTheCurtainsAWrongOneRetriesWithTheOther()
    {
        var t = Tbe();
        int Layer(int i) { return t.ATelements[i].ElementContent.SprteR.sortingOrder; }
        bool swapped = false;
        for (int i = 2; i < 7; i++)
            if (Layer(i) != i) { City.TapItems(t, i, Enumerable.Range(i, 7 - i).First(j => Layer(j) == i)); swapped = true; }
        if (!swapped) City.TapItems(t, 2, 3, 2, 3);   // shuffled into place: swap two and back
        EngineLoop.Run(1.5f);
        Assert.Contains("帘子后面", LevelScene.Said<ATTriggerChatModel>());
        // menLianIndex is read from the private field, and 1 - right picks the other curtain, 0 or
        // 1.
        int right = (int)Scene.Get(t, "menLianIndex");
        City.TapItems(t, 1 - right);
        // Tapping the wrong curtain leaves its object hidden.
        Assert.False(t.objs[1 - right].activeSelf);
        City.CloseFail();
        City.Again();
        // After the retry, the wrong curtain's collider is disabled, so only the right one can be
        // chosen.
        Assert.False(t.ATelements[1 - right].ElementContent.Box2D.enabled);
        City.TapItems(t, right);
        Assert.True(t.objs[right].activeSelf);
        Assert.True(City.Reward(t));
    }

    [Fact]
    public void CurtainAndTapGreenGamesSkipByAdAndCompleteOrFailOnRed()
    {
        var tbe = Tbe();
        var tbeGame = tbe.tc_TBE;
        // The curtain game's skip button is visible. Clicking it and waiting 1 s gives the reward.
        Assert.True(tbeGame.skipButton.gameObject.activeSelf);
        tbeGame.OnClickSkipButton();
        EngineLoop.Run(1f);
        Assert.True(City.Reward(tbe));

        foreach (bool red in new[] { false, true })
        {
            LevelScene.Build("HYS");
            var game = City.Panel<TC_Game3_YJSXD_HYS>(3, g => g.skipButton = City.Btn("P3/skip"));
            var t = City.Issue<AT_IssueTask_YJSXD_HYS, AT_TaskItem_YSJXD_HYS>(9, 3, x =>
            {
                x.tc_YJSXD = game; x.scoreObj = Scene.Obj("YJ/score"); x.score = Scene.Add<Text>("YJ/score/txt");
                x.redAndGreenSpr = LevelScene.Sprites("rg", 2);
            });
            game.aT_IssueTask_YJSXD_HYS = t;
            City.LoadAccept(t);
            // Returns the first element whose collider is enabled and whose colorIndex matches;
            // the test treats 0 as red and 1 as green.
            AT_TaskItem_YSJXD_HYS Lit(int color) { return t.ATelements.Cast<AT_TaskItem_YSJXD_HYS>().FirstOrDefault(i => i.ElementContent.Box2D.enabled && i.colorIndex == color); }
            if (red)
            {
                // Tapping a lit red element shows the fail popup, and giving up fails the task.
                Assert.True(EngineLoop.RunUntil(() => Lit(0) != null, 20f));
                City.Tap(Lit(0).ElementContent);
                Assert.True(City.FailShown);
                City.CloseFail();
                City.GiveUp();
                Assert.True(City.Failed(t));
                continue;
            }
            for (int n = 1; n <= 10; n++)
            {
                Assert.True(EngineLoop.RunUntil(() => Lit(1) != null, 30f));
                City.Tap(Lit(1).ElementContent);
                // On a fail popup the loop retries and sets n to 0, so after n++ the count of 10
                // green taps starts over.
                if (City.FailShown) { City.CloseFail(); City.Again(); n = 0; }
            }
            // The score text reads "10" once ten green taps succeed.
            Assert.Equal("10", t.score.text);
            Assert.True(City.Reward(t));
        }
    }

    [Fact]
    public void LandladyKeyDropsOnTheThirdCactusTapHalfTheTimeElseFails()
    {
        // prop 1 is the case where the key drops, and prop 0 the case where it fails.
        foreach (int prop in new[] { 1, 0 })
        {
            LevelScene.Build("HYS");
            var xrz = LevelScene.Clickable("HT/cactus");
            var spine = Scene.Add<Spine.Unity.SkeletonAnimation>("HT/cactus/spine");
            var t = City.Issue<AT_IssueTask_HTMY_HYS, AT_TaskItem_HTMY_HYS>(10, 1, x =>
            {
                x.xrz = xrz; x.skeletonAnimation = spine; x.yaoshi = Scene.Obj("HT/key");
                x.objs = new[] { Scene.Obj("HT/prop0"), Scene.Obj("HT/prop1") };
                foreach (var o in x.objs) o.SetActive(false);
            });
            xrz.clickEvent = new UnityEngine.Events.UnityEvent();
            // The cactus click is wired to the task's ClickXRZ handler before loading.
            xrz.clickEvent.AddListener(t.ClickXRZ);
            City.LoadAccept(t);
            City.TapItems(t, 0);
            // Tapping item 0 first gives the NPC line that mentions the key's place, in the chat
            // text checked here.
            Assert.Contains("钥匙放在", LevelScene.Said<NormalChatModel>());
            for (int n = 0; n < 3; n++)
            {
                int seed = 0;
                // Only before the third tap is UnityEngine.Random seeded, with the first seed for
                // which a System.Random draw in [0, 2) equals prop.
                if (n == 2) { while (new System.Random(seed).Next(0, 2) != prop) seed++; UnityEngine.Random.InitState(seed); }
                City.Tap(xrz);
                EngineLoop.Run(0.6f);
                // The prop object appears only after the third tap.
                Assert.Equal(n == 2, t.objs[prop].activeSelf);
            }
            // After three taps, track 1 plays "animation" and the skeleton's timeScale is 0.
            Assert.Equal("animation", spine.AnimationState.GetCurrent(1).AnimationName);
            Assert.Equal(0, spine.timeScale);
            EngineLoop.Run(1.2f);
            // After 1.2 s more the key shows only when prop is 1. That case gets the success line,
            // and tapping item 0 then completes the task.
            Assert.Equal(prop == 1, t.yaoshi.activeSelf);
            if (prop == 1) { Assert.Contains("太好了", LevelScene.Said<NormalChatModel>()); City.TapItems(t, 0); Assert.True(City.Reward(t)); continue; }
            // When prop is 0, the fail popup appears and closing it leaves the task failed.
            Assert.True(City.FailShown);
            City.CloseFail();
            Assert.True(City.Failed(t));
        }
    }
}
