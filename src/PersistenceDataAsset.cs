using System;
using UnityEngine;

/// <summary>
/// 持久化广告数据：今日观看广告次数。
/// </summary>
[Serializable]
public class PersistenceDataAsset : BaseLocalData
{
    [InspectorLabelChange("今日观看广告次数", true)]
    [SerializeField] private int todaySeeAdCount;

    public int GetTodaySeeAdCount()
    {
        return todaySeeAdCount;
    }

    public void SetTodaySeeAdCount(int _count)
    {
        todaySeeAdCount = _count;
    }
}
