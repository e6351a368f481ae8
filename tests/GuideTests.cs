/*
 * Exercises the new-player guide, the tutorial level, the DH visit guides and the reward card game
 * by building scene graphs with the Scene and LevelScene helpers and driving time and input
 * through EngineLoop. Guide builds the overlay prefab and its navs, Tutorial builds the tutorial
 * level on top of it, and RewardGame builds the card game, so each test first resets or builds a
 * scene and then calls these builders. Log captures console output so tests can assert on messages
 * that are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The new-player guide (runner, overlay, tutorial level) and the reward card game.</summary>
public class GuideTests
{
    /// <summary>What the App scene leaves behind: the save (DataManager) and the config tables.</summary>
    private static DataManager SaveAndConfig()
    {
        // The save has to exist before StatisticsMgr is added, and both before any guide or level
        // is built, because later builders read from them.
        var data = Scene.Save();
        Scene.Add<StatisticsMgr>("StatisticsMgr");
        return data;
    }

    /// <summary>
    /// Runs the action with Console.Out redirected and returns everything written. The finally
    /// block restores the previous writer even if the action throws, so later tests still write to
    /// the real console.
    /// </summary>
    private static string Log(Action act)
    {
        var was = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(was); }
        return w.ToString();
    }

    // ---- guide runner and overlay ----

    private const string UI = "NewGuide/Guide/guideUI";

    /// <summary>
    /// Every argument has a default, so a bare Step() is a plain dialogue step with empty text, no
    /// target node (null_node), no touch requirement, no delay and head icon 0.
    /// </summary>
    private static NewGuideNavData Step(string text = "", GuideNavNodeName node = GuideNavNodeName.null_node, bool touch = false,
        NewGuideFingerPos finger = NewGuideFingerPos.Top, float delay = 0, int icon = 0)
    {
        return new NewGuideNavData { contentStr = text, nodeName = node, isTouch = touch, fingerPos = finger, delayTime = delay, iconIdx = icon };
    }

    /// <summary>The main camera with its touch controls, an event system, and the guide prefab (NewGuideMgr) holding the navs.</summary>
    private static NewGuideMgr Guide(params (int id, NewGuideNavData[] steps)[] navs)
    {
        // A camera is created only when none exists, because the tutorial and DH builders already
        // provide one and the overlay tests read Camera.main.position.
        if (Camera.main == null) Scene.MainCamera();
        Scene.Add<EventSystem>("EventSystem");
        var root = Scene.Obj("NewGuide");
        // The root stays inactive while children are added, so the guide components only wake once
        // the whole hierarchy, including every nav, is in place.
        root.SetActive(false);
        // The 1080×1920 root defines the overlay's coordinate space. For example, the up mask
        // height in the overlay test is the half height 960 minus the hole's top edge.
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        root.AddComponent<Canvas>();
        Scene.Add<NewGuideUIModel>(UI + "/shade");
        foreach (var m in new[] { "upMask", "bottomMask", "leftMask", "rightMask", "centerMask" })
        {
            Scene.Add<Image>(UI + "/Mask/" + m);
            Scene.Add<NewGuideUIModel>(UI + "/Mask/" + m);
        }
        foreach (var o in new[] { "fingerimg", "fingerOpen", "fingerNarrow", "centerMask/fame", "blackScreen" }) Scene.Obj(UI + "/Mask/" + o);
        // The two phone messages start hidden; a phone-message step reveals them one after the
        // other.
        for (int i = 0; i < 2; i++) Scene.Obj(UI + "/Mask/phoneMessage/content/m" + i).SetActive(false);
        Scene.Add<NewGuidePhoneMessage>(UI + "/Mask/phoneMessage", p => p.content = Scene.Obj(UI + "/Mask/phoneMessage/content").transform);
        Scene.Add<CanvasGroup>(UI + "/tip/img");
        Scene.Add<Text>(UI + "/tip/img/txt");
        Scene.Obj(UI + "/tip/img/obj_GuideNext");
        Scene.Add<Image>(UI + "/tip/img/img");
        // The sprites are named so a test can see which head icon a step's iconIdx selected: index
        // 1 gives "head1".
        Scene.Add<NewGuideUI>(UI, g => g.headIcons = new List<Sprite> { new Sprite { name = "head0" }, new Sprite { name = "head1" } });
        Scene.Add<NewGuideData>("NewGuide/GuideData");
        foreach (var (id, steps) in navs)
            Scene.Add<NewGuideNav>("NewGuide/GuideData/nav" + id, n => { n.navId = id; n.navDataList.AddRange(steps); });
        // NewGuideMgr is added to the still-inactive root after GuideData and every nav child, and
        // the single Frames call after activation lets it start.
        var mgr = Scene.Add<NewGuideMgr>("NewGuide");
        root.SetActive(true);
        Scene.Frames();
        return mgr;
    }

    private static bool Shown(string path) { return Scene.Obj(path).activeInHierarchy; }
    private static string Dialogue() { return Scene.Obj(UI + "/tip/img/txt").GetComponent<Text>().text; }

    /// <summary>
    /// The Mask stays hidden through the 0.5s step delay (0.4s), then shows "hello" by 0.6s. Clicks
    /// on a shade mask advance plain steps. On a touch step they are swallowed, and only a click
    /// inside the centre hole reaches the button under it. Finishing the last step runs the
    /// callback once and hides the mask.
    /// </summary>
    [Fact]
    public void GuideRunsItsStepsOnClicksInTheHoleAndCallsBack()
    {
        Scene.Reset("HallRoom");
        SaveAndConfig();
        int pressed = 0, done = 0;
        var button = Scene.Add<Button>("Hall/start", b => b.onClick.AddListener(() => pressed++));
        button.transform.position = new Vector3(300, 500, 0);
        Scene.Add<Image>("Hall/start");
        Scene.Add<NewGuideNavNode>("Hall/start", n => n.guideName = GuideNavNodeName.Guide_1000);
        var mgr = Guide((5, new[] { Step("hello", delay: 0.5f), Step("press start", GuideNavNodeName.Guide_1000, touch: true), Step("bye") }), (6, new[] { Step("lost", GuideNavNodeName.NEWSCENE_ENTER) }));

        mgr.StartGuide(5, () => done++);
        EngineLoop.Run(0.4f);
        Assert.False(Shown(UI + "/Mask"));
        EngineLoop.Run(0.2f);
        Assert.Equal("hello", Dialogue());
        EngineLoop.Click(GameObject.Find(UI + "/Mask/upMask"));
        // Extra frames let the overlay switch from the first step to the touch step before the
        // next click.
        Scene.Frames(8);
        Assert.Equal("press start", Dialogue());
        EngineLoop.Click(GameObject.Find(UI + "/Mask/upMask"));
        Assert.Equal(0, pressed);
        EngineLoop.Click(GameObject.Find(UI + "/Mask/centerMask"));
        Assert.Equal(1, pressed);
        Scene.Frames();
        Assert.Equal("bye", Dialogue());
        EngineLoop.Click(GameObject.Find(UI + "/Mask/upMask"));
        Assert.Equal(1, done);
        Assert.False(Shown(UI + "/Mask"));

        // An unknown nav only logs; a step whose node is not registered ends the guide with GuideError.
        Assert.Contains("nav is null", Log(() => mgr.StartGuide(99)));
        Assert.Equal(1, done);
        mgr.StartGuide(6);
        // Nav 6 targets NEWSCENE_ENTER, which no node in this scene registers, so the error
        // surfaces on the next frame rather than inside StartGuide.
        Assert.Contains("guideError", Log(() => Scene.Frames()));
        Assert.False(Shown(UI + "/Mask"));
    }

    /// <summary>
    /// The hole matches a UI target's position and size. With its centre at (300,500) and size
    /// (200,100), the top edge is at 550, so the up mask is 960−550 = 410 tall. A Right finger
    /// lands at (480,485). A world target moves the camera to its x,y at z −10 and scales its area
    /// (2,1) to a (384,192) hole, 192 per unit. A Left finger is mirrored with x scale −1.
    /// </summary>
    [Fact]
    public void OverlayPlacesTheHoleFingerAndDialogueOnEachTarget()
    {
        Scene.Reset("HallRoom");
        SaveAndConfig();
        var button = Scene.Add<Image>("Hall/start");
        button.transform.position = new Vector3(300, 500, 0);
        button.rectTransform.sizeDelta = new Vector2(200, 100);
        Scene.Add<NewGuideNavNode>("Hall/start", n => n.guideName = GuideNavNodeName.Guide_1000);
        // 1001 is cast directly so the world node has a name distinct from the UI button's
        // Guide_1000.
        var world = (GuideNavNodeName)1001;
        Scene.Add<NewGuideNavNode>("City/statue", n => { n.guideName = world; n.guideType = NewGuideType.TouchGuide; n.guideAreaSize = new Vector2(2, 1); })
            .transform.position = new Vector3(3, 2, 0);
        var phone = Step("news");
        // One step both shows the phone message and uses the open/narrow finger animation instead
        // of the pointing finger.
        phone.isNeedShowPhoneMessage = phone.isNeedShowScaleFinger = true;
        var mgr = Guide((7, new[] { Step("a", GuideNavNodeName.Guide_1000, true, NewGuideFingerPos.Right, icon: 1), Step("b", world, true, NewGuideFingerPos.Left), phone }));
        var center = Scene.Obj(UI + "/Mask/centerMask").GetComponent<RectTransform>();
        var finger = Scene.Obj(UI + "/Mask/fingerimg").GetComponent<RectTransform>();

        mgr.StartGuide(7);
        EngineLoop.Run(0.3f);
        Assert.Equal(new Vector2(300, 500), center.anchoredPosition);
        Assert.Equal(new Vector2(200, 100), center.sizeDelta);
        Assert.Equal(410, Scene.Obj(UI + "/Mask/upMask").GetComponent<RectTransform>().sizeDelta.y);
        Assert.True(finger.gameObject.activeSelf);
        Assert.Equal(new Vector2(480, 485), finger.anchoredPosition);
        Assert.Equal("head1", Scene.Obj(UI + "/tip/img/img").GetComponent<Image>().sprite.name);

        EngineLoop.Click(center.gameObject);
        EngineLoop.Run(0.3f);
        Assert.Equal("b", Dialogue());
        Assert.Equal(new Vector3(3, 2, -10), Camera.main.transform.position);
        Assert.Equal(new Vector2(384, 192), center.sizeDelta);
        Assert.Equal(-1, finger.localScale.x);

        EngineLoop.Click(center.gameObject);
        Scene.Frames();
        Assert.True(Shown(UI + "/Mask/phoneMessage/content/m0"));
        Assert.False(Shown(UI + "/Mask/phoneMessage/content/m1"));
        Assert.True(Shown(UI + "/Mask/fingerOpen"));
        // With the scale finger shown, the pointing finger is switched off. The second phone
        // message appears only after more time has passed (0.6s here).
        Assert.False(finger.gameObject.activeSelf);
        EngineLoop.Run(0.6f);
        Assert.True(Shown(UI + "/Mask/phoneMessage/content/m1"));
    }

    // ---- the tutorial level (scene "NewGuide") ----

    private const string G0 = "Canvas_UI/GamePanels/Game0", G1 = "Canvas_UI/GamePanels/Game1";

    /// <summary>
    /// The tutorial level (DH data) with its entries (inspector events open panels 0/1), fingers, think
    /// bubbles and "go to DH" button; tasks JNP0 (no items, 100 gold) and JNP1 (one item, 200 gold);
    /// panel 0 "fix the screens" with three programmers, panel 1; the guide with navs 21, 23, 24, 25.
    /// </summary>
    private static LevelMananger_NewGuide Tutorial(Action<DataManager> save = null)
    {
        // isSceneComplete is cleared so the level starts unfinished. Each entry's click event
        // opens its own panel, left 0 and right 1. The right entry carries a touch nav node with a
        // one-unit area, which is what the first test's follow-up guide points the camera at
        // (2,−3,−10).
        var level = LevelScene.Build<LevelMananger_NewGuide>("NewGuide", init: l =>
        {
            l.isSceneComplete = false;
            l.leftFinger = Scene.Obj("Fingers/left");
            l.rightFinger = Scene.Obj("Fingers/right");
            l.left_entry = Scene.Add<ElementContent>("Entries/left");
            l.left_entry.transform.position = new Vector3(-2, -3, 0);
            l.left_entry.clickEvent.AddListener(() => l.Click_OpenGamePanel(0));
            l.right_entry = Scene.Add<ElementContent>("Entries/right");
            l.right_entry.transform.position = new Vector3(2, -3, 0);
            l.right_entry.clickEvent.AddListener(() => l.Click_OpenGamePanel(1));
            Scene.Add<NewGuideNavNode>("Entries/right", n => { n.guideType = NewGuideType.TouchGuide; n.guideAreaSize = Vector2.one; });
            l.think_obj1 = Scene.Obj("Think/left").transform;
            l.think_obj2 = Scene.Obj("Think/right").transform;
            l.goDHButton = Scene.Obj("Canvas_UI/GoDH");
            l.goDHButton.SetActive(false);
        });
        // The optional callback runs before LevelScene.Load, so flags set here (for example Base1
        // already complete) are what the level sees when it loads.
        save?.Invoke(LevelScene.Data);
        // The default AT manager is destroyed and replaced by the tutorial variant, with 15
        // achievement and head sprites.
        UnityEngine.Object.DestroyImmediate(LevelScene.AT);
        Scene.Add<ATBaseMgr_NewGuide>("ATMgr", a => { a.sprite_Achieve = LevelScene.Sprites("sou", 15); a.sprite_HeadIcon = LevelScene.Sprites("head", 15); });
        foreach (var npc in new[] { "Npc0", "Npc1" })
        {
            LevelScene.Npc(npc);
            Scene.Add<ElementContent>(npc + "/taskIconPos");
        }
        // JNP0 has no items, so its chat line shows a 0/0 counter. JNP1 gets one item, so its
        // counter starts at 0/1.
        var jnp0 = LevelScene.Task<AT_IssueTask_JNP0>("Task0", 0, Scene.Obj("Npc0").GetComponent<AT_TriggerElement>(), new AT_TaskItem[0], t => { t.getMoney = 100; t.triggerChatStr = "帮我修屏幕"; });
        var jnp1 = LevelScene.Task<AT_IssueTask_JNP1>("Task1", 1, Scene.Obj("Npc1").GetComponent<AT_TriggerElement>(), LevelScene.Items("Task1", 1), t => t.getMoney = 200);

        var panels = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>();
        panels.gamePanels.Add(Scene.Add<Game0_JiNian1_TC>(G0, g =>
        {
            g.main = Scene.Obj(G0 + "/main");
            g.zhezhao = Scene.Obj(G0 + "/zhezhao");
            g.trigger_btn = Scene.Add<Button>(G0 + "/main/start");
            g.compTask = jnp0;
            g.screen_imgs = new List<Sprite> { new Sprite { name = "off" }, new Sprite { name = "on" } };
            g.pro_btns = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                var pro = G0 + "/main/pro" + i;
                Scene.Add<Image>(pro + "/body");
                Scene.Obj(pro + "/shadow");
                Scene.Obj(pro + "/picked").SetActive(false);
                // Programmers sit 100 apart on x (0, 100, 200), so a test can check that one is
                // back at its original slot after the game.
                Scene.Obj(pro).transform.localPosition = new Vector3(i * 100, 0, 0);
                g.programmers.Add(Scene.Obj(pro).transform);
                g.pro_btns[i] = Scene.Add<Button>(pro);
                g.screens.Add(Scene.Add<Image>(G0 + "/main/screen" + i));
            }
        }));
        panels.gamePanels.Add(Scene.Add<Game1_JiNian2_TC>(G1, g =>
        {
            g.main = Scene.Obj(G1 + "/main");
            g.zhezhao = Scene.Obj(G1 + "/zhezhao");
            g.trigger_btn = Scene.Add<Button>(G1 + "/main/start");
            g.compTask = jnp1;
        }));
        // Nav 0 has three plain steps. Nav 21 follows the first task, nav 23 the second, nav 24
        // the last screen game with its DH button, and nav 25 points at the right entry as a touch
        // step.
        Guide((0, new[] { Step("欢迎"), Step("看"), Step("想") }), (21, new[] { Step("屏幕修好了") }), (23, new[] { Step("找到了") }), (24, new[] { Step("去敦煌"), Step("点这里") }),
            (25, new[] { Step("右边", GuideNavNodeName.NEWSCENE_ENTER, true) }));
        // Load runs after the panels, tasks and guide exist, because loading the level reads all
        // of them.
        LevelScene.Load();
        return level;
    }

    private static void Next() { EngineLoop.Click(GameObject.Find(UI + "/Mask/upMask")); }
    private static void Pick(int programmer) { EngineLoop.Click(G0 + "/main/pro" + programmer); }
    /// <summary>
    /// Joins the three screen sprite names, for example "off,on,off", so one assertion checks the
    /// whole row.
    /// </summary>
    private static string Screens() { return string.Join(",", Enumerable.Range(0, 3).Select(i => Scene.Obj(G0 + "/main/screen" + i).GetComponent<Image>().sprite.name)); }

    /// <summary>
    /// Starting panel 0 shows JNP0's chat with a 0/0 counter and screens off,on,off. A second pick
    /// of the same programmer deselects it. Picking a different second programmer acts on the pair
    /// and changes the screens, as each asserted row shows, until all are "on". Gold is paid only
    /// when the nav 21 dialogue is dismissed. That also disables the left entry's collider and
    /// finger. Half a second later the panel closes, and nav 25 centres the camera on the right
    /// entry.
    /// </summary>
    [Fact]
    public void ScreenGameCompletesTheFirstTaskPaysAndPointsToTheRightEntry()
    {
        var level = Tutorial();
        var task = (AT_IssueTask_JNP0)LevelScene.AT.baseItems[0];
        LevelScene.Tap(level.left_entry);
        Assert.True(Shown(G0 + "/main"));
        EngineLoop.Click(G0 + "/main/start");
        Assert.Equal("帮我修屏幕<color=#8C1111>0/0</color>", LevelScene.Said<ATTriggerChatModel>());
        Assert.Equal("off,on,off", Screens());

        Pick(0);
        Assert.True(Shown(G0 + "/main/pro0/picked"));
        Pick(0);
        Assert.False(Shown(G0 + "/main/pro0/picked"));
        Pick(1);
        Pick(0);
        Assert.Equal("off,off,off", Screens());
        Pick(2);
        Pick(1);
        Assert.Equal("off,off,on", Screens());
        Pick(0);
        Pick(1);
        Assert.Equal("on,on,on", Screens());
        Assert.Equal(new Vector3(0, 0, 0), Scene.Obj(G0 + "/main/pro0").transform.localPosition);

        Scene.Frames();
        Assert.Equal("屏幕修好了", Dialogue());
        Assert.Equal(0, LevelScene.Data.localSaveStruct.PlayerDataAsset.GoldCount);
        Next();
        Assert.Equal(100, LevelScene.Data.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1);
        Assert.True(task.GetAchieveIsFinish());
        Assert.False(level.leftFinger.activeSelf);
        Assert.False(level.left_entry.Box2D.enabled);
        EngineLoop.Run(0.5f);
        Assert.False(Shown(G0 + "/main"));
        Assert.Equal("右边", Dialogue());
        Assert.Equal(new Vector3(2, -3, -10), Camera.main.transform.position);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Tapping the task item finishes JNP1 and shows nav 23. Dismissing it pays 200 and sets Base2,
    /// and no follow-up guide appears while the screen game is unfinished. Finishing the screen
    /// game next (picks 0 then 2 from off,on,off) pays 100 more for 300 and starts nav 24. Its
    /// second step shows the DH button, and dismissing it stores "DH" as LoadName and switches to
    /// the "loading" scene.
    /// </summary>
    [Fact]
    public void SecondTaskThenLastScreenGameStartsGuide24AndLoadsDH()
    {
        var level = Tutorial();
        var item = LevelScene.AT.baseItems[1].ATelements[0];
        LevelScene.Tap(level.right_entry);
        EngineLoop.Click(G1 + "/main/start");
        Assert.Contains("0/1", LevelScene.Said<ATTriggerChatModel>());
        LevelScene.Tap(item);
        Scene.Frames();
        Assert.Equal("找到了", Dialogue());
        Next();
        Assert.Equal(200, LevelScene.Data.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2);
        Assert.False(level.rightFinger.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.False(Shown(G1 + "/main"));
        Assert.False(Shown(UI + "/Mask"));

        LevelScene.Tap(level.left_entry);
        EngineLoop.Click(G0 + "/main/start");
        Pick(0);
        Pick(2);
        Scene.Frames();
        Next();
        Assert.Equal(300, LevelScene.Data.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene);
        Scene.Frames();
        Assert.Equal("去敦煌", Dialogue());
        Next();
        Scene.Frames();
        Assert.True(level.goDHButton.activeSelf);
        Next();
        Assert.Equal("DH", PlayerPrefs.GetString("LoadName"));
        Scene.Frames();
        Assert.Equal("loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The gem hides on its first tap and its backpack slot reads x2. Reactivating it and calling
    /// the collect method again leaves the count at x2, so it is counted once. The loop then builds
    /// DH twice: with both visit flags false the group stays hidden and obj_Hide stays shown, and
    /// with both true it is the other way round.
    /// </summary>
    [Fact]
    public void TutorialCollectibleIsTakenOnceAndGroupsWaitForTheSavedFlags()
    {
        Tutorial();
        var gem = LevelScene.Element<CollectElement_Newguide>("Gem", init: e => e.collectID = 2);
        gem.ElementContent.clickEvent.AddListener(gem.ClickCollectElment);
        LevelScene.Tap(gem);
        Assert.False(gem.gameObject.activeSelf);
        Assert.Equal("x2", GameObject.Find("Canvas_UI/CollectBox/BackPack/slot0/count").GetComponent<Text>().text);
        gem.gameObject.SetActive(true);
        gem.ClickCollectElment();
        Assert.Equal("x2", GameObject.Find("Canvas_UI/CollectBox/BackPack/slot0/count").GetComponent<Text>().text);

        // Groups stay hidden until the first DH visit; obj_Hide goes once the second is saved.
        foreach (var first in new[] { false, true })
        {
            LevelScene.Build("DH");
            LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHFirst = LevelScene.Data.localSaveStruct.NewGuideDataAsset.isEnterDHSecond = first;
            var collects = UnityEngine.Object.FindObjectOfType<CollectManangerNew>();
            collects.groups.Add(Scene.Obj("Collects/group0").transform);
            Scene.Add<NewGuideCollectControl>("Collects", c => { c.obj_Hide = new[] { Scene.Obj("Collects/afterSecond") }; c.obj_Hide2 = new GameObject[0]; });
            // An empty guide is built so the level's guide manager exists. No nav runs here.
            Guide();
            Scene.Frames();
            Assert.Equal(first, Scene.Obj("Collects/group0").activeSelf);
            Assert.Equal(!first, Scene.Obj("Collects/afterSecond").activeSelf);
        }
    }

    /// <summary>
    /// With Base1 preset as done, only JNP1 is unfinished. On reaching nav 0's third step, its
    /// bubble, think_obj2, grows to full scale after 0.4s, while think_obj1 keeps the 0.5 scale set
    /// here.
    /// </summary>
    [Fact]
    public void FirstTutorialGuidePopsTheThinkBubbleOfEachUnfinishedTask()
    {
        var level = Tutorial(d => d.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1 = true);
        level.think_obj1.localScale = level.think_obj2.localScale = new Vector3(0.5f, 0.5f, 1);
        NewGuideMgr.instance.StartGuide(0);
        Scene.Frames();
        Next();
        Scene.Frames();
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), level.think_obj2.localScale);
        Next();
        EngineLoop.Run(0.4f);
        Assert.Equal("想", Dialogue());
        Assert.Equal(Vector3.one, level.think_obj2.localScale);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), level.think_obj1.localScale);
    }

    [Fact]
    public void BlackScreenStepFinishesTheLevelOnce()
    {
        Tutorial();
        var black = Step();
        black.isShowBlackScreen = true;
        // The extra nav is added both as a child and into NavDic so StartGuide(30) can find it
        // after the guide data has already loaded.
        var nav = Scene.Add<NewGuideNav>("NewGuide/GuideData/nav30", n => { n.navId = 30; n.navDataList.Add(black); });
        NewGuideMgr.instance.guideData.NavDic.Add(30, nav);
        NewGuideMgr.instance.StartGuide(30);
        Scene.Frames();
        Assert.True(Shown(UI + "/Mask/blackScreen"));
        // After 0.6s the black screen step has saved its flag and ended the level.
        EngineLoop.Run(0.6f);
        Assert.True(LevelScene.Data.localSaveStruct.NewGuideDataAsset.isShowBlackScreen);
        Assert.True(LevelScene.Level.JuageIsGameOver());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// With only the first visit saved, nav 11 (one step) runs and then nav 13 (nine steps s0–s8).
    /// After 8 advances the dialogue is s7, and the 9th reaches s8 and collects the shown gem. The
    /// visit flag is saved only when the 10th advance ends nav 13.
    /// </summary>
    [Fact]
    public void SecondDhVisitRunsGuides11Then13WhichCollectsTheShownItemAndSavesTheVisit()
    {
        var level = LevelScene.Build<LevelSceneMananger_DH>("DH", init: l => l.aTMananger_DH = Scene.Add<ATBaseMananger_DH>("ATMgrDH"));
        var saved = LevelScene.Data.localSaveStruct.NewGuideDataAsset;
        saved.isEnterDHFirst = true;
        level.guideCollects = new[] { LevelScene.Element<CollectElement_Newguide>("Gem", init: e => e.collectID = 3) };
        Guide((11, new[] { Step("二") }), (13, Enumerable.Range(0, 9).Select(i => Step("s" + i)).ToArray()));
        LevelScene.Load();
        // Each advance gets a frame so the next step or the next nav has time to show its
        // dialogue.
        void Then() { Next(); Scene.Frames(); }
        Scene.Frames();
        Assert.Equal("二", Dialogue());
        for (int i = 0; i < 8; i++) Then();
        Assert.Equal("s7", Dialogue());
        Assert.True(level.guideCollects[0].gameObject.activeSelf);
        Then();
        Assert.False(level.guideCollects[0].gameObject.activeSelf);
        Assert.False(saved.isEnterDHSecond);
        Then();
        Assert.True(saved.isEnterDHSecond);
    }

    /// <summary>
    /// With two visits saved, nav 14 runs. Its second step puts the SJ task into the box, and the
    /// fourth clicks FTPP, which answers with its bubble line. Collecting SJ's item after nav 14
    /// ends starts nav 17, and dismissing its single step saves the third visit.
    /// </summary>
    [Fact]
    public void ThirdDhVisitGuide14AcceptsSjAndFtppSulksThenSjSuccessRunsGuide17()
    {
        var level = LevelScene.Build<LevelSceneMananger_DH>("DH", init: l => l.aTMananger_DH = Scene.Add<ATBaseMananger_DH>("ATMgrDH"));
        var saved = LevelScene.Data.localSaveStruct.NewGuideDataAsset;
        saved.isEnterDHFirst = saved.isEnterDHSecond = true;
        level.sj_issueTask = City.Issue<AT_IssueTask_SJ_DH>("SJ", 0, 1);
        level.ftpp_issueTask = City.Issue<AT_Task_0_FTPP_DH>("FTPP", 1, 1);
        Guide((14, new[] { Step("来"), Step("接"), Step("b"), Step("c"), Step("d") }), (17, new[] { Step("好") }));
        LevelScene.Load();
        void Then() { Next(); Scene.Frames(); }
        Scene.Frames();
        Assert.Equal("来", Dialogue());
        Then();
        Assert.True(City.InBox(level.sj_issueTask));
        Then();
        Then();
        Assert.True(level.isClickFTPP);
        Assert.Equal("※哼！下次记得早点来找我！", City.Bubble());
        Then();
        Then();
        City.TapItems(level.sj_issueTask, 0);
        Scene.Frames();
        Assert.Equal("好", Dialogue());
        Assert.False(saved.isEnterDHThird);
        Next();
        Assert.True(saved.isEnterDHThird);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // ---- reward card game (scene "RewardGame") ----

    /// <summary>Two cards (type 0 ×5, type 1 ×3) with their buttons, one reward slot, the two bottom buttons.</summary>
    private static RewardGameTC RewardGame()
    {
        // The root stays inactive until every card, slot and button is wired, so RewardGameTC
        // starts with its controls in place. Card 0 has reward type 0 and count "5"; card 1 has
        // reward type 1 and count "3".
        var root = Scene.Obj("RewardGame");
        root.SetActive(false);
        var pai = Scene.Add<RewardGamePaiControl>("RewardGame/Pai");
        for (int i = 0; i < 2; i++)
        {
            var card = "RewardGame/Pai/card" + i;
            var p = Scene.Add<RewardGamePocker>(card, c =>
            {
                c.img_Icon = Scene.Add<Image>(card + "/icon");
                c.txt_Count = Scene.Add<Text>(card + "/count", t => t.text = i == 0 ? "5" : "3");
                c.img_Lock = Scene.Add<Image>(card + "/lock");
                c.img_Unlock = Scene.Add<Image>(card + "/unlock");
                c.rewardType = i;
                c.pockerIndex = i;
            });
            Scene.Add<Button>(card).onClick.AddListener(p.Z_BtnClick_CLickPai);
            pai.pockers.Add(p);
        }
        // Icon sprites are indexed by reward type, so type 1 shows "gem".
        var rewards = Scene.Add<RewardGameRewardInfoControl>("RewardGame/Rewards", r => r.sprite_Icons = new[] { new Sprite { name = "gold" }, new Sprite { name = "gem" } });
        rewards.rewardItems.Add(Scene.Add<RewardGameRewardItem>("RewardGame/Rewards/slot0", s =>
        {
            s.img_Icon = Scene.Add<Image>("RewardGame/Rewards/slot0/icon");
            s.txt_Count = Scene.Add<Text>("RewardGame/Rewards/slot0/count");
        }));
        var btns = Scene.Add<RewardGameBtns>("RewardGame/Btns", b =>
        {
            b.btn_GetLiang = Scene.Add<Button>("RewardGame/Btns/liang");
            b.btn_GetAn = Scene.Add<Button>("RewardGame/Btns/an");
        });
        var tc = Scene.Add<RewardGameTC>("RewardGame", t => { t.paiControl = pai; t.rewardControl = rewards; t.btnControl = btns; });
        root.SetActive(true);
        Scene.Frames();
        return tc;
    }

    /// <summary>
    /// Unlocking city 2 gives a multiplier of 1.2. A fresh round has every card clickable and face
    /// down, the slot hidden, and only the "an" button showing.
    /// </summary>
    [Fact]
    public void RewardRoundStartsWithTheCityMultiplierAndClickableCards()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig().localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.Add(2);
        var tc = RewardGame();
        Assert.Equal(1.2f, tc.nowLevelBet);
        Assert.All(tc.paiControl.pockers, p => Assert.True(p.isCanClick));
        Assert.Equal(RewardGamePocker.DisPlayState.Back, tc.paiControl.pockers[0].disPlayState);
        Assert.False(Scene.Obj("RewardGame/Rewards/slot0").activeSelf);
        Assert.False(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.True(Scene.Obj("RewardGame/Btns/an").activeSelf);
    }

    /// <summary>
    /// Clicking a card locks all cards at once. The slot appears after 0.5s with the unlock image
    /// turned flat and the type-1 gem icon. The count reaches "3" after another 1.1s, and
    /// GetGameReward then reports id 1 with count 3. A click after that leaves card 0 face down. A
    /// reward of a new type finds the only slot taken and is logged, while more of the same type
    /// adds to it: 3 + 2 = 5.
    /// </summary>
    [Fact]
    public void FlippedCardPaysItsRewardIntoAFreeSlot()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig();
        var tc = RewardGame();
        var card = tc.paiControl.pockers[1];
        Assert.True(EngineLoop.Click("RewardGame/Pai/card1"));
        Assert.All(tc.paiControl.pockers, p => Assert.False(p.isCanClick));
        EngineLoop.Run(0.3f);
        Assert.False(Scene.Obj("RewardGame/Rewards/slot0").activeSelf);
        EngineLoop.Run(0.2f);
        Assert.Equal(Vector3.zero, card.img_Unlock.transform.eulerAngles);
        var slot = tc.rewardControl.rewardItems[0];
        Assert.Equal("gem", slot.img_Icon.sprite.name);
        EngineLoop.Run(1.1f);
        Assert.Equal("3", slot.txt_Count.text);
        var (ids, counts) = tc.rewardControl.GetGameReward();
        Assert.Equal(new[] { 1 }, ids);
        Assert.Equal(new[] { 3 }, counts);

        // A second click does nothing; another reward type finds no free slot and is only logged.
        EngineLoop.Click("RewardGame/Pai/card0");
        Assert.Equal(RewardGamePocker.DisPlayState.Back, tc.paiControl.pockers[0].disPlayState);
        Assert.Contains("奖励生成有问题", Log(() => tc.rewardControl.GetReward(0, 5)));
        tc.rewardControl.GetReward(1, 2);
        Assert.Equal(5, slot.totalCount);
    }

    /// <summary>
    /// "an" pressed before any card is flipped shows the game-not-finished tip after 1.2s. After a
    /// flip, "liang" appears. Clicking it logs its message and swaps back to "an".
    /// </summary>
    [Fact]
    public void RewardButtonsHideTheGetButtonOrTipThatTheGameIsNotFinished()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig();
        // The tips prefab must be available before the round starts so the "an" click can spawn
        // its tip.
        Scene.Tips();
        RewardGame();
        Assert.True(EngineLoop.Click("RewardGame/Btns/an"));
        EngineLoop.Run(1.2f);
        Assert.Equal(TipsInfo.gameNotFinish, GameObject.Find("TipsFc(Clone)/main/img/txt").GetComponent<Text>().text);

        EngineLoop.Click("RewardGame/Pai/card0");
        EngineLoop.Run(0.5f);
        Assert.True(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.Contains("打开领取弹窗", Log(() => EngineLoop.Click("RewardGame/Btns/liang")));
        Assert.False(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.True(Scene.Obj("RewardGame/Btns/an").activeSelf);
    }
}
