/*
 * Serializable ad-tracking save data: today's ad count plus two sets of souvenir ids, one for
 * completion-hint ads and one for trigger-hint ads. The Set methods add an id only when it is
 * missing, so they never add a duplicate, and each Get is a membership test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 持久化广告数据：今日观看广告次数，已看过提示广告的纪念品（绝对ID）。
/// </summary>
[Serializable]
public class PersistenceDataAsset : BaseLocalData
{
    [InspectorLabelChange("今日观看广告次数", true)]
    [SerializeField] private int todaySeeAdCount;
    [InspectorLabelChange("已看完成提示广告的纪念品ID", true)]
    [SerializeField] private List<int> souSeeAdvIDs = new List<int>();
    [InspectorLabelChange("已看触发提示广告的纪念品ID", true)]
    [SerializeField] private List<int> souSeeTriggerAdvIDs = new List<int>();

    public int GetTodaySeeAdCount()
    {
        return todaySeeAdCount;
    }

    public void SetTodaySeeAdCount(int _count)
    {
        // The value is stored as given, without clamping.
        todaySeeAdCount = _count;
    }

    public bool GetSouIsSeeAdv(int _souID)
    {
        return souSeeAdvIDs.Contains(_souID);
    }

    public void SetSouIsSeeAdv(int _souID)
    {
        if (!souSeeAdvIDs.Contains(_souID))
        {
            souSeeAdvIDs.Add(_souID);
        }
    }

    public bool GetSouIsSeeTriggerAdv(int _souID)
    {
        return souSeeTriggerAdvIDs.Contains(_souID);
    }

    public void SetSouIsSeeTriggerAdv(int _souID)
    {
        if (!souSeeTriggerAdvIDs.Contains(_souID))
        {
            souSeeTriggerAdvIDs.Add(_souID);
        }
    }
}
