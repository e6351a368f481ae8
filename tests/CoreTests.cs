using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenvaDex.Union;
using lightSDK;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void ClockRunsFromTheServerStampAndComparesDays()
    {
        Scene.Reset();
        var clock = Singleton<HallTimeService>.Instance;
        clock.SetStartTime(1700000000);
        // Two seconds of loop time move the clock on from the stamp it was given, so 1700000000
        // reads back as 1700000002.
        EngineLoop.Run(2f);
        Assert.Equal(1700000002, clock.GetCurTimeStamp());
        Assert.Equal(new System.DateTime(2023, 11, 15, 6, 13, 22), clock.ConvertLong2Datetime(1700000002));
        Assert.True(clock.Comparetimestamp(5, 5));
        Assert.Equal(System.TimeSpan.FromSeconds(60), clock.GetTwoTimestampTime(0, 60));
        long midnight = 57600;
        // With the given midnight, stamps one second short of two days apart are asserted false,
        // and exactly 86400 * 2 seconds apart are asserted true.
        Assert.False(clock.JudgeIsIntervalOneDay(midnight + 10, midnight + 86400 * 2 - 1));
        Assert.True(clock.JudgeIsIntervalOneDay(midnight + 10, midnight + 86400 * 2));
        Assert.Equal("01:02:05", clock.GetTimeForSencend_H(3725));
        Assert.Equal("7秒", clock.GetTimeForSencend_S(7));
    }

    [Fact]
    public void GameConfigAppliesSettingsAndPauses()
    {
        Scene.Reset();
        var config = Scene.Add<GameConfig>("GameConfig");
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // A negative speed is asserted to clamp timeScale to 0. Pausing twice and then resuming
        // must still restore 1.5, so a repeated pause may not lose the speed saved before it.
        config.GameSpeed = -2;
        Assert.Equal(0, Time.timeScale);
        config.GameSpeed = 1.5f;
        config.PauseGame();
        config.PauseGame();
        Assert.True(config.IsGamePased);
        config.ResumeGame();
        Assert.Equal(1.5f, Time.timeScale);
        config.RuningFrame = 60;
        Assert.Equal(60, Application.targetFrameRate);

        // GameConfig is asserted to still exist after another scene loads and a frame runs.
        UnityEngine.SceneManagement.SceneManager.LoadScene("HallRoom");
        Scene.Frames();
        Assert.True(MonoSingleton<GameConfig>.Instance);
    }

    public class Element : PoolCaCheElement { }

    [Fact]
    public void PoolReusesPushedElementsAndDestroysPastItsMax()
    {
        Scene.Reset();
        var prefabHolder = Scene.Obj("prefabs");
        // The prefab sits under an inactive holder, so it is never active in the scene itself.
        prefabHolder.SetActive(false);
        var prefab = Scene.Add<Element>("prefabs/Chat").gameObject;
        // With poolMaxCount 1, a second push is over the limit. That element is destroyed after a
        // frame, as the b checks below assert.
        var pool = Scene.Add<PoolCaCheObj>("Pool", p => { p.prefab = prefab; p.componetName = "Element"; p.poolMaxCount = 1; });
        var a = pool.Get<Element>(pool.transform);
        var b = pool.Get<Element>(pool.transform);
        Assert.NotSame(a, b);
        // Pushing the same element twice must leave one pool entry, not two.
        a.InPool();
        a.InPool();
        Assert.Single(pool.Pool);
        Assert.False(a.gameObject.activeSelf);
        b.InPool();
        Scene.Frames();
        Assert.False(b);
        Assert.Same(a, pool.Get<Element>(Vector3.one, pool.transform));
        Assert.True(a.gameObject.activeSelf);
        Assert.Equal(Vector3.one, a.transform.localPosition);

        // A delayed push leaves the pool empty until the delay ends; 0.6 seconds of loop time
        // passes the 0.5 second delay.
        a.InPool(0.5f);
        Assert.Empty(pool.Pool);
        EngineLoop.Run(0.6f);
        Assert.Single(pool.Pool);
    }

    [Fact]
    public void LevelSoundBankFindsClipsByFieldName()
    {
        Scene.Reset();
        // Clips are looked up by the field's name as a string after Init; an unknown name yields
        // null.
        var bank = Scene.Add<AudioDataSource_TT>("Audio", b => b.clip_bg = new AudioClip { name = "bg" });
        bank.Init();
        Assert.Equal("bg", bank.GetClip("clip_bg").name);
        Assert.Null(bank.GetClip("clip_none"));
    }

    [Fact]
    public async Task RandomDrawsWithoutRepeatsEndAtTheDistinctValuesLeft()
    {
        // The draws run on a worker task with a 5 second limit, so a draw that never ends fails
        // the test instead of hanging it. Each call asks for 3 values, but only 1 and 2 are left
        // to draw, so both results must be exactly 1 and 2.
        var draws = Task.Run(() => new[]
        {
            FenvaDexCommon.RadomRemoveBackNew(new List<int> { 1, 1, 2, 3 }, 3, new List<int> { 3 }, false, false),
            FenvaDexCommon.RadomRemoveBackNewForGL(new List<int> { 1, 2 }, 3, null, new List<int> { 1, 1 }, false, false),
        });
        Assert.Same(draws, await Task.WhenAny(draws, Task.Delay(5000)));
        foreach (var drawn in await draws) Assert.Equal(new[] { 1, 2 }, drawn.OrderBy(x => x));
    }

    [Fact]
    public void AdDemosRefuseAShowBeforeALoad()
    {
        Scene.Reset();
        Demo_BannerAd.Instance.FunctionDispatch("show_banner_ad");
        Assert.Equal("请先加载广告", MonoSingletonBase<ToastManager>.Instance.LastToast);
        Demo_BannerAd.Instance.FunctionDispatch("load_banner_ad");
        Demo_BannerAd.Instance.FunctionDispatch("load_banner_ad");
        Assert.Equal("广告正在加载中...", MonoSingletonBase<ToastManager>.Instance.LastToast);
        // Loads answer one frame later through the stub's update hook. After two frames the banner
        // counts as loaded, and a third load gets the already-loaded toast.
        Scene.Frames(2);
        Demo_BannerAd.Instance.FunctionDispatch("load_banner_ad");
        Assert.Equal("广告已经加载", MonoSingletonBase<ToastManager>.Instance.LastToast);

        Demo_FullScreenVideoAd.Instance.FunctionDispatch("show_full_screen_ad");
        Assert.Equal("请先加载广告", MonoSingletonBase<ToastManager>.Instance.LastToast);
        Demo_FullScreenVideoAd.Instance.FunctionDispatch("load_full_screen_ad_v");
        Scene.Frames(2);
        Demo_FullScreenVideoAd.Instance.FunctionDispatch("show_full_screen_ad");
        // The show plays on the next frame through show, complete and closed, so the closed
        // callback sets the last toast.
        Scene.Frames(2);
        Assert.Equal("onFullVideoAdClosed", MonoSingletonBase<ToastManager>.Instance.LastToast);

        Demo_RewardVideoAd.Instance.FunctionDispatch("show_reward_ad");
        Assert.False(Demo_RewardVideoAd.Instance.JudgeRewardAdIsCanPlay());
        Demo_RewardVideoAd.Instance.FunctionDispatch("load_reward_ad_h");
        Assert.False(Demo_RewardVideoAd.Instance.JudgeRewardAdIsCanPlay());
        // The reward ad is playable only once its load and cached callbacks have arrived.
        Scene.Frames(2);
        Assert.True(Demo_RewardVideoAd.Instance.JudgeRewardAdIsCanPlay());
    }
}
