using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a city level scene's objects as the scene would hold them, behind the start (save and
/// config as the App scene left them): GameConfig/SaveData, CFGMananger, "Managers" (statistics,
/// scene loader), the main camera with the touch camera and tap routing, the two world canvases,
/// the level object with its managers, the pools, the shared popups and the AT manager.
/// Build, add the level's tasks and elements, then Load lets the level's common load finish.
/// </summary>
public static class LevelScene
{
    public static LevelSceneMananger Level { get { return MonoSingleton<LevelSceneMananger>.Instance; } }
    public static ATBaseMananger AT { get { return UnityEngine.Object.FindObjectOfType<ATBaseMananger>(); } }
    public static PassCollectBox Box { get { return UnityEngine.Object.FindObjectOfType<PassCollectBox>(); } }
    public static LevelCommonEffectMgr Popups { get { return MonoSingleton<LevelCommonEffectMgr>.Instance; } }
    public static HandBookTC_Level HandBook { get { return Popups.GetHandBookTC_LevelTC(); } }
    public static SouInfoTC_Level SouInfo { get { return UnityEngine.Object.FindObjectOfType<SouInfoTC_Level>(); } }
    public static DataManager Data { get { return MonoSingleton<DataManager>.Instance; } }

    private static int placed;

    /// <summary>The city scene (a LevelNameDic name) with the level manager T; slots is the box size.</summary>
    public static T Build<T>(string scene = "DH", int slots = 4, Action<T> init = null) where T : LevelSceneMananger
    {
        Scene.Reset(scene);
        placed = 0;
        lastTap = float.MinValue;
        Scene.Save();
        Scene.Add<StatisticsMgr>("Managers");
        Scene.Add<SceneTranslation>("Managers", s => s._gaosImg = Scene.Add<Image>("Managers/Cover"));
        Scene.Add<ADMgr>("Managers").LoadReward();

        Scene.MainCamera();
        Scene.Add<TouchElementContentController>("Main Camera");

        // The common prefab holds the two world canvases the level gives the camera.
        var prefab = Resources.Load<GameObject>("LevelCommonRes");
        foreach (var c in new[] { "Canvas_Mid", "Canvas_Top" })
            if (!prefab.transform.Find(c)) new GameObject(c).AddComponent<Canvas>().transform.SetParent(prefab.transform, false);
        Scene.Add<Canvas>("Canvas_Game_World_200");
        Scene.Add<Canvas>("Canvas_Game_World_400");

        Pools();
        Scene.Add<AudioDataSource>("Audio", a => a.clip_bg = new AudioClip { name = "clip_bg" });
        Scene.Add<ATBaseMananger>("ATMgr", a =>
        {
            a.sprite_Achieve = Sprites("sou", 15);
            a.sprite_HeadIcon = Sprites("head", 15);
        });
        Scene.Add<PassCollectBox>("Canvas_UI/CollectBox", b =>
        {
            b.obj_BackPack = Scene.Obj("Canvas_UI/CollectBox/BackPack");
            for (int i = 0; i < slots; i++)
            {
                b.img_Slots.Add(Scene.Add<Image>("Canvas_UI/CollectBox/BackPack/slot" + i));
                b.txt_Slots.Add(Scene.Add<Text>("Canvas_UI/CollectBox/BackPack/slot" + i + "/count"));
            }
        });
        Scene.Add<CollectManangerNew>("Collects", c => c.sprite_Collects = Sprites("special", 8));
        Scene.Add<SceneGamePanelMananger>("Canvas_UI/GamePanels");
        Scene.Add<RecommendBox>("Canvas_UI/Recommend", r =>
        {
            r.main = Scene.Obj("Canvas_UI/Recommend/main");
            r.img_Sou = Scene.Add<Image>("Canvas_UI/Recommend/main/sou");
        });
        BuildPopups();

        var level = Scene.Obj("LevelSceneMananger");
        level.SetActive(false);
        level.AddComponent<ChatMananger>();
        level.AddComponent<ChatElementMananger>();
        var mgr = level.AddComponent<T>();
        init?.Invoke(mgr);
        level.SetActive(true);
        return mgr;
    }

    public static LevelSceneMananger Build(string scene = "DH", int slots = 4)
    {
        return Build<LevelSceneMananger>(scene, slots);
    }

    /// <summary>Lets the level's common load finish (managers and tasks inited, music on); throws what the load threw.</summary>
    public static void Load()
    {
        EngineLoop.RunUntil(() => GameObject.Find("/LevelCommonRes(Clone)") != null, 1f);
        Scene.Frames();
        if (EngineLoop.Exceptions.Count > 0) throw new InvalidOperationException("The level load threw", EngineLoop.Exceptions[0]);
    }

    /// <summary>Taps the element's clickable content at its screen point.</summary>
    public static void Tap(IElmement element)
    {
        Tap(element.ElementContent);
    }

    /// <summary>A single tap: first waits out the double-click time of the tap before, if any.</summary>
    public static void Tap(Component c)
    {
        float wait = lastTap + Camera.main.GetComponent<TouchInputController>().doubleclickDurationThreshold - Time.realtimeSinceStartup;
        if (wait > 0) EngineLoop.Run(wait);
        EngineLoop.Tap(Camera.main.WorldToScreenPoint(c.transform.position));
        lastTap = Time.realtimeSinceStartup;
    }

    private static float lastTap = float.MinValue;

    /// <summary>Two taps inside the double-click time.</summary>
    public static void DoubleTap(Component c)
    {
        Tap(c);
        EngineLoop.Tap(Camera.main.WorldToScreenPoint(c.transform.position));
    }

    /// <summary>The text of the newest shown bubble of type T (NormalChatModel, ATTriggerChatModel, ATTaskRewardModel).</summary>
    public static string Said<T>() where T : PoolCaCheElement
    {
        var m = UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault();
        return m == null ? null : m.GetComponentInChildren<Text>().text;
    }

    /// <summary>
    /// An element T at the path with its "content" child (ElementContent, BoxCollider2D,
    /// SpriteRenderer); placed on its own spot on screen unless a position is given.
    /// </summary>
    public static T Element<T>(string path, Vector3? pos = null, Action<T> init = null) where T : IElmement
    {
        var go = Scene.Obj(path);
        go.transform.position = pos ?? new Vector3(-4f + placed % 7 * 1.3f, 3.5f - placed / 7 * 1.3f, 0);
        placed++;
        go.SetActive(false);
        Scene.Obj(path + "/content").AddComponent<ElementContent>();
        var e = go.AddComponent<T>();
        init?.Invoke(e);
        go.SetActive(true);
        return e;
    }

    /// <summary>A plain clickable (ElementContent with its BoxCollider2D and SpriteRenderer) on its own spot.</summary>
    public static ElementContent Clickable(string path, Vector3? pos = null)
    {
        var e = Scene.Add<ElementContent>(path);
        e.transform.position = pos ?? new Vector3(-4f + placed % 7 * 1.3f, 3.5f - placed / 7 * 1.3f, 0);
        placed++;
        return e;
    }

    /// <summary>A task NPC T with its mark icons (T/E/Q/W under "taskIconPos").</summary>
    public static T Npc<T>(string path, Vector3? pos = null) where T : AT_TriggerElement
    {
        foreach (var m in new[] { "TMark", "EMark", "QMark", "WMark" }) Scene.Obj(path + "/taskIconPos/" + m);
        Scene.Add<ElementContent>(path + "/taskIconPos");
        return Element<T>(path, pos);
    }

    public static AT_TriggerElement Npc(string path, Vector3? pos = null)
    {
        return Npc<AT_TriggerElement>(path, pos);
    }

    /// <summary>
    /// A task T in AT slot (its achievementID) with its items and, for an issue task, its NPC; the
    /// reward souvenir is made under it. Fields are set before Awake; init sets the rest.
    /// </summary>
    public static T Task<T>(string path, int slot, AT_TriggerElement npc, AT_TaskItem[] items, Action<T> init = null) where T : AT_TaskBase
    {
        var reward = Element<AT_CollectElement>(path + "/reward");
        var task = Scene.Add<T>(path, t =>
        {
            t.achievementID = slot;
            t.ATelements = items.ToList();
            t.finishElement = reward;
            if (t is AT_IssueTask issue) issue.triggerEle = npc;
            init?.Invoke(t);
        });
        AT.baseItems[slot] = task;
        return task;
    }

    public static AT_TaskItem[] Items(string path, int count)
    {
        return Enumerable.Range(0, count).Select(i => Element<AT_TaskItem>(path + "/item" + i)).ToArray();
    }

    public static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    /// <summary>The scene's pools of chat bubbles, reward panels, names and found effects.</summary>
    private static void Pools()
    {
        Scene.Obj("[prefabs]").SetActive(false);
        PoolCaCheObj Pool<TM>(string name, Action<TM> init) where TM : PoolCaCheElement
        {
            var model = Scene.Add<TM>("[prefabs]/" + name, init);
            return Scene.Add<PoolCaCheObj>("Pools/" + name, p => { p.prefab = model.gameObject; p.componetName = typeof(TM).Name; p.poolMaxCount = 10; });
        }
        Scene.Add<PoolManager>("Pools", p =>
        {
            p.chatModel = Pool<NormalChatModel>("chat", m => m.txt_Chat = Scene.Add<Text>("[prefabs]/chat/txt"));
            p.aTTriggerChatModel = Pool<ATTriggerChatModel>("triggerChat", m => m.txt_Chat = Scene.Add<Text>("[prefabs]/triggerChat/txt"));
            p.aTRewardModel = Pool<ATTaskRewardModel>("reward", m =>
            {
                m.txt_Chat = Scene.Add<Text>("[prefabs]/reward/txt");
                m.itemPos = Scene.Obj("[prefabs]/reward/itemPos").transform;
                m.itemPos.localPosition = new Vector3(0, 1.5f, -1);
            });
            p.atShowNameEffect = Pool<ATShowNameModel>("name", m => m.txt_Name = Scene.Add<Text>("[prefabs]/name/txt"));
            p.atFindEffect = Pool<ATFoundEffect>("found", m => m.sr_Effect = Scene.Add<SpriteRenderer>("[prefabs]/found/sr"));
        });
    }

    /// <summary>The shared popups under LevelCommonEffectMgr (fail, try again, success, countdown, settlement, handbook, souvenir panel).</summary>
    private static void BuildPopups()
    {
        const string root = "Canvas_Popups";
        Scene.Add<LevelCommonEffectMgr>(root);
        GameObject Main(string p) { return Scene.Obj(root + "/" + p + "/main"); }
        GameObject Mask(string p) { return Scene.Obj(root + "/" + p + "/zhezhao"); }
        Text Txt(string p, string n) { return Scene.Add<Text>(root + "/" + p + "/main/" + n); }
        Image Img(string p) { return Scene.Add<Image>(root + "/" + p + "/main/sou"); }
        Scene.Add<ChallangeFailTC_YJTc>(root + "/Fail", t => { t.main = Main("Fail"); t.zhezhao = Mask("Fail"); t.txt_Info = Txt("Fail", "info"); t.img_Sou = Img("Fail"); });
        Scene.Add<GameAgainTC_YJTc>(root + "/Again", t => { t.main = Main("Again"); t.zhezhao = Mask("Again"); t.txt_Info = Txt("Again", "info"); t.img_Sou = Img("Again"); });
        Scene.Add<ChallangeSucTC_YJTc>(root + "/Suc", t => { t.main = Main("Suc"); t.zhezhao = Mask("Suc"); t.img_Sou = Img("Suc"); });
        Scene.Add<CountTimeStartTC_YJTc>(root + "/Count", t => { t.main = Main("Count"); t.txt_Count = Txt("Count", "count"); });
        Scene.Add<SettlementResultTC_YJTc>(root + "/Settle", t =>
        {
            t.main = Main("Settle"); t.zhezhao = Mask("Settle");
            t.txt_SouCount = Txt("Settle", "sou"); t.txt_GoldCount = Txt("Settle", "gold"); t.txt_SpecialCount = Txt("Settle", "special");
        });
        var sou = Scene.Add<SouInfoTC_Level>(root + "/SouInfo", t =>
        {
            const string m = root + "/SouInfo/main/";
            t.main = Main("SouInfo"); t.zhezhao = Mask("SouInfo");
            t.img_HeadQuestion = Scene.Add<Image>(m + "headQuestion"); t.img_Head = Scene.Add<Image>(m + "head");
            t.txt_triggerChat = Scene.Add<Text>(m + "triggerChat"); t.obj_Tasking = Scene.Obj(m + "tasking");
            t.btn_HuiGet = Scene.Add<RectTransform>(m + "huiGet"); t.btn_LiangGet = Scene.Add<RectTransform>(m + "liangGet");
            t.canvansGroup = Scene.Add<CanvasGroup>(m.TrimEnd('/')); t.obj_Close = Scene.Obj(m + "close");
            t.txt_Des = Scene.Add<Text>(m + "des"); t.img_Sou = Scene.Add<Image>(m + "sou"); t.txt_SouName = Scene.Add<Text>(m + "name");
            t.txt_State = Scene.Add<Text>(m + "state"); t.txt_GoldCount = Scene.Add<Text>(m + "gold"); t.obj_Get = Scene.Obj(m + "get");
            t.group_TriggerTipsBtn = Scene.Add<CanvasGroup>(m + "triggerTipsBtn"); t.txt_TriggerTips = Scene.Add<Text>(m + "triggerTips");
            t.group_TipsBtn = Scene.Add<CanvasGroup>(m + "tipsBtn"); t.txt_Tips = Scene.Add<Text>(m + "tips");
        });
        T Cell<T>(string p) where T : Component
        {
            return Scene.Add<T>(p, c =>
            {
                Scene.Set(c, "img_Icon", Scene.Add<Image>(p + "/icon"));
                Scene.Set(c, "obj_Lock", Scene.Obj(p + "/lock"));
                Scene.Set(c, "btn_Click", Scene.Add<Button>(p));
                if (c is HandBook_SouItem s) s.souInfoTC = sou;
            });
        }
        Scene.Add<HandBookTC_Level>(root + "/HandBook", t =>
        {
            t.main = Main("HandBook"); t.zhezhao = Mask("HandBook");
            t.txt_Title = Txt("HandBook", "title"); t.txt_FootInfo = Txt("HandBook", "foot");
            for (int i = 0; i < HCUtils.SpecialtyCountPerCity; i++) t.specialItem.Add(Cell<HandBook_CollectItem>(root + "/HandBook/main/special" + i));
            for (int i = 0; i < HCUtils.SouvenirCountPerCity; i++) t.souvenirItem.Add(Cell<HandBook_SouItem>(root + "/HandBook/main/sou" + i));
        });
    }
}

/// <summary>
/// A player's steps in a city level built by LevelScene: NPC tasks with their items, taps (each waits
/// out the double-tap time, then lets the tap play out), accept, collect the reward, the fail/retry/
/// success popups, ads, game panels (missing lower ones filled with plain panels), the city's own audio and AT manager.
/// </summary>
public static class City
{
    public static T Issue<T>(string path, int slot, int items, Action<T> init = null) where T : AT_TaskBase
    {
        return LevelScene.Task(path, slot, LevelScene.Npc(path + "/npc"), LevelScene.Items(path, items), init);
    }

    /// <summary>An issue task T in slot with its NPC and n items of type TI (under "T{slot}").</summary>
    public static T Issue<T, TI>(int slot, int n, Action<T> init = null) where T : AT_IssueTask where TI : AT_TaskItem
    {
        return LevelScene.Task("T" + slot, slot, LevelScene.Npc("T" + slot + "/npc"), Items<TI>("T" + slot, n), init);
    }

    public static T Issue<T>(int slot, int n, Action<T> init = null) where T : AT_IssueTask { return Issue<T, AT_TaskItem>(slot, n, init); }

    /// <summary>The city scene with the issue task T (path, slot, items), loaded, the task accepted at its NPC.</summary>
    public static T Accepted<T>(string scene, string path, int slot, int items, Action<T> init = null) where T : AT_IssueTask
    {
        LevelScene.Build(scene);
        var t = Issue(path, slot, items, init);
        LoadAccept(t);
        return t;
    }

    /// <summary>The same with the task under "T{slot}".</summary>
    public static T Accepted<T>(string scene, int slot, int items, Action<T> init = null) where T : AT_IssueTask
    {
        return Accepted(scene, "T" + slot, slot, items, init);
    }

    public static T Item<T>(string path) where T : IElmement { return LevelScene.Element<T>(path); }

    public static T[] Items<T>(string path, int n) where T : IElmement
    {
        return Enumerable.Range(0, n).Select(i => LevelScene.Element<T>(path + "/item" + i)).ToArray();
    }

    public static ElementContent Entry(string path) { return LevelScene.Element<IElmement>(path).ElementContent; }

    /// <summary>A single tap on the element (its content) or object, then wait seconds.</summary>
    public static void Tap(Component c, float wait = 0.5f)
    {
        if (c is IElmement e) LevelScene.Tap(e); else LevelScene.Tap(c);
        EngineLoop.Run(wait);
    }

    public static void Accept(AT_IssueTask t) { Tap(t.triggerEle); }

    /// <summary>Lets the level load, then accepts t at its NPC.</summary>
    public static void LoadAccept(AT_IssueTask t) { LevelScene.Load(); Accept(t); }

    public static void TapItems(AT_TaskBase t, params int[] idx) { foreach (var i in idx) Tap(t.ATelements[i]); }

    /// <summary>Takes the reward as a player does (NPC's reward panel, if it can be tapped, then the souvenir); true when the box holds it.</summary>
    public static bool Reward(AT_TaskBase t)
    {
        EngineLoop.Run(1.2f);
        if (t is AT_IssueTask issue && issue.triggerEle.ElementContent.Box2D.enabled) Tap(issue.triggerEle);
        Tap(t.finishElement);
        return LevelScene.Box.GetAchieveIsFinishAll(t.achievementID);
    }

    public static bool InBox(AT_TaskBase t) { return LevelScene.Box.GetIsAchieving(t.achievementID); }
    public static bool Ended(AT_IssueTask t) { return t.triggerEle.WMark.activeSelf; }

    /// <summary>The task left the box as failed (or timed out) and its NPC shows the "failed" mark.</summary>
    public static bool Failed(AT_IssueTask t) { EngineLoop.Run(0.5f); return !InBox(t) && Ended(t); }

    public static bool FailShown { get { return LevelScene.Popups.GetChallangeFailTC_YJTc().main.activeSelf; } }
    public static bool AgainShown { get { return LevelScene.Popups.GetGameAgainTC_YJTc().main.activeSelf; } }
    public static bool SucShown { get { return LevelScene.Popups.GetChallangeSucTC_YJTc().main.activeSelf; } }
    public static void CloseFail() { LevelScene.Popups.GetChallangeFailTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.5f); }
    public static void Again() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_Again(); EngineLoop.Run(0.5f); }
    public static void GiveUp() { LevelScene.Popups.GetGameAgainTC_YJTc().Z_BtnClick_GiveUp(); EngineLoop.Run(0.5f); }
    public static void CloseSuc() { LevelScene.Popups.GetChallangeSucTC_YJTc().Z_BtnClick_CloseWindow(); EngineLoop.Run(0.5f); }

    /// <summary>A rewarded ad loaded and ready, as after the level's first ad request.</summary>
    public static void AdReady()
    {
        if (!UnityEngine.Object.FindObjectOfType<ADMgr>()) Scene.Add<ADMgr>("Managers");
        MonoSingleton<ADMgr>.Instance.LoadReward();
        EngineLoop.Run(0.2f);
    }

    /// <summary>A game panel T at its gameID in the level's panel list, with main/mask/close objects; lower ids left empty get plain panels.</summary>
    public static T Panel<T>(string path, int id, Action<T> init = null) where T : BaseGamePanel
    {
        string p = "Canvas_UI/GamePanels/" + path;
        var panel = Scene.Add<T>(p, g =>
        {
            g.main = Scene.Obj(p + "/main");
            g.zhezhao = Scene.Obj(p + "/zhezhao");
            g.obj_Close = Scene.Add<Button>(p + "/main/close").gameObject;
            init?.Invoke(g);
        });
        var list = UnityEngine.Object.FindObjectOfType<SceneGamePanelMananger>().gamePanels;
        while (list.Count < id) Panel<BaseGamePanel>("unused" + list.Count, list.Count);
        if (list.Count == id) list.Add(panel); else list[id] = panel;
        return panel;
    }

    public static T Panel<T>(int id, Action<T> init = null) where T : BaseGamePanel { return Panel("Game" + id, id, init); }

    /// <summary>The city's own audio data (its clips by field name) in place of the plain one.</summary>
    public static T Audio<T>(params string[] clips) where T : AudioDataSource
    {
        UnityEngine.Object.DestroyImmediate(Scene.Obj("Audio").GetComponent<AudioDataSource>());
        return Scene.Add<T>("Audio", a =>
        {
            a.clip_bg = new AudioClip { name = "clip_bg" };
            foreach (var c in clips) Scene.Set(a, c, new AudioClip { name = c });
        });
    }

    /// <summary>True when a GameConfig audio source last played the clip once.</summary>
    public static bool Played(string clip)
    {
        return GameObject.Find("GameConfig").GetComponents<AudioSource>().Any(a => a.lastOneShot != null && a.lastOneShot.name == clip);
    }

    /// <summary>The city's own AT manager T in place of the plain one, with its sprites.</summary>
    public static T AtMgr<T>() where T : ATBaseMananger
    {
        var old = LevelScene.AT;
        UnityEngine.Object.DestroyImmediate(old);
        return Scene.Add<T>("ATMgr", a => { a.sprite_Achieve = old.sprite_Achieve; a.sprite_HeadIcon = old.sprite_HeadIcon; });
    }

    /// <summary>A count-collect NPC task: accept, first item shows its count in the request, the rest complete it.</summary>
    public static void CountCollect<T>(string scene, int items, int first, string afterFirst) where T : AT_IssueTask
    {
        var t = Accepted<T>(scene, "T", 0, items);
        TapItems(t, first);
        Xunit.Assert.Contains(afterFirst, LevelScene.Said<ATTriggerChatModel>().Replace("\n ", "").Replace("\n", ""));
        TapItems(t, Enumerable.Range(0, items).Where(i => i != first).ToArray());
        Xunit.Assert.True(Reward(t));
    }

    /// <summary>The newest free bubble's text, line breaks dropped.</summary>
    public static string Bubble() { return LevelScene.Said<NormalChatModel>()?.Replace("\n", ""); }

    public static string PathOf(Component c)
    {
        var t = c.transform; var p = t.name;
        while ((t = t.parent) != null) p = t.name + "/" + p;
        return p;
    }

    public static Button Btn(string path) { return Scene.Add<Button>(path); }
    public static Button[] Buttons(string path, int n) { return Enumerable.Range(0, n).Select(i => Btn(path + "/b" + i)).ToArray(); }
    public static Text Txt(string path) { return Scene.Add<Text>(path); }
    public static Image Img(string path) { return Scene.Add<Image>(path); }
    public static GameObject[] Objs(string path, int n) { return Enumerable.Range(0, n).Select(i => Scene.Obj(path + i)).ToArray(); }
    public static bool On(GameObject g) { return g.activeSelf; }
    public static bool On(Component c) { return c.gameObject.activeSelf; }
    public static void Press(Component c, float wait = 0.1f) { EngineLoop.Click(c.gameObject); EngineLoop.Run(wait); }
}
