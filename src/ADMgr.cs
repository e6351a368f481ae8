using System;
using FenvaDex.Union;
using UnityEngine;

/// <summary>
/// 激励广告管理：通过 Demo_RewardVideoAd 加载与播放，播放结束后把结果交给调用者。
/// isShowAd 为 true 时关闭广告，直接给予奖励。
/// </summary>
public class ADMgr : MonoSingleton<ADMgr>
{
    //每日观看广告上限（0 为不限）
    public int maxDailyAdSeeCount;
    public bool isShowAd;

    public bool IsAdComplete { get; set; }

    private Action<bool> _callBack;

    public bool JudgeIsAdReady()
    {
        return Demo_RewardVideoAd.Instance.JudgeRewardAdIsCanPlay();
    }

    public void LoadReward()
    {
        Demo_RewardVideoAd.Instance.FunctionDispatch("load_reward_ad_v");
    }

    public void SetAdState()
    {
        Debug.Log(isShowAd ? "广告已关闭" : "广告已开启");
    }

    public void PlayAD(Action<bool> _action, NPCADTpyes _type, int _id)
    {
        PlayAD(_action, (int)_type, _id);
    }

    /// <summary>
    /// 播放激励广告，结果（是否看完）通过 _action 返回
    /// </summary>
    public void PlayAD(Action<bool> _action, int _adType, int _id)
    {
        Debug.Log(string.Format("播放广告 类型:{0} ID:{1}", _adType, _id));
        // When isShowAd is true the ad is skipped entirely: no daily cap check, no count
        // increment, and the result is always true.
        if (isShowAd)
        {
            _action?.Invoke(true);
            return;
        }
        var _persistence = MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset;
        // The daily cap applies only when maxDailyAdSeeCount > 0. If the cap is reached or no ad
        // is ready, a reload is started so a later attempt may succeed, and false is reported at
        // once.
        if ((maxDailyAdSeeCount > 0 && _persistence.GetTodaySeeAdCount() >= maxDailyAdSeeCount) || !JudgeIsAdReady())
        {
            LoadReward();
            _action?.Invoke(false);
            return;
        }
        // The callback is stored and IsAdComplete is cleared before showing, so ADEnd judges this
        // play only.
        _callBack = _action;
        IsAdComplete = false;
        Demo_RewardVideoAd.Instance.ShowRewardAd();
    }

    /// <summary>
    /// 广告结束：关闭时以是否看完为结果，出错时为失败
    /// </summary>
    public void ADEnd(bool _isClose)
    {
        // Only an ad that was closed after being fully watched counts as success, and only success
        // raises today's count.
        bool _result = _isClose && IsAdComplete;
        if (_result)
        {
            var _persistence = MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset;
            _persistence.SetTodaySeeAdCount(_persistence.GetTodaySeeAdCount() + 1);
        }
        // The callback is cleared before it is invoked, so a repeated ADEnd cannot fire it twice,
        // and a PlayAD started inside the callback keeps its own callback.
        var _action = _callBack;
        _callBack = null;
        _action?.Invoke(_result);
    }
}
