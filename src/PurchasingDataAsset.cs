using System;

/// <summary>
/// 代购信息
/// </summary>
[Serializable]
public class PurchasingDataAsset : BaseLocalData
{
}
