using System;

/// <summary>
/// 单个城市的代购信息
/// </summary>
[Serializable]
public class CityPurchasingData
{
    public PurchasingCityState CityState;
}
