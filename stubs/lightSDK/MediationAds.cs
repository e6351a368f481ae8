// Stand-in for the LightGame mediation ad SDK (namespace lightSDK) that the ad demos in
// src/FenvaDex/Union use: the SDK entry, the mediation ad service with its static load callbacks,
// the banner / full-screen / rewarded ad objects with their static interaction callbacks, and the
// load request DTOs. Plain but working: a load answers on the next frame of the stand-in loop with
// the Load callback, then the Cached one; a shown ad plays to its end on the next frame.
using System;
using UnityEngine;

namespace lightSDK
{
    public class LightGameSdkHelper
    {
        /// <summary>The SDK entry.</summary>
        public static LightGameSdkHelper LightGameSDK { get; } = new LightGameSdkHelper();
        private readonly AbsMediationAdService service = new AbsMediationAdService();
        public AbsMediationAdService GetMediationAdService() { return service; }
    }

    public class AbsMediationAdService
    {
        public static Action<int, string> Mediation_BannerAd_OnError;
        public static Action<AbsMediationBannerAd> Mediation_Banner_OnBannerAdLoad;
        public static Action<int, string> Mediation_FullScreenVideoAd_OnError;
        public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad;
        public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached;
        public static Action<int, string> Mediation_RewardVideoAd_OnError;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdLoad;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;

        /// <summary>For tests only: when set, the next load of any kind fails with this message
        /// (and LoadFailCode) through its OnError callback. Cleared by that load and by EngineLoop.Reset.</summary>
        public static string FailNextLoad;
        /// <summary>For tests only: when set, the next full-screen or rewarded show ends in its
        /// OnVideoError callback instead of playing. Cleared by that show and by EngineLoop.Reset.</summary>
        public static bool FailNextShow;
        public const int LoadFailCode = 40001;

        internal AbsMediationAdService() { }

        public void LoadBannerAd(LGMediationBannerAdDTO dto)
        {
            Load(() => Mediation_BannerAd_OnError, () => Mediation_Banner_OnBannerAdLoad?.Invoke(new AbsMediationBannerAd()));
        }

        public void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO dto)
        {
            Load(() => Mediation_FullScreenVideoAd_OnError, () =>
            {
                var ad = new AbsMediationFullScreenVideoAd();
                Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad?.Invoke(ad);
                Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached?.Invoke(ad);
            });
        }

        public void LoadRewardVideoAd(LGMediationRewardVideoAdDTO dto)
        {
            Load(() => Mediation_RewardVideoAd_OnError, () =>
            {
                var ad = new AbsMediationRewardVideoAd(dto);
                Mediation_RewardVideoAd_OnRewardVideoAdLoad?.Invoke(ad);
                Mediation_RewardVideoAd_OnRewardVideoAdCached?.Invoke(ad);
            });
        }

        private static void Load(Func<Action<int, string>> onError, Action onLoaded)
        {
            string fail = FailNextLoad;
            FailNextLoad = null;
            NextFrame(() =>
            {
                if (fail != null) onError()?.Invoke(LoadFailCode, fail);
                else onLoaded();
            });
        }

        internal static bool TakeShowFailure()
        {
            bool fail = FailNextShow;
            FailNextShow = false;
            return fail;
        }

        static AbsMediationAdService() { EngineLoop.OnReset += () => { FailNextLoad = null; FailNextShow = false; }; }

        /// <summary>Gives the SDK's answer once, on the next frame, as the native side would call
        /// back. Answers are not tied to scenes: one pending at EngineLoop.Reset still comes, so the
        /// demos' loading flags settle. Exceptions in game callbacks are logged, as Unity does.</summary>
        internal static void NextFrame(Action answer)
        {
            Action hook = null;
            hook = () =>
            {
                EngineLoop.OnUpdate -= hook;
                try { answer(); }
                catch (Exception e) { EngineLoop.Report(e); }
            };
            EngineLoop.OnUpdate += hook;
        }
    }

    public class AbsMediationBannerAd
    {
        public static Action MediationBanner_OnDidBecomeVisible_Interaction;
        public static Action MediationBanner_OnWillPresentAdDetail_Interaction;
        public static Action iOS_MediationBanner_OnWillDismissAdDetail_Interaction;
        public static Action MediationBanner_OnDidClick_Interaction;
        public static Action<string, string> MediationBanner_OnDidClosed_Interaction;
        public static Action Android_MediationBanner_OnLeftApplication_Interaction;

        /// <summary>Whether the banner is on screen (shown and not removed).</summary>
        public bool Visible { get; private set; }

        internal AbsMediationBannerAd() { }

        public void showBannerAd(int x, int y)
        {
            Visible = true;
            AbsMediationAdService.NextFrame(() => { if (Visible) MediationBanner_OnDidBecomeVisible_Interaction?.Invoke(); });
        }

        public void removeBannerAd() { Visible = false; }
    }

    public class AbsMediationFullScreenVideoAd
    {
        public static Action MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoError_Interaction;
        public static Action MediationFullScreenVideoAd_OnSkippedVideo_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoComplete_Interaction;
        public static Action iOS_MediationFullScreenVideoAd_OnVideoWillPresentFullScreenModal_Interaction;

        internal AbsMediationFullScreenVideoAd() { }

        /// <summary>Plays on the next frame: show, complete, closed (or the video error when a test asked).</summary>
        public void showFullScreenVideoAd()
        {
            bool fail = AbsMediationAdService.TakeShowFailure();
            AbsMediationAdService.NextFrame(() =>
            {
                if (fail) { MediationFullScreenVideoAd_OnVideoError_Interaction?.Invoke(); return; }
                MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction?.Invoke();
                MediationFullScreenVideoAd_OnVideoComplete_Interaction?.Invoke();
                MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke();
            });
        }
    }

    public class AbsMediationRewardVideoAd
    {
        public static Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static Action MediationRewardAd_OnRewardedAdClosed_Interaction;
        public static Action MediationRewardAd_OnVideoError_Interaction;
        public static Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
        public static Action Android_MediationRewardAd_onSkippedVideo_Interaction;
        public static Action MediationRewardAd_OnRewardClick_Interaction;
        public static Action MediationRewardAd_OnVideoComplete_Interaction;

        private readonly LGMediationRewardVideoAdDTO dto;
        internal AbsMediationRewardVideoAd(LGMediationRewardVideoAdDTO dto) { this.dto = dto; }

        /// <summary>Plays to its end on the next frame: show, complete, reward verified with the
        /// requested amount and name, closed (or the video error when a test asked).</summary>
        public void showRewardVideoAd()
        {
            bool fail = AbsMediationAdService.TakeShowFailure();
            AbsMediationAdService.NextFrame(() =>
            {
                if (fail) { MediationRewardAd_OnVideoError_Interaction?.Invoke(); return; }
                MediationRewardAd_OnRewardedAdShow_Interaction?.Invoke();
                MediationRewardAd_OnVideoComplete_Interaction?.Invoke();
                MediationRewardAd_OnRewardVerify_Interaction?.Invoke(true, dto.rewardAmount, dto.rewardName);
                MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke();
            });
        }
    }

    public class LGMediationBaseConfigAdDTO
    {
        public string android_AdId;
        public string ios_AdId;
        /// <summary>1 portrait, 2 landscape.</summary>
        public int videoPlayOrientation;
        public bool isExpressAd;

        public class ExpectedImageSize
        {
            public int width;
            public int height;
            public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
        }
    }

    public class LGMediationBannerAdDTO : LGMediationBaseConfigAdDTO
    {
        public ExpectedImageSize expectedImageSize;
        public int refreshTime;
        public bool allowShowCloseBtn;
    }

    public class LGMediationFullScreenVideoAdDTO : LGMediationBaseConfigAdDTO { }

    public class LGMediationRewardVideoAdDTO : LGMediationBaseConfigAdDTO
    {
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
    }
}
