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

    public int LevelID => levelID;
    public List<bool> SouvenirIsGet => souvenirIsGet;
    public string LevelInfo { get => levelInfo; set => levelInfo = value; }

    public LevelData()
    {
    }

    public LevelData(int _levelID, int _souvenirCount)
    {
        levelID = _levelID;
        for (int i = 0; i < _souvenirCount; i++)
        {
            souvenirIsGet.Add(false);
        }
    }

    /// <summary>
    /// 设置本城市所有纪念品的获得状态
    /// </summary>
    public void SetAllSouGetState(bool _isGet)
    {
        for (int i = 0; i < souvenirIsGet.Count; i++)
        {
            souvenirIsGet[i] = _isGet;
        }
    }
}
