/*
 * Runs one mediated banner ad through a load-then-show cycle driven by string commands.
 * FunctionDispatch maps a command id to a load request or a show call. LoadMediationBannerVideoAd
 * installs the SDK's error and load handlers, builds the request and marks a load as pending. The
 * load handler stores the returned ad and hooks its interaction events; four of the six events
 * call ReleaseAdObject, which removes the banner and clears the stored ad. The isLoadingAd flag
 * and the stored ad together decide whether loading or showing may proceed.
 */
using UnityEngine;
using lightSDK;

namespace FenvaDex.Union
{
    /// <summary>
    /// State is the two fields below: isLoadingAd is true from the request until the SDK reports a
    /// result, and _mediationBannerAd stays non-null from a successful load until ReleaseAdObject.
    /// </summary>
    public class Demo_BannerAd : Singeton<Demo_BannerAd>, IFunctionDispatcher
    {
        /// <summary>
        /// 当前广告
        /// </summary>
        private AbsMediationBannerAd _mediationBannerAd;

        /// <summary>
        /// 是否正在加载广告
        /// </summary>
        private bool isLoadingAd = false;

        #region UI相关代码
        /// <summary>
        /// The two known ids are the load and show commands; any other id falls to default and does
        /// nothing.
        /// </summary>
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "load_banner_ad":
                    // Height keeps the 320:50 banner ratio at full screen width; with Screen.width
                    // 1080, 1080*50 = 54000, divided by 320.0f gives 168.75, and the cast
                    // truncates it to 168.
                    int adWidth = Screen.width;
                    int adHeight = (int)(adWidth * 50 / 320.0f); // 默认放横广告  比例 320 x 50
                    // Passes orientation 2, the two platform ad ids, the computed size,
                    // refreshTime 30 and an allowed close button; isExpressAd keeps its default of
                    // false.
                    LoadMediationBannerVideoAd(2, "ANDROID_BANNER_AD_ID", "IOS_BANNER_AD_ID", adWidth, adHeight, 30, true);
                    break;
                case "show_banner_ad":
                    // The checks run in order, a pending load first and then a missing ad, so
                    // showing is refused until the load handler has stored an ad.
                    if (isLoadingAd)
                    {
                        MonoSingletonBase<ToastManager>.Instance.ShowToast("广告正在加载中...");
                        return;
                    }
                    if (_mediationBannerAd == null)
                    {
                        Log.E("请先加载广告");
                        MonoSingletonBase<ToastManager>.Instance.ShowToast("请先加载广告");
                        return;
                    }
                    int getAdDrawWidth = 0; // 避开刘海屏宽度距离
                    // Vertical position is the screen height minus the banner height, computed the
                    // same way as at load; for example, 1920 - 168.75 = 1751.25, truncated to
                    // 1751.
                    int getAdDrawHeight = (int)(Screen.height - (Screen.width * 50 / 320.0f)); //避开导航栏宽度距离
                    _mediationBannerAd.showBannerAd(getAdDrawWidth, getAdDrawHeight);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 加载与事件监听

        /// <summary>
        /// 加载横幅广告
        /// </summary>
        /// <param name="orientation">方向 横版为2或竖版为1</param>
        /// <param name="androidAdId">android adId</param>
        /// <param name="iosAdId">ios adId：ios聚合jsonModel</param>
        /// <param name="adWidth">广告view的宽度，单位：dp</param>
        /// <param name="adHeight">广告view的高度，单位：dp 注意Banner广告尺寸必须是320 x 50 的倍数</param>
        private void LoadMediationBannerVideoAd(int orientation, string androidAdId, string iosAdId, int adWidth,
            int adHeight, int refreshTime, bool allowShowCloseBtn, bool isExpressAd = false)
        {
            // Both guards return before any handler is replaced or any request is sent. A second
            // load is refused while one is pending or while an ad is still held, and only
            // ReleaseAdObject reopens loading.
            if (isLoadingAd)
            {
                MonoSingletonBase<ToastManager>.Instance.ShowToast("广告正在加载中...");
                return;
            }

            if (_mediationBannerAd != null)
            {
                Log.E("广告已经加载");
                MonoSingletonBase<ToastManager>.Instance.ShowToast("广告已经加载");
                return;
            }

            #region 加载广告事件监听

            //加载广告出错回调
            AbsMediationAdService.Mediation_BannerAd_OnError = (code, message) =>
            {
                // Runs on a failed load: only the pending flag clears and no ad is stored, so a
                // new load may be tried. This handler and the load handler are static assignments
                // made before LoadBannerAd, so each load replaces any handler set earlier.
                isLoadingAd = false;
                string errorMsg = "OnBannerError-- code : " + code + "--message : " + message;
                PrintD(errorMsg);
                MonoSingletonBase<ToastManager>.Instance.ShowToast(errorMsg);
            };

            //banner广告加载回调
            AbsMediationAdService.Mediation_Banner_OnBannerAdLoad = bannerAd =>
            {
                isLoadingAd = false;
                PrintD("OnBannerAdLoad");
                MonoSingletonBase<ToastManager>.Instance.ShowToast("OnBannerAdLoad");
                _mediationBannerAd = bannerAd;

                // Interaction handlers are registered only once an ad has actually loaded and been
                // stored.
                RegisterBannerAdInteractionListener();
            };

            #endregion

            #region 组织广告信息

            // Each parameter is copied into one DTO field; isExpressAd is false unless the caller
            // passes true.
            var bannerDTO = new LGMediationBannerAdDTO();
            bannerDTO.expectedImageSize = new LGMediationBaseConfigAdDTO.ExpectedImageSize(adWidth, adHeight);
            bannerDTO.android_AdId = androidAdId;
            bannerDTO.ios_AdId = iosAdId;
            bannerDTO.videoPlayOrientation = orientation;
            bannerDTO.isExpressAd = isExpressAd;
            bannerDTO.refreshTime = refreshTime;
            bannerDTO.allowShowCloseBtn = allowShowCloseBtn;

            #endregion

            LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadBannerAd(bannerDTO);
            // The flag is raised after the request is issued and is cleared by either the error
            // handler or the load handler.
            isLoadingAd = true;
        }

        /// <summary>
        /// 加载Banner完成后注册其他监听
        /// </summary>
        private void RegisterBannerAdInteractionListener()
        {
            //banner广告即将变为可见
            AbsMediationBannerAd.MediationBanner_OnDidBecomeVisible_Interaction = onDidBecomeVisible;
            //展示相关页面
            AbsMediationBannerAd.MediationBanner_OnWillPresentAdDetail_Interaction = onWillPresentAdDetail;
            //关闭相关页面
            AbsMediationBannerAd.iOS_MediationBanner_OnWillDismissAdDetail_Interaction = oniOSWillDismissAdDetail;
            //banner广告点击回调
            AbsMediationBannerAd.MediationBanner_OnDidClick_Interaction = onDidClick;
            //banner广告关闭回调
            AbsMediationBannerAd.MediationBanner_OnDidClosed_Interaction = onDidClosed;
            //Android专属回调：当广告跳转到外部的应用商店（如 Google Play 或 Amazon Appstore）或其他应用程序时调用。
            AbsMediationBannerAd.Android_MediationBanner_OnLeftApplication_Interaction = onAndroidLeftApplication;
        }

        private void onDidBecomeVisible()
        {
            PrintD("onDidBecomeVisible");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onDidBecomeVisible");
        }

        private void onWillPresentAdDetail()
        {
            PrintD("onWillPresentFullScreenModal");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onWillPresentFullScreenModal");
            // Opening the ad detail releases the banner, as click, close and iOS dismiss also do;
            // the visibility and left-application events only log and toast.
            ReleaseAdObject();
        }

        private void oniOSWillDismissAdDetail()
        {
            PrintD("oniOSWillDismissAdDetail");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("oniOSWillDismissAdDetail");
            ReleaseAdObject();
        }

        private void onDidClick()
        {
            PrintD("onDidClick");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onDidClick");
            ReleaseAdObject();
        }

        private void onDidClosed(string ios_dislikeID, string ios_dislikeName)
        {
            PrintD("onDidClosed-" + ios_dislikeID + "-" + ios_dislikeName);
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onDidClosed-" + ios_dislikeID + "-" + ios_dislikeName);
            ReleaseAdObject();
        }

        private void onAndroidLeftApplication()
        {
            PrintD("onAndroidLeftApplication");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onAndroidLeftApplication");
        }


        #endregion

        #region 内部使用函数

        /// <summary>
        /// 释放广告对象，隐藏Banner
        /// </summary>
        public void ReleaseAdObject()
        {
            // The null check lets this run when no ad is held, for example when a second
            // interaction event arrives after the first one has already released the ad.
            if (_mediationBannerAd != null)
            {
                _mediationBannerAd.removeBannerAd();
            }

            _mediationBannerAd = null; //释放为null后，才可以继续加载广告
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        private void PrintD(string msg)
        {
            // Every debug line gets the same tag prefix that the other ad types use.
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
