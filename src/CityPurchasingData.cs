using System;

/// <summary>
/// 单个城市的代购信息
/// </summary>
[Serializable]
public class CityPurchasingData
{
    public PurchasingCityState CityState;
    //本轮代购开始的时间戳（秒）
    public long StartTime;
}
