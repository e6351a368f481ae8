/*
 * Holds one LevelData per city, created in the constructor for IDs 0 to 17 with 15 souvenir flags
 * each, so a list index equals a city ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 关卡信息：每个城市一条 LevelData，下标即城市ID。
/// </summary>
[Serializable]
public class LevelDataAsset : BaseLocalData
{
    //城市个数（LevelNameDic 中 0 到 17）
    public const int CityCount = 18;

    public List<LevelData> _AllLevelDatas = new List<LevelData>();

    public LevelDataAsset()
    {
        for (int _id = 0; _id < CityCount; _id++)
        {
            _AllLevelDatas.Add(new LevelData(_id, HCUtils.SouvenirCountPerCity));
        }
    }

    public LevelData GetLevelDataForID(int _levelID)
    {
        // Indexes the list directly, so an ID outside 0..Count-1 throws
        // ArgumentOutOfRangeException.
        return _AllLevelDatas[_levelID];
    }

    /// <summary>
    /// 是否有城市的奖励宝箱可领取而未领取
    /// </summary>
    public bool GetIsHaveRewardCity()
    {
        return _AllLevelDatas.Exists(_level => _level.BoxState == RewardBoxState.Unaccalimed);
    }
}
