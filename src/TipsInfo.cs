/// <summary>
/// 提示文字
/// </summary>
public static class TipsInfo
{
    public const string NoGold = "金币不足";
    public const string NoPhysicalStrength = "体力不足";
    public const string PhysicalStrengtFull = "体力已满";
    public const string UnlockLastLevel = "请先解锁上一个城市";
    public const string NoPurchasingCompleted = "暂无完成的代购";
    public const string NotOpen = "暂未开放";
    public const string Codeillegal = "兑换码无效";
    public const string WareHourseLevleFull = "仓库已经满级";
    public const string WareHourseLevleCompleted = "仓库升级成功";
    public const string NoItemsNeedSell = "没有可以甩卖的特产";
    public const string travelCountNotEnough = "旅行次数不足";
    public const string gameNotFinish = "暂未完成";
    public const string assetError = "资源检测失败";
    public const string downLoadNetError = "网络异常，下载失败";
    public const string downLoading = "正在下载中";
}
