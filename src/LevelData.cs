/*
 * Serialized progress for one city: a flag per souvenir, the collected specialty IDs, the reward
 * box state, free-form level info and three flags for tips already shown. The list properties hand
 * out the stored lists themselves, so callers that change them change the saved data directly.
 * Exploration and the souvenir count are computed from souvenirIsGet each time they are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单个城市的关卡进度：纪念品获得状态与关卡自定义信息。
/// </summary>
[Serializable]
public class LevelData
{
    [InspectorLabelChange("城市ID", true)]
    [SerializeField] private int levelID;
    [InspectorLabelChange("纪念品获得状态", true)]
    [SerializeField] private List<bool> souvenirIsGet = new List<bool>();
    [InspectorLabelChange("关卡信息", true)]
    [SerializeField] private string levelInfo = "";
    [InspectorLabelChange("已收集的特产ID", true)]
    [SerializeField] private List<int> alreadyCollectedSpecialProductsIDs = new List<int>();
    [InspectorLabelChange("奖励宝箱状态", true)]
    [SerializeField] private RewardBoxState boxState;
    [InspectorLabelChange("是否已提示可代购", true)]
    [SerializeField] private bool isShowCanPurchasingPanel;
    [InspectorLabelChange("是否已提示可领取奖励", true)]
    [SerializeField] private bool isShowCanGetRewardPanle;
    [InspectorLabelChange("是否已提示可刷新全部订单", true)]
    [SerializeField] private bool isShowCanFLashAllOrdersPanle;

    public List<bool> SouvenirIsGet => souvenirIsGet;
    public string LevelInfo { get => levelInfo; set => levelInfo = value; }
    public List<int> AlreadyCollectedSpecialProductsIDs => alreadyCollectedSpecialProductsIDs;
    public RewardBoxState BoxState { get => boxState; set => boxState = value; }
    public bool IsShowCanPurchasingPanel { get => isShowCanPurchasingPanel; set => isShowCanPurchasingPanel = value; }
    public bool IsShowCanGetRewardPanle { get => isShowCanGetRewardPanle; set => isShowCanGetRewardPanle = value; }
    public bool IsShowCanFLashAllOrdersPanle { get => isShowCanFLashAllOrdersPanle; set => isShowCanFLashAllOrdersPanle = value; }

    /// <summary>
    /// 探索度（0-1）：已获得纪念品占本城纪念品的比例
    /// </summary>
    public float Exploration => souvenirIsGet.Count == 0 ? 0 : (float)GetAlreadyGetSouvenirCount() / souvenirIsGet.Count;

    /// <summary>
    /// The parameterless constructor leaves souvenirIsGet empty, which makes Exploration 0.
    /// </summary>
    public LevelData()
    {
    }

    public LevelData(int _levelID, int _souvenirCount)
    {
        levelID = _levelID;
        // Adds one false flag per souvenir; a count of 0 or less leaves the list empty.
        for (int i = 0; i < _souvenirCount; i++)
        {
            souvenirIsGet.Add(false);
        }
    }

    /// <summary>
    /// 已获得的纪念品个数
    /// </summary>
    public int GetAlreadyGetSouvenirCount()
    {
        // FindAll builds a new list of true flags just to count them; for example, 6 true out of
        // 15 gives 6 and an Exploration of 0.4.
        return souvenirIsGet.FindAll(_isGet => _isGet).Count;
    }

    /// <summary>
    /// 设置本城市所有纪念品的获得状态
    /// </summary>
    public void SetAllSouGetState(bool _isGet)
    {
        // Only changes existing flags; the number of souvenirs stays the same.
        for (int i = 0; i < souvenirIsGet.Count; i++)
        {
            souvenirIsGet[i] = _isGet;
        }
    }
}
