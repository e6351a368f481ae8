/*
 * Manages one mediated full-screen video ad, in landscape or portrait and in standard or express
 * form, driven by string commands. FunctionDispatch turns the four load ids into calls to
 * LoadMediationFullScreenVideoAd with orientation 2 or 1 and the matching ids, and sends both show
 * ids through one guarded show call. The load method installs error, load and cached handlers,
 * then sends the request and marks a load as pending. Only the cached handler registers the
 * interaction events; six of the seven events end by clearing the stored ad so that another load
 * can run.
 */
using UnityEngine;
using lightSDK;

namespace FenvaDex.Union
{
    /// <summary>
    /// State is two fields: isLoadingAd covers the time from the request until a result handler
    /// fires, and _mediationFullScreenVideoAd holds the ad from the load or cached event until
    /// ReleaseAdObject.
    /// </summary>
    public class Demo_FullScreenVideoAd : Singeton<Demo_FullScreenVideoAd> , IFunctionDispatcher
    {
        /// <summary>
        /// 当前广告
        /// </summary>
        private AbsMediationFullScreenVideoAd _mediationFullScreenVideoAd;
        /// <summary>
        /// 是否正在加载广告
        /// </summary>
        private bool isLoadingAd = false;
        
        #region UI相关代码
        
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                // Ids ending in _h pass orientation 2 and ids ending in _v pass 1; the express
                // variants add isExpressAd true, and the others take the default of false.
                case "load_full_screen_ad_h":
                    LoadMediationFullScreenVideoAd(2, "ANDROID_FULLSCREEN_AD_ID_H", "IOS_FULLSCREEN_AD_ID_H");
                    break;
                case "load_full_screen_ad_v":
                    LoadMediationFullScreenVideoAd(1, "ANDROID_FULLSCREEN_AD_ID_V", "IOS_FULLSCREEN_AD_ID_V");
                    break;
                case "load_express_full_screen_ad_h":
                    LoadMediationFullScreenVideoAd(2, "ANDROID_EXPRESS_FULLSCREEN_AD_ID_H", "IOS_EXPRESS_FULLSCREEN_AD_ID_H",true);
                    break;
                case "load_express_full_screen_ad_v":
                    LoadMediationFullScreenVideoAd(1, "ANDROID_EXPRESS_FULLSCREEN_AD_ID_V", "IOS_EXPRESS_FULLSCREEN_AD_ID_V",true);
                    break;
                // Both show ids fall through to one branch, so standard and express ads share the
                // same guards and show call.
                case "show_full_screen_ad":
                case "show_express_full_screen_ad":
                    // Refuses to show while a load is pending or before any ad is stored; both
                    // cases return before showFullScreenVideoAd.
                    if (isLoadingAd)
                    {
                        MonoSingletonBase<ToastManager>.Instance.ShowToast("广告正在加载中...");
                        return;
                    }
                    if (_mediationFullScreenVideoAd == null)
                    {
                        Log.E("请先加载广告");
                        MonoSingletonBase<ToastManager>.Instance.ShowToast("请先加载广告");
                        return;
                    }
                    _mediationFullScreenVideoAd.showFullScreenVideoAd();
                    break;
                default:
                    break;
            }
        }

        #endregion
        
        #region 加载与事件监听
        
        /// <summary>
        /// 加载插屏广告
        /// </summary>
        /// <param name="orientation">方向 横版为2或竖版为1</param>
        /// <param name="androidAdId">android adId</param>
        /// <param name="iosAdId">ios adId：ios聚合jsonModel</param>
        private void LoadMediationFullScreenVideoAd(int orientation, string androidAdId, string iosAdId ,bool isExpressAd = false)
        {
            // A load is refused while another is pending or while an ad is still held, and neither
            // case changes any state.
            if (isLoadingAd)
            {
                MonoSingletonBase<ToastManager>.Instance.ShowToast("广告正在加载中...");
                return;
            }
            
            if (_mediationFullScreenVideoAd != null)
            {
                Log.E("广告已经加载");
                MonoSingletonBase<ToastManager>.Instance.ShowToast("广告已经加载");
                return;
            }
            
            #region 加载广告事件监听

            //加载广告出错回调
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnError = (code, message) =>
            {
                // Runs on a failed load: only the pending flag clears and the stored ad stays
                // null. Each of the three handlers is a static assignment that replaces the
                // previous one, and the lambdas write this instance's fields.
                isLoadingAd = false;
                string errorMsg = "OnFullScreenError-- code : " + code + "--message : " + message;
                PrintD(errorMsg);
                MonoSingletonBase<ToastManager>.Instance.ShowToast(errorMsg);
            };

            //插屏广告加载回调
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad = fullscreenVideoAd =>
            {
                // The load event stores the ad and clears the flag but registers no interaction
                // handlers; registration waits for the cached event.
                isLoadingAd = false;
                PrintD("OnFullScreenAdLoad");
                MonoSingletonBase<ToastManager>.Instance.ShowToast("OnFullScreenAdLoad");
                _mediationFullScreenVideoAd = fullscreenVideoAd;
            };

            //插屏广告缓存视频之后回调
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached = fullscreenVideoAd =>
            {
                // The cached event assigns the field again with the object it receives,
                // overwriting the value set by the load event, and then wires up the interaction
                // events.
                isLoadingAd = false;
                PrintD("OnFullScreenAdCached");
                MonoSingletonBase<ToastManager>.Instance.ShowToast("OnFullScreenAdLoad");
                _mediationFullScreenVideoAd = fullscreenVideoAd;
                
                RegisterFullScreenVideoAdInteractionListener();
            };

            #endregion

            #region 组织广告信息

            // The request carries only the ids, the orientation and the express flag; unlike the
            // banner request, it has no size or refresh time.
            LGMediationFullScreenVideoAdDTO fullScreenVideoAdDto = new LGMediationFullScreenVideoAdDTO();
            fullScreenVideoAdDto.android_AdId = androidAdId;
            fullScreenVideoAdDto.ios_AdId = iosAdId;
            fullScreenVideoAdDto.videoPlayOrientation = orientation;
            fullScreenVideoAdDto.isExpressAd = isExpressAd;

            #endregion

            LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadFullScreenVideoAd(fullScreenVideoAdDto);
            // Set after the request call and cleared by whichever of the three result handlers
            // runs.
            isLoadingAd = true;
        }

        /// <summary>
        /// 加载插屏完成后注册其他监听
        /// </summary>
        private void RegisterFullScreenVideoAdInteractionListener()
        {
            // Each assignment replaces any earlier static handler, so repeated cached events
            // reinstall the same seven methods rather than stacking them.
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction = onFullVideoAdShow;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction =
                onFullVideoAdClick;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction =
                onFullVideoAdClosed;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnVideoError_Interaction = onVideoError;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnSkippedVideo_Interaction = onSkippedVideo;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnVideoComplete_Interaction = onVideoComplete;
            AbsMediationFullScreenVideoAd.iOS_MediationFullScreenVideoAd_OnVideoWillPresentFullScreenModal_Interaction =
                iOS_OnVideoWillPresentFullScreenModal;
        }

        /// <summary>
        /// Show only reports; it is the one interaction handler that leaves the stored ad in place.
        /// </summary>
        private void onFullVideoAdShow()
        {
            PrintD("onFullVideoAdShow");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onFullVideoAdShow");
        }

        private void onFullVideoAdClick()
        {
            PrintD("onFullVideoAdClick");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onFullVideoAdClick");
            // Click releases the ad object, so any later show is refused until a new load stores
            // another ad.
            ReleaseAdObject();
        }

        private void onFullVideoAdClosed()
        {
            PrintD("onFullVideoAdClosed");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onFullVideoAdClosed");
            ReleaseAdObject();
        }

        private void onVideoComplete()
        {
            PrintD("onVideoComplete");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onVideoComplete");
            ReleaseAdObject();
        }


        private void onVideoError()
        {
            PrintD("onVideoError");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onVideoError");
            ReleaseAdObject();
        }

        private void onSkippedVideo()
        {
            PrintD("onSkippedVideo");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("onSkippedVideo");
            ReleaseAdObject();
        }


        /// <summary>
        /// This is an iOS-only event, and it releases the ad as the close, completion, error and
        /// skip events do.
        /// </summary>
        private void iOS_OnVideoWillPresentFullScreenModal()
        {
            PrintD("OnVideoWillPresentFullScreenModal");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("OnVideoWillPresentFullScreenModal");
            ReleaseAdObject();
        }

        #endregion

        #region 内部使用函数

        /// <summary>
        /// 释放广告对象
        /// </summary>
        public void ReleaseAdObject()
        {
            // Only clears the reference and removes nothing through the SDK; the load guard checks
            // this field, so clearing it permits the next load.
            _mediationFullScreenVideoAd = null;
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
