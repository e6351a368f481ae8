using System;
using UnityEngine;

/// <summary>
/// 人物信息：金币与体力。
/// </summary>
[Serializable]
public class PlayerDataAsset : BaseLocalData
{
    [InspectorLabelChange("金币数量", true)]
    [SerializeField] private int goldCount;
    [InspectorLabelChange("体力数量", true)]
    [SerializeField] private int physicalStrengthCount;

    public int GoldCount { get => goldCount; set => goldCount = value; }
    public int PhysicalStrengthCount { get => physicalStrengthCount; set => physicalStrengthCount = value; }
}
