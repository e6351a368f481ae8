/*
 * Runs the App scene's start-up, content check, loading screen, audio, ads, statistics, cheat and
 * debug components through xUnit facts, and asserts on what each one leaves behind. Every fact
 * begins with App or Scene.Reset, which rebuilds the scene and optionally keeps the save. Helpers
 * then advance frames in real time, read and answer the message box, capture console output and
 * invoke non-public methods. Facts that change process-wide state, such as internet reachability,
 * the GAME_CONTENT_PATH variable or NewGuideMgr's static instance, put it back in finally blocks
 * so that later facts start from the defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using lightSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The App scene as the start builds it, its version check, and the flows the check hands on to.</summary>
public class StartTests
{
    /// <summary>A new run in the App scene, the version check pointed at the given server (the stand-in by default).</summary>
    private static GameInfoCheck App(string versionServer = null, bool keepSave = false)
    {
        // Passing keepSave through lets a fact write save values in one run and read them back in
        // the next, as the audio and content-update facts do.
        Scene.Reset(keepSave: keepSave);
        // A null server falls back to AppScene.VersionServer, so only the facts about unreachable
        // or file-based servers pass one.
        AppScene.Build(versionServer ?? AppScene.VersionServer);
        // Frames are advanced before the lookup so the freshly built objects have run before the
        // caller touches them.
        Scene.Frames();
        return UnityEngine.Object.FindObjectOfType<GameInfoCheck>();
    }

    /// <summary>Frames until the condition holds, waiting in real time for transfers (at most 5 s).</summary>
    private static bool Until(Func<bool> done)
    {
        var watch = Stopwatch.StartNew();
        // The loop ends when the condition holds or after 5000 ms. The 2 ms sleep gives real time
        // to network and file transfers, which advancing frames alone does not.
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            Scene.Frames();
            System.Threading.Thread.Sleep(2);
        }
        // The condition is checked once more so that one met right at the deadline still counts. A
        // timeout returns false, which the callers assert on.
        return done();
    }

    private static string Dialog()
    {
        // The lambda returns a GameObject, which Unity converts to true only while the object
        // exists. Dialog returns null when no box appears within 5 s, so equality asserts then
        // fail on null. The second Find is needed because Until reports only a bool.
        return Until(() => GameObject.Find("MessageBox/Text")) ? GameObject.Find("MessageBox/Text").GetComponent<Text>().text : null;
    }

    /// <summary>Answers the open dialog; its box goes at the end of the frame.</summary>
    private static void Answer(string button)
    {
        // Click reports whether it hit something, so a missing button fails here rather than at a
        // later assert.
        Assert.True(EngineLoop.Click("MessageBox/" + button));
        // Without this frame, a following Dialog call could still find the box just answered
        // instead of a new one.
        Scene.Frames();
    }

    /// <summary>What the run logs while the action and the frames after it run.</summary>
    private static string Log(Action action, float seconds = 0, string waitFor = null)
    {
        // Console output is swapped for a StringWriter, and the finally restores the old writer
        // even when the action or the run throws. With waitFor, polling continues for up to 5 s
        // until that text has been logged.
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); EngineLoop.Run(seconds); if (waitFor != null) Until(() => text.ToString().Contains(waitFor)); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }

    private static void Call(object target, string method)
    {
        // If no non-public instance method has that name, GetMethod returns null and the Invoke
        // call throws.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
    }

    [Fact]
    public void StartButtonEndsInTheVersionRefusalAndItsAnswerQuits()
    {
        App();
        // Clicking start hides the button and shows the slider. The default server's answer then
        // yields the expired-version dialog for 1.0.0, with the view showing the version error and
        // an empty slider.
        Assert.True(EngineLoop.Click("GameInfoCheck/StartButton"));
        Assert.Null(GameObject.Find("GameInfoCheck/StartButton"));
        Assert.NotNull(GameObject.Find("GameInfoCheck/Slider"));
        Assert.StartsWith("此版本已经过期！(版本号：1.0.0）", Dialog());
        var view = UnityEngine.Object.FindObjectOfType<UpdaterView>();
        Assert.Equal(("版本错误。", 0f), (view._text.text, view._slider.value));
        Assert.Equal("HallRoom", Scene.Get(UnityEngine.Object.FindObjectOfType<AssetUpdater>(), "gameScene"));
        // Answering OK on the refusal requests quit, but the App scene stays active.
        Answer("OK");
        Assert.True(EngineLoop.QuitRequested);
        Assert.Equal("App", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnreachableServerGivesTheNetworkFaultDialogWhoseRetryAsksAgain()
    {
        // Nothing listens on loopback port 1, so the version request fails and the network-fault
        // dialog opens.
        App("http://127.0.0.1:1/");
        EngineLoop.Click("GameInfoCheck/StartButton");
        Assert.Equal("找不到网络，请确保手机已经联网", Dialog());
        // OK acts as retry: the box closes, the request is made again and fails the same way, so
        // the same dialog returns without a quit.
        Answer("OK");
        Assert.Null(GameObject.Find("MessageBox"));
        Assert.Equal("找不到网络，请确保手机已经联网", Dialog());
        Assert.False(EngineLoop.QuitRequested);
        Answer("No");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void MissingVersionFileOrAServerNoteStillRefuses()
    {
        // Each run gets its own temp folder, so runs cannot see each other's version files.
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // The trailing slash makes the file URI a folder, so the check looks for its version file
        // inside it. The empty folder yields the missing-version message.
        App(new Uri(dir + "/").AbsoluteUri);
        EngineLoop.Click("GameInfoCheck/StartButton");
        Assert.StartsWith("未找到版本信息", Dialog());
        Answer("OK");
        Assert.True(EngineLoop.QuitRequested);

        // A debug/windows entry with isCanPlay false refuses play, and its LimitInfo text becomes
        // the dialog text unchanged.
        File.WriteAllText(Path.Combine(dir, "1.0.0.json"), "{\"debug\":{\"windows\":{\"isCanPlay\":false,\"LimitInfo\":\"停服维护中\"}}}");
        App(new Uri(dir + "/").AbsoluteUri);
        EngineLoop.Click("GameInfoCheck/StartButton");
        Assert.Equal("停服维护中", Dialog());
        Answer("No");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void SingleFlowLoadsTheSaveAndTheContentCheckAsksForTheHall()
    {
        var check = App();
        var data = MonoSingleton<DataManager>.Instance;
        // Gold is set to 120 before EngineLoop.Pause(true) and zeroed after it. SingleFlow
        // bringing back 120 shows that it read the saved value rather than keeping the in-memory
        // one.
        data.localSaveStruct.PlayerDataAsset.GoldCount = 120;
        EngineLoop.Pause(true);
        data.localSaveStruct.PlayerDataAsset.GoldCount = 0;
        check.GameInfo.downLoadUrl = "http://cdn.example/";
        string asked = null;
        // The handler records the URL that SingleFlow passes on, which must be
        // GameInfo.downLoadUrl, the same value that lands in AssetUpdateCheck.remoteUrl.
        check.onResourcemonitoring += url => asked = url;

        Call(check, "SingleFlow");
        Assert.Equal(120, data.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.Equal("http://cdn.example/", asked);
        Assert.Equal("http://cdn.example/", AssetUpdateCheck.remoteUrl);
        // After SingleFlow the run reaches the loading scene with city config loaded, LoadName set
        // to HallRoom and the SceneTranslation singleton present.
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "loading"));
        Assert.NotEmpty(MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>()._cityCfgs);
        Assert.Equal("HallRoom", PlayerPrefs.GetString("LoadName"));
        Assert.True(MonoSingleton<SceneTranslation>.Instance);
    }

    [Fact]
    public void LosingTheNetworkDuringTheContentCheckAsksAndItsReturnChecksAgain()
    {
        var check = App();
        try
        {
            // Before the content check has started, losing or regaining the network opens no box.
            Application.internetReachability = NetworkReachability.NotReachable;
            Scene.Frames();
            Assert.Null(GameObject.Find("MessageBox"));
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Scene.Frames();
            Assert.Null(GameObject.Find("MessageBox"));
            // Starting the content check by hand with an empty URL is what makes a later loss of
            // network raise the dialog.
            check.onResourcemonitoring("");
            Application.internetReachability = NetworkReachability.NotReachable;
            Scene.Frames();
            Assert.Equal("找不到网络，请确保手机已经联网", Dialog());
            // Regaining a network closes the box within two frames, and the check carries on to
            // the loading scene without quitting.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Scene.Frames(2);
            Assert.Null(GameObject.Find("MessageBox"));
            Assert.True(Until(() => SceneManager.GetActiveScene().name == "loading"));
            Assert.False(EngineLoop.QuitRequested);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    [Fact]
    public void ContentUpdateAsksDownloadsWithProgressAndEntersTheHallOrQuitsOrFailsOffline()
    {
        var remote = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // The content folder holds one 100-byte bundle under Local, so the update dialog reports
        // 100B. GAME_CONTENT_PATH points the content check at that folder.
        Directory.CreateDirectory(Path.Combine(remote, "Local"));
        File.WriteAllBytes(Path.Combine(remote, "Local", "a.bundle"), new byte[100]);
        Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", remote);
        // Each call starts a fresh run, triggers the content check directly and returns the
        // updater view for progress asserts.
        UpdaterView Check(bool keepSave = false)
        {
            App(keepSave: keepSave).onResourcemonitoring("");
            return UnityEngine.Object.FindObjectOfType<UpdaterView>();
        }
        try
        {
            var view = Check();
            Assert.Equal("发现内容更新，总计需要下载 100B 内容", Dialog());
            Answer("OK");
            // Half the bytes fetched shows as 50% in the text and 0.5 on the slider, compared to
            // two decimal places.
            Assert.True(Until(() => view._text.text == "更新资源中50%"));
            Assert.Equal(0.5f, view._slider.value, 2);
            // Switching to the carrier network mid-download is captured in the log. The asserts
            // below show it neither opens a dialog nor starts a second check.
            var again = Log(() => { Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork; Until(() => SceneManager.GetActiveScene().name == "loading"); Scene.Frames(5); });
            Assert.DoesNotContain("[MessageBox]", again);   // no second check while this one runs
            Assert.DoesNotContain("没有资源进行更新", again);
            Assert.True(Until(() => SceneManager.GetActiveScene().name == "loading"));
            Assert.Equal("准备进入场景！", view._text.text);
            Assert.Equal(1f, view._slider.value);
            // With the save kept, the bundle is already downloaded, so the run goes straight to
            // loading with no dialog.
            Check(keepSave: true);                  // downloaded: nothing left to ask about
            Assert.True(Until(() => SceneManager.GetActiveScene().name == "loading"));

            // A run without the kept save asks again, and No on the update dialog requests quit.
            Check();
            Dialog();
            Answer("No");
            Assert.True(EngineLoop.QuitRequested);

            view = Check();
            Dialog();
            // Going offline after the dialog opens but before OK makes the download itself fail.
            // The view shows the fault text and the App scene stays active.
            UnityEngine.AddressableAssets.Addressables.Offline = true;
            Answer("OK");
            Assert.True(Until(() => view._text.text == "下载故障，请重启游戏或者联系技术支持！"));
            Assert.Equal("App", SceneManager.GetActiveScene().name);
        }
        finally
        {
            // Clearing the variable and reachability here keeps later facts on the default content
            // source and network.
            Environment.SetEnvironmentVariable("GAME_CONTENT_PATH", null);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Directory.Delete(remote, true);
        }
    }

    /// <summary>The loading scene's LoadScene component as the editor wires it.</summary>
    private static LoadScene Loading()
    {
        // With a single tip string the displayed tip is known, so the fact can compare it exactly.
        return Scene.Add<LoadScene>("Canvas", l =>
        {
            l._Slider = Scene.Obj("Canvas/Slider").AddComponent<Slider>();
            l.tipsTex = Scene.Obj("Canvas/Tips").AddComponent<Text>();
            l.tipStrs = new[] { "多看看地图" };
        });
    }

    [Fact]
    public void LoadingScreenStampsTheTimeAndLoadsTheNamedSceneBehindTheCover()
    {
        App();
        // The start time given to HallTimeService is the value the loading screen later writes
        // into the save's PlayerBasicDataAsset.Time.
        Singleton<HallTimeService>.Instance.SetStartTime(1700000000);
        MonoSingleton<SceneTranslation>.Instance.LoadScene("HallRoom");
        Scene.Frames();
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        var save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        // With no sendPlayerDataURL configured, one second of loading logs the no-send message and
        // the scene is still loading.
        string log = Log(() => Loading(), 1f);
        Assert.Contains("无数据发送URL不发送数据！", log);
        Assert.Equal(1700000000, save.PlayerBasicDataAsset.Time);
        Assert.Equal("Tips: 多看看地图", GameObject.Find("Canvas/Tips").GetComponent<Text>().text);
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        // After a further 1.5 s the hall is active behind a fully opaque cover, and after another
        // 2 s the cover has faded to zero alpha.
        EngineLoop.Run(1.5f);
        Assert.Equal("HallRoom", SceneManager.GetActiveScene().name);
        Assert.True(MonoSingleton<SceneTranslation>.Instance._gaosImg.color.a > 0.99f);
        EngineLoop.Run(2f);
        Assert.Equal(0f, MonoSingleton<SceneTranslation>.Instance._gaosImg.color.a);
        Assert.True(MonoSingleton<ADMgr>.Instance.JudgeIsAdReady());

        // Setting a send URL, even an unreachable one, switches the next load to the data-sent
        // message.
        MonoSingleton<GameConfig>.Instance.GetGameInfo().sendPlayerDataURL = "http://127.0.0.1:1/";
        MonoSingleton<SceneTranslation>.Instance.LoadScene("HallRoom");
        Scene.Frames();
        Assert.Contains("数据发送！", Log(() => Loading()));
    }

    [Fact]
    public void DuringTheGuideTheLoadGoesToNewGuideThenDH()
    {
        App();
        // The inactive Guide object is kept across scene loads and registered as NewGuideMgr's
        // static instance, which sends the load elsewhere than the hall.
        var guide = Scene.Obj("Guide");
        guide.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(guide);
        Scene.Static(typeof(NewGuideMgr), "instance", guide.AddComponent<NewGuideMgr>());
        try
        {
            var flags = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
            // The first pass is expected to end in NewGuide. Setting isFirstEnterNewScene
            // afterwards makes the second pass end in DH.
            foreach (var expected in new[] { "NewGuide", "DH" })
            {
                MonoSingleton<SceneTranslation>.Instance.LoadScene("HallRoom");
                Scene.Frames();
                Loading();
                EngineLoop.Run(3f);
                Assert.Equal(expected, SceneManager.GetActiveScene().name);
                flags.isFirstEnterNewScene = true;
            }
        }
        finally { Scene.Static(typeof(NewGuideMgr), "instance", null); }
    }

    [Fact]
    public void MusicAndEffectsPlayOnTheGameConfigSourcesAtTheSavedVolumes()
    {
        App();
        var hall = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        // The volumes are written, persisted by the pause and read by a new run that keeps the
        // save.
        hall.VolumeSize = 0.3f;
        hall.SoundSize = 0.6f;
        EngineLoop.Pause(true);
        App(keepSave: true);
        var sources = MonoSingleton<GameConfig>.Instance.GetComponents<AudioSource>();
        var audio = Singleton<AudioSourceManager>.Instance;

        audio.PlayHallRoomBg();
        Scene.Frames(2);
        // Source 0 carries looping background music at the saved music volume, source 1 plays
        // button one-shots at the effects volume, and source 2 plays the non-looping roll sound.
        Assert.Equal("BGM_HallRoom", sources[0].clip.name);
        Assert.True(sources[0].isPlaying && sources[0].loop);
        Assert.Equal(0.3f, sources[0].volume);
        audio.PlayLoadingBg();
        Scene.Frames(2);
        Assert.Equal("BGM_Loading", sources[0].clip.name);
        // PlayLevelBg swaps the clip with no frames in between, and StopBg stops playback at once.
        audio.PlayLevelBg(new AudioClip { name = "clip_bg" });
        Assert.Equal("clip_bg", sources[0].clip.name);
        audio.StopBg();
        Assert.False(sources[0].isPlaying);

        audio.PlayButtonAudioClip();
        Scene.Frames(2);
        Assert.Equal("Audio_Button", sources[1].lastOneShot.name);
        Assert.Equal(0.6f, sources[1].volume);
        audio.PlayRollAudio();
        Scene.Frames(2);
        Assert.Equal("Audio_SignIn_Roll", sources[2].clip.name);
        Assert.False(sources[2].loop);
    }

    [Fact]
    public void RewardedAdCallsBackWithTheSdksResult()
    {
        App();
        var ads = MonoSingleton<ADMgr>.Instance;
        var save = MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset;
        // The reward is loaded over two frames first. PlayAD then reports true within three
        // frames, and today's ad count becomes 1.
        ads.LoadReward();
        Scene.Frames(2);
        bool? result = null;
        ads.PlayAD(r => result = r, NPCADTpyes.AddPS, 5);
        Scene.Frames(3);
        Assert.True(result);
        Assert.Equal(1, save.GetTodaySeeAdCount());
    }

    [Fact]
    public void AdFailsOnAnSdkErrorOrPastTheDailyLimitAndIsSkippedWhenOff()
    {
        App();
        var ads = MonoSingleton<ADMgr>.Instance;
        bool? result = null;
        // With no reward loaded, PlayAD reports false before any frame runs.
        ads.PlayAD(r => result = r, NPCADTpyes.AddPS, 5);
        Assert.False(result);
        Scene.Frames(2);
        // FailNextShow makes the next show fail. The callback gets false and today's count stays
        // 0.
        AbsMediationAdService.FailNextShow = true;
        result = null;
        ads.PlayAD(r => result = r, NPCADTpyes.AddPS, 5);
        Scene.Frames(3);
        Assert.False(result);
        Assert.Equal(0, MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetTodaySeeAdCount());

        // A limit of 1 with one ad already seen refuses at once.
        ads.maxDailyAdSeeCount = 1;
        MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(1);
        Scene.Frames(3);
        result = null;
        ads.PlayAD(r => result = r, NPCADTpyes.AddPS, 5);
        Assert.False(result);
        // Once isShowAd is true, PlayAD reports true at once, even past the limit.
        ads.isShowAd = true;
        ads.PlayAD(r => result = r, NPCADTpyes.AddPS, 5);
        Assert.True(result);
    }

    [Fact]
    public void StatisticsSendTheCollectedEventsOnlyWhenAnAddressIsSet()
    {
        App();
        var stats = MonoSingleton<StatisticsMgr>.Instance;
        // Two events reach onceSendPointCount, yet nothing is sent while no address is set.
        stats.onceSendPointCount = 2;
        Assert.DoesNotContain("埋点发送失败", Log(() => { stats.SetEvent("a"); stats.SetEvent("b"); }, 0.5f));
        stats.isOpenSelfCount = true;
        stats.URL = "http://127.0.0.1:1/";
        // With counting on and an unreachable URL, event c is logged, and the capture waits up to
        // 5 s for the failure.
        string log = Log(() => stats.SetEvent("c"), 0, "埋点发送失败");
        Assert.Contains("埋点：c", log);
        Assert.Contains("埋点发送失败", log);
        // A single further event brings no failure within half a second.
        Assert.DoesNotContain("埋点发送失败", Log(() => stats.SetEvent("d"), 0.5f));
    }

    private static InputField Field(string path, string text)
    {
        var field = Scene.Obj(path).AddComponent<InputField>();
        field.text = text;
        return field;
    }

    [Fact]
    public void CheatButtonsChangeTheSave()
    {
        App();
        MonoSingleton<CFGMananger>.Instance.SetWCFGDataAsset(Resources.Load<WCFGDataAsset>("DataConfig"));
        Scene.Tips();
        var cheat = Scene.Add<Cheat>("Cheat", c =>
        {
            c.inputGold = Field("Cheat/Gold", "500");
            c.input_Stre = Field("Cheat/Stre", "8");
            // The index 2N+3, where N is SouvenirCountPerCity, is expected to mark level 2's slot
            // 3 and leave slot 4 unmarked.
            c.input_Sou = Field("Cheat/Sou", (2 * HCUtils.SouvenirCountPerCity + 3).ToString());
            c.toggle = Scene.Obj("Cheat/SouOn").AddComponent<Toggle>();
            c.toggle.isOn = true;
            c.input_SouCity = Field("Cheat/SouCity", "3");
            c.toggleCity = Scene.Obj("Cheat/CityOn").AddComponent<Toggle>();
            c.toggleCity.isOn = true;
            c.input_CollectID = Field("Cheat/CollectID", "5");
            c.input_CollectCount = Field("Cheat/CollectCount", "4");
            c.input_changeGlod = Field("Cheat/ChangeGold", "-100");
        });
        var save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        // Today's ad count starts at 3 so the flash button can be seen resetting it to 0.
        save.PersistenceDataAsset.SetTodaySeeAdCount(3);
        foreach (var button in new UnityEngine.Events.UnityAction[] { cheat.Z1_BtnCLick_GoldCHnage, cheat.Z2_BtnCLick_StreChange,
                     cheat.Z3_ChangeSouSingle, cheat.Z4_ChangeSouCity, cheat.Z5_AddCollectCount, cheat.Z6_FlashAdCOunt, cheat.Z7_ChangeGold })
        {
            // Each button is named after its handler and clicked in order. Gold is first set to
            // 500 and then changed by -100, which gives 400 and the tip text.
            var go = Scene.Obj("Cheat/Buttons/" + button.Method.Name);
            go.AddComponent<Button>().onClick.AddListener(button);
            Assert.True(EngineLoop.Click(go));
        }
        Assert.Equal(400, save.PlayerDataAsset.GoldCount);
        Assert.Equal(8, save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.True(save.LevelDataAsset.GetLevelDataForID(2).SouvenirIsGet[3]);
        Assert.False(save.LevelDataAsset.GetLevelDataForID(2).SouvenirIsGet[4]);
        Assert.All(save.LevelDataAsset.GetLevelDataForID(3).SouvenirIsGet, Assert.True);
        Assert.Equal(4, save.WareHourseDataAsset.GetItemCount(5));
        Assert.Equal(0, save.PersistenceDataAsset.GetTodaySeeAdCount());
        // Running 1.2 s gives the tips service time to show the gold-change message.
        EngineLoop.Run(1.2f);
        Assert.StartsWith("修改-100,修改后金币为400", UnityEngine.Object.FindObjectOfType<TipsFcService>().GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void OlderVersionGateRefusesTheSameWay()
    {
        App();
        // LimitGame, pointed at the same version server, refuses with its own expired text, and OK
        // requests quit.
        var gate = Scene.Add<LimitGame>("LimitGame", l => l.CheckUrl = AppScene.VersionServer);
        gate.Btn_ClickGame();
        Assert.Equal("此版本已经过期！请到商店下载最新的版本进行游戏！", Dialog());
        Assert.Null(GameObject.Find("GameInfoCheck/StartButton"));
        Answer("OK");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void DebugOverlayAndAdBoardsRunTheirFrames()
    {
        Scene.Reset();
        var fps = Scene.Add<FrameRecordService>("Debug");
        var rom = Scene.Add<RomRecordService>("Debug", r => r._FrameRecordService = fps);
        var ads = new SpriteRenderer[3];
        var bamboo = new SpriteRenderer[2];
        for (int i = 0; i < 3; i++) ads[i] = Scene.Obj("Board/Ad" + i).AddComponent<SpriteRenderer>();
        for (int i = 0; i < 2; i++) bamboo[i] = Scene.Obj("Board/Bamboo" + i).AddComponent<SpriteRenderer>();
        // MoveAds rotates three ads and two bamboo sprites with a 1 s interval and a 0.5 s fade.
        // The asserts record the sprite states after 1.7 s of frames.
        Scene.Add<MoveAds>("Board", m => { m.ads = ads; m.twoBamboo = bamboo; m.timer_CD = 1; m.dofadeTimer = 0.5f; });
        EngineLoop.Run(1.7f);
        // At the engine loop's frame rate the overlay shows 30 FPS, a non-empty memory text and
        // the ads-off status.
        Assert.Equal("FPS:30", fps.strFPSValue);
        Assert.NotEmpty((string)Scene.Get(rom, "m_monoSystemMemorySizeText"));
        Assert.Equal("广告状态：关", Scene.Get(rom, "_adStateinfo"));

        Assert.False(ads[2].gameObject.activeSelf);
        Assert.True(ads[0].gameObject.activeSelf && bamboo[0].gameObject.activeSelf);
        Assert.Equal(new[] { 13, 15 }, new[] { ads[0].sortingOrder, ads[1].sortingOrder });
        Assert.Equal(16, bamboo[1].sortingOrder);
        Assert.Equal(-5, ads[1].transform.localPosition.z);
        Assert.Equal(Color.white, ads[0].color);
    }
}
