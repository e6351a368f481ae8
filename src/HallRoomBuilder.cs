/*
 * Scene-level registry: Awake stores the component in the static instance, and the getters return
 * window references assigned in the Inspector. Components such as EconomicAreaService read windows
 * through instance, so they must run after this Awake. If several builders exist, the last one to
 * wake wins.
 */
using UnityEngine;

/// <summary>
/// 大厅窗口注册表：场景中的各个窗口在此登记，按类型取用。
/// </summary>
public class HallRoomBuilder : MonoBehaviour
{
    public static HallRoomBuilder instance;

    public OrderWindow _orderWindow;
    public PurchasingWindow _purchasingWindow;
    public RecruitmentWindow_new _recruitmentWindow;
    public TipsWindow _tipsWindow;
    public TipsPopUpsWindow _tipsPopUpsWindow;
    public DailyGetWindow _dailySignInWindow;
    public GetRewardWindow _rewardWindow;
    public LevelChooseWindow _levelChooseWindow;
    public SettingWindow _settingWindow;

    private void Awake()
    {
        instance = this;
    }

    public OrderWindow GetOrderWindow(bool _isInit)
    {
        // The getters do no checks, so an unassigned Inspector slot comes back null.
        return _orderWindow;
    }

    public PurchasingWindow GetPurchasingWindow()
    {
        return _purchasingWindow;
    }

    public RecruitmentWindow_new GetRecruitmentWindow()
    {
        return _recruitmentWindow;
    }

    public TipsWindow GetTipsWindow()
    {
        return _tipsWindow;
    }

    public TipsPopUpsWindow GetTipsPopUpsWindow()
    {
        return _tipsPopUpsWindow;
    }

    public DailyGetWindow GetDailySignInWindow()
    {
        return _dailySignInWindow;
    }

    public GetRewardWindow GetRewardWindow()
    {
        return _rewardWindow;
    }

    public LevelChooseWindow GetLevelChooseWindow()
    {
        return _levelChooseWindow;
    }

    public SettingWindow GetSettingWindow()
    {
        return _settingWindow;
    }
}
