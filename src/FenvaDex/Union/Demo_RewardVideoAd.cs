/*
 * Loads and shows one mediated reward video ad and reports the outcome to ADMgr. There are two
 * entry points: the menu commands in FunctionDispatch, and direct calls through
 * JudgeRewardAdIsCanPlay and then ShowRewardAd. LoadMediationRewardVideoAd installs the result
 * handlers and sends a request carrying reward details, and the cached handler registers the
 * playback events. On close or error those events call ADMgr.ADEnd with success or failure, reward
 * verification sets ADMgr's IsAdComplete, and closing also asks ADMgr to load the next reward.
 */
using UnityEngine;
using lightSDK;

namespace FenvaDex.Union
{
    /// <summary>
    /// Uses the same two-field state as the other ad types, but refusals here only log or return
    /// silently, with no toasts.
    /// </summary>
    public class Demo_RewardVideoAd : Singeton<Demo_RewardVideoAd>, IFunctionDispatcher
    {
        /// <summary>
        /// 当前广告
        /// </summary>
        private AbsMediationRewardVideoAd _mediationRewardVideoAd;

        /// <summary>
        /// 是否正在加载广告
        /// </summary>
        private bool isLoadingAd = false;
        
        #region UI相关代码

        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                // Ids ending in _h pass orientation 2 and ids ending in _v pass 1; the express ids
                // add isExpressAd true.
                case "load_reward_ad_h":
                    LoadMediationRewardVideoAd(2, "ANDROID_REWARD_AD_ID_H", "IOS_REWARD_AD_ID_H");
                    break;
                case "load_reward_ad_v":
                    LoadMediationRewardVideoAd(1, "ANDROID_REWARD_AD_ID_V", "IOS_REWARD_AD_ID_V");
                    break;
                case "load_express_reward_ad_h":
                    LoadMediationRewardVideoAd(2, "ANDROID_EXPRESS_REWARD_AD_ID_H", "IOS_EXPRESS_REWARD_AD_ID_H",true);
                    break;
                case "load_express_reward_ad_v":
                    LoadMediationRewardVideoAd(1, "ANDROID_EXPRESS_REWARD_AD_ID_V", "IOS_EXPRESS_REWARD_AD_ID_V",true);
                    break;
                case "show_reward_ad":
                case "show_express_reward_ad":
                    // A pending load returns without any message, while a missing ad logs an error
                    // before returning.
                    if (isLoadingAd)
                    {
                        return;
                    }

                    if (_mediationRewardVideoAd == null)
                    {
                        Log.E("请先加载广告");
                        return;
                    }

                    _mediationRewardVideoAd.showRewardVideoAd();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Calls show with no checks, so a stored ad must exist first; JudgeRewardAdIsCanPlay
        /// reports whether one does.
        /// </summary>
        public void ShowRewardAd()
        {
            _mediationRewardVideoAd.showRewardVideoAd();
        }

        /// <summary>
        /// Mirrors the show guards as a boolean: false while a load is pending or when no ad is
        /// stored, and true otherwise.
        /// </summary>
        public bool JudgeRewardAdIsCanPlay()
        {
            if (isLoadingAd)
            {
                return false;
            }

            if (_mediationRewardVideoAd == null)
            {
                Log.E("请先加载广告");
                return false;
            }

            return true;
        }

        #endregion

        #region 加载与事件监听

        /// <summary>
        /// 加载激励广告
        /// </summary>
        /// <param name="orientation">方向 横版为2或竖版为1</param>
        /// <param name="androidAdID">android adId</param>
        private void LoadMediationRewardVideoAd(int orientation, string androidAdID, string iosAdId,bool isExpressAd = false)
        {
            // Returns silently while a load is pending, and logs then returns while an ad is still
            // held; ReleaseAdObject is what allows the next load.
            if (isLoadingAd)
            {
                return;
            }

            if (_mediationRewardVideoAd != null)
            {
                Log.E("广告已经加载");
                return;
            }

            #region 加载广告事件监听

            //加载广告出错回调
            AbsMediationAdService.Mediation_RewardVideoAd_OnError = (code, message) =>
            {
                // Runs on a failed load: it clears the pending flag and logs, with no ADMgr call.
                // The three result handlers are static assignments that replace earlier ones.
                isLoadingAd = false;
                string errorMsg = "OnRewardVideoAdError-- code : " + code + "--message : " + message;
                PrintD(errorMsg);
            };

            //激励广告加载回调
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdLoad = rewardVideoAd =>
            {
                // The load event stores the ad without registering interaction handlers; the
                // cached handler stores it again and registers them.
                isLoadingAd = false;
                PrintD("OnRewardVideoAdLoad");
                _mediationRewardVideoAd = rewardVideoAd;
            };

            //激励广告缓存视频之后回调
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached = rewardVideoAd =>
            {
                // Interaction events are wired up only after the cached event, so an ad stored
                // only by the load event has no playback handlers yet.
                isLoadingAd = false;
                PrintD("OnRewardVideoAdCached");
                _mediationRewardVideoAd = rewardVideoAd;
                RegisterRewardVideoAdInteractionListener();
            };

            #endregion

            #region 组织广告信息

            // Besides the ids, orientation and express flag, the request carries fixed values for
            // user id, reward name, reward amount and media extra.
            LGMediationRewardVideoAdDTO rewardVideoAdDto = new LGMediationRewardVideoAdDTO();
            rewardVideoAdDto.android_AdId = androidAdID;
            rewardVideoAdDto.ios_AdId = iosAdId;
            rewardVideoAdDto.videoPlayOrientation = orientation;
            rewardVideoAdDto.isExpressAd = isExpressAd;
            rewardVideoAdDto.userID = "user123";
            rewardVideoAdDto.rewardName = "金币";
            rewardVideoAdDto.rewardAmount = 5;
            rewardVideoAdDto.mediaExtra = "media_extra";

            #endregion

            LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadRewardVideoAd(rewardVideoAdDto);
            // The flag is cleared by the error, load or cached handler, whichever runs.
            isLoadingAd = true;
        }

        /// <summary>
        /// 加载激励完成后注册其他监听
        /// </summary>
        private void RegisterRewardVideoAdInteractionListener()
        {
            // Seven handlers are installed, and each assignment replaces any earlier one, so
            // repeated cached events do not stack them.
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction = onRewardedAdShow;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction = onRewardedAdClosed;
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction = onVideoError;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction = onRewardVerify;

            //跳过广告
            AbsMediationRewardVideoAd.Android_MediationRewardAd_onSkippedVideo_Interaction = Android_onSkippedVideo;
            //奖励点击
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction = Android_onRewardClick;
            //视频播放完成
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoComplete_Interaction = onVideoComplete;
        }

        /// <summary>
        /// Show and reward click only log and keep the stored ad.
        /// </summary>
        private void onRewardedAdShow()
        {
            PrintD("onRewardedAdShow");
        }

        private void Android_onRewardClick()
        {
            PrintD("onRewardClick");
        }

        /// <summary>
        /// Close releases the ad, then reports success through ADEnd(true) and asks ADMgr for the
        /// next reward through LoadReward.
        /// </summary>
        private void onRewardedAdClosed()
        {
            PrintD("onRewardedAdClosed");
            ReleaseAdObject();
            MonoSingleton<ADMgr>.Instance.ADEnd(true);
            MonoSingleton<ADMgr>.Instance.LoadReward();
        }

        /// <summary>
        /// Completion only releases the ad; the result reaches ADMgr through the verify and close
        /// events instead.
        /// </summary>
        private void onVideoComplete()
        {
            PrintD("onVideoComplete");
            ReleaseAdObject();
        }

        /// <summary>
        /// Error releases the ad, reports failure with ADEnd(false) and opens a tips window with a
        /// fixed message, passing true as the second argument.
        /// </summary>
        private void onVideoError()
        {
            PrintD("onVideoError");
            ReleaseAdObject();
            MonoSingleton<ADMgr>.Instance.ADEnd(false);
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().
                OpenWindow("广告播放失败！",true);
        }

        /// <summary>
        /// Only IsAdComplete is set for ADMgr, from rewardVerify. rewardAmount and rewardName are only
        /// logged.
        /// </summary>
        private void onRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
        {
            string rewardString = "onFullVideoAdShow : rewardVerify = " + rewardVerify +
                                  "--rewardAmount = " + rewardAmount + "--rewardName = " + rewardName;
            PrintD(rewardString);
            // Verification also releases the ad, so a close event that follows finds the field
            // already null; ReleaseAdObject only nulls the field, so running it twice changes
            // nothing.
            ReleaseAdObject();
            MonoSingleton<ADMgr>.Instance.IsAdComplete = rewardVerify;
        }


        /// <summary>
        /// This is an Android-only skip event, and releasing here reopens loading without any
        /// report to ADMgr.
        /// </summary>
        private void Android_onSkippedVideo()
        {
            PrintD("onSkippedVideo");
            ReleaseAdObject();
        }

        #endregion

        #region 内部使用函数

        /// <summary>
        /// 释放广告对象
        /// </summary>
        public void ReleaseAdObject()
        {
            // Only nulls the reference; the load guard checks this field, so this is what permits
            // another load.
            _mediationRewardVideoAd = null;
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        private void PrintD(string msg)
        {
            Log.D("LG_Mediation_Ad : " + msg);
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        private void PrintE(string msg)
        {
            Log.E("LG_Mediation_Ad : " + msg);
        }

        #endregion
    }
}
