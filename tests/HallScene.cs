using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Builds the "HallRoom" scene's objects as the scene holds them, behind the start's checks: the
/// save and managers carried over from App, the hall service with its areas (city map, studio),
/// the player header, the sprite store, the red points and the window registry with its windows.
/// </summary>
public static class HallScene
{
    /// <summary>The server clock the start hands over (2023-11-15).</summary>
    public const long Now = 1700000000;
    public const string Root = "HallRoom";
    /// <summary>Redemption codes set in the settings window's inspector.</summary>
    public const string GoldCode = "code-gold", CloseAdCode = "code-closead", OpenAdCode = "code-openad";

    public static DataManager Save => DataManager.Instance;
    public static HallRoomBuilder Windows => HallRoomBuilder.instance;
    public static HallRoomService Hall => HallRoomService.Instance;
    /// <summary>The text of the hall's popup toast.</summary>
    public static string Toast => HallRoomBuilder.instance._tipsPopUpsWindow._infoContent.text;

    /// <summary>
    /// A fresh hall. <paramref name="save"/> edits the save before the hall starts;
    /// <paramref name="scene"/> may add or replace objects (e.g. a fuller window) before the first
    /// frame; <paramref name="frames"/> frames then run (1 = every Start has run).
    /// </summary>
    public static HallRoomService Build(Action<DataManager> save = null, Action<HallRoomService> scene = null,
        bool keepSave = false, long now = Now, int frames = 1)
    {
        Scene.Reset(Root, keepSave);
        var data = Scene.Save();
        Singleton<HallTimeService>.Instance.SetStartTime(now);
        save?.Invoke(data);
        Managers();

        Scene.Add<RedPointControl>(Root, r => r._redPoints = new List<RedPointServiceBase>
        {
            Ui<OrderRedPointService>(Root + "/Economic/_orderButton/red"),
            Ui<PurchasingRedPointService>(Root + "/Economic/_purchasingButton/red"),
            Ui<RecuitmentRedPointService>(Root + "/Economic/_recruitmentButton/red"),
        });
        Sprites();
        Scene.Add<HallRoomBuilder>(Root + "/Windows", b =>
        {
            b._tipsWindow = Window<TipsWindow>(Root + "/Windows/Tips", t =>
            {
                Scene.Obj(Root + "/Windows/Tips/_cancleBtnGameObject/txt").AddComponent<Text>();
                Scene.Obj(Root + "/Windows/Tips/_confirmButtonGameObject/txt").AddComponent<Text>();
            });
            b._tipsPopUpsWindow = Ui<TipsPopUpsWindow>(Root + "/Windows/TipsPopUps", w =>
            {
                w._windowAni = Ui<TipsPopUpsWindowAni>(Root + "/Windows/TipsPopUps", a =>
                {
                    a._mainTransform = w._mainObj.transform;
                    a._cavasGroup = w._mainObj.AddComponent<CanvasGroup>();
                });
                OwnCanvas(w);
            });
            b._orderWindow = Window<OrderWindow>(Root + "/Windows/Order");
            b._recruitmentWindow = Window<RecruitmentWindow_new>(Root + "/Windows/Recruitment");
            b._purchasingWindow = Window<PurchasingWindow>(Root + "/Windows/Purchasing", p =>
            {
                p._oneClickReceiptWindow = Window<OneClickReceiptWindow>(Root + "/Windows/Purchasing/Receipt");
                p._insufficientBackpackWindow = Window<InsufficientBackpackWindow>(Root + "/Windows/Purchasing/Backpack");
                p._puschasingStaffService = Window<PuschasingStaffService>(Root + "/Windows/Purchasing/Staff");
            });
            b._rewardWindow = Window<GetRewardWindow>(Root + "/Windows/Reward");
            b._settingWindow = Window<SettingWindow>(Root + "/Windows/Setting", s =>
            {
                s._addGold = GoldCode; s._closeAD = CloseAdCode; s._openAD = OpenAdCode;
                Button(Root + "/Windows/Setting/Cheat", s.Z_EnterCheatGame);
            });
            b._levelChooseWindow = Window<LevelChooseWindow>(Root + "/Windows/LevelChoose", w =>
            {
                string p = Root + "/Windows/LevelChoose";
                for (int i = 0; i < 8; i++) w.specialItem.Add(Ui<LevelChoose_SpecialCollectItem>(p + "/special" + i));
                for (int i = 0; i < 15; i++) w.souvenirItem.Add(Ui<LevelChoose_SouvenirItem>(p + "/souvenir" + i));
                w.infoWindow = Ui<CollectInfoTC_Hall>(p + "/CollectInfo");
                w.souWindow = Ui<SouInfoTC_Hall>(p + "/SouInfo");
                w._levelChooseWarehourseNoSpace = Ui<LevelChoose_WarehourseNoSpace>(p + "/NoSpace");
                w._wareHourseThreshold = 10;
                Button(p + "/Enter", w.BtnClick_EnterGame);
            });
        });

        var player = Ui<PlayerInfoService>(Root + "/Player", p =>
        {
            p._maxPSCount = 30; p._redundantTime = 300; p._psRareThreshold = 5; p._adReward = 10;
        });
        var service = Scene.Add<HallRoomService>(Root, h =>
        {
            Wire(h, Root);
            Ui<HallRoomAni>(Root, a => { a._moveTarget = Scene.Obj(Root + "/Areas").transform; a._endPos = new Vector3(-1080, 0, 0); });
            h._PlayerInfoService = player;
            h._HallRoomSprite = HallRoomSprite.Instance;
            h._HallRoomDargHelper = Ui<HallRoomDargHelper>(Root + "/Areas/Drag");
            h._EconomicAreaService = Ui<EconomicAreaService>(Root + "/Economic", e =>
                e._wareHourseWindow = Window<WareHourseWindow>(Root + "/Windows/WareHourse"));
            h._ChooseLevelsService = CityMap();
            h.signIn_Icon = Ui<DailySignInIcon>(Root + "/Areas/Choose/SignIn");
        });
        scene?.Invoke(service);
        Scene.Frames(frames);
        return service;
    }

    /// <summary>What the start leaves running: stats, ads (reward loaded), device id, scene loader, toasts.</summary>
    private static void Managers()
    {
        Scene.Add<StatisticsMgr>("Managers");
        Scene.Add<ADMgr>("Managers");
        Scene.Add<GameInit>("Managers");
        Scene.Add<SceneTranslation>("Managers");
        Scene.Obj("prefabs").SetActive(false);
        Scene.Add<Canvas>("prefabs/TipsCanvas");
        var fc = Scene.Obj("prefabs/TipsFc");
        Scene.Obj("prefabs/TipsFc/main").AddComponent<CanvasGroup>();
        Scene.Obj("prefabs/TipsFc/main/img").AddComponent<Image>();
        Scene.Obj("prefabs/TipsFc/main/img/txt").AddComponent<Text>();
        fc.AddComponent<TipsFcService>();
        Scene.Add<TipsMgr>("Managers", m => { m.tipsCanvasPref = Scene.Obj("prefabs/TipsCanvas"); m.tipsFcPref = fc; });
        ADMgr.Instance.LoadReward();
    }

    /// <summary>The sprite store with its five atlases packed (numbered sprites) and one big picture per city.</summary>
    private static void Sprites()
    {
        Scene.Add<HallRoomSprite>(Root + "/Sprites", s =>
        {
            s._Atlases = new List<SpriteAtlas>
            {
                Atlas("Altas_Specialty", 144, "_t_160"), Atlas("Altas_Souvenir", 270, "_s"), Atlas("Altas_Staff", 8, "_staff"),
                Atlas("Altas_OrderHead", 8, "_head"), Atlas("Altas_SouHead", 60, "_souhead"),
            };
            s.atlas_Specialty = new[] { s._Atlases[0] };
            s._cityBigSprites = new List<Sprite>();
            for (int i = 0; i < 19; i++) s._cityBigSprites.Add(new Sprite { name = "city" + i });
        });
    }

    private static SpriteAtlas Atlas(string name, int count, string suffix)
    {
        var atlas = new SpriteAtlas { name = name };
        for (int i = 0; i < count; i++) atlas.packed.Add(new Sprite { name = i + suffix });
        return atlas;
    }

    /// <summary>
    /// The city map: the scroll list with its first city module placed in the content, the module
    /// prefab (cities 1..n are made from it), clouds, background and canvas.
    /// </summary>
    private static ChooseLevelsService CityMap()
    {
        string p = Root + "/Areas/Choose";
        var content = Scene.Obj(p + "/Scroll/Content").transform;
        var helper = Ui<ChooseLevelSvrollViewHelper>(p + "/Helper", h =>
        {
            h._ScrollRect = Scene.Obj(p + "/Scroll").AddComponent<ScrollRect>();
            h._ScrollRect.content = (RectTransform)content;
            h._spadding = 20; h._levelModuleheight = 400; h._startSpadding = 50;
            h._canvasRactrna.sizeDelta = new Vector2(1080, 1920);
            h._cloudAni = Ui<ChooseLevelCloudAni>(p + "/Clouds");
        });
        return Ui<ChooseLevelsService>(p, c =>
        {
            c._LevelSvrollViewHelper = helper;
            helper._Choose = c;
            c._moudleParentTrna = content;
            c._firstModule = Module(p + "/Scroll/Content/City0", helper);
            c._cityModuleObj = Module("prefabs/CityModule", null);
        });
    }

    /// <summary>A city module as its prefab holds it: lock/unlock/not-open views, 3 box states, 2 purchasing states, downloader.</summary>
    public static LevleModuelService Module(string path, ChooseLevelSvrollViewHelper helper)
    {
        return Ui<LevleModuelService>(path, m =>
        {
            m._Helper = helper;
            m._maxValueOpenPurchasing = 300;
            for (int i = 0; i < 3; i++)
            {
                m._boxSatate.Add(Scene.Obj(path + "/box" + i));
                m._boxInfoState.Add(Scene.Obj(path + "/boxInfo" + i));
            }
            for (int i = 0; i < 2; i++) m._openPurchasingState.Add(Scene.Obj(path + "/purchasing" + i));
            m._DownLoader = Ui<LevleAssetDownLoader>(path + "/DownLoader", d => d._module = m);
        });
    }

    /// <summary>A button at the path whose onClick runs the action (a listener set in the editor).</summary>
    public static Button Button(string path, UnityEngine.Events.UnityAction action)
    {
        var b = Scene.Obj(path).GetComponent<Button>() ?? Scene.Obj(path).AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    /// <summary>
    /// Adds T at the path and, as the prefab would, gives each empty engine-typed inspector field
    /// (GameObject, Transform, Text, Image, Button, ...) a child named after the field, and each
    /// unset list an empty one (Unity's serializer never leaves a list null).
    /// </summary>
    public static T Ui<T>(string path, Action<T> init = null) where T : Component
    {
        return Scene.Add<T>(path, c => { Wire(c, path); init?.Invoke(c); });
    }

    /// <summary>A hall window of type T with its plain window animation and wired fields.</summary>
    public static T Window<T>(string path, Action<T> init = null) where T : HallWindowBase
    {
        return Ui<T>(path, w => { w._windowAni = w.gameObject.AddComponent<HallWindowAni>(); OwnCanvas(w); init?.Invoke(w); });
    }

    /// <summary>The window's own canvas, listed in _AllCanvas and off (the scene holds windows closed).</summary>
    private static void OwnCanvas(HallWindowBase w)
    {
        var canvas = w.gameObject.AddComponent<Canvas>();
        canvas.enabled = false;
        w._AllCanvas.Add(canvas);
    }

    /// <summary>Whether the window is showing (its canvas is on).</summary>
    public static bool Shown(HallWindowBase w) => w._AllCanvas[0].enabled;

    private static void Wire(Component c, string path)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                var ft = f.FieldType;
                if (f.GetValue(c) == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(ft));
                    continue;
                }
                if (ft.Namespace == null || !ft.Namespace.StartsWith("UnityEngine")) continue;
                if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                if ((UnityEngine.Object)f.GetValue(c) != null) continue;
                var go = Scene.Obj(path + "/" + f.Name);
                object v = ft == typeof(GameObject) ? go
                    : typeof(Transform).IsAssignableFrom(ft) ? go.transform
                    : (go.GetComponent(ft) ?? go.AddComponent(ft));
                f.SetValue(c, v);
            }
    }
}
