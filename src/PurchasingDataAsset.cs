/*
 * Serializable list of per-city purchasing data, indexed by city id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 代购信息：各城市的代购状态
/// </summary>
[Serializable]
public class PurchasingDataAsset : BaseLocalData
{
    public List<CityPurchasingData> CityPurchasingDatas = new List<CityPurchasingData>();
}
