/*
 * Counts how many times the player entered each city, in a list indexed directly by city ID.
 */
using System.Collections.Generic;

[System.Serializable]
public class StatisticsDataAsset : BaseLocalData
{
    [InspectorLabelChange("进入城市的信息", true)]
    [UnityEngine.SerializeField] private List<int> alReadyCityPlayCount;

    public List<int> AlReadyCityPlayCount { get => alReadyCityPlayCount; set => alReadyCityPlayCount = value; }

    /*添加玩家进入城市的次数*/
    public void AddPlayerJoinCityCount(int cityID)
    {
        // Grows the list with zeros up to cityID: for list [2,0] and cityID 4, three zeros are
        // appended, then index 4 becomes 1.
        if (cityID >= alReadyCityPlayCount.Count)
        {
            for (int i = alReadyCityPlayCount.Count; i <= cityID; i++)
            {
                alReadyCityPlayCount.Add(0);
            }
        }
        alReadyCityPlayCount[cityID]++;
    }

    public StatisticsDataAsset()
    {
        alReadyCityPlayCount = new List<int>();
    }

    /// <summary>
    /// 根据城市获取进入此城市的次数
    /// </summary>
    /// <param name="_cityid"></param>
    /// <returns></returns>
    public int GetFingerCityPlayCount(int _cityid)
    {
        // IDs past the end return -1, not 0.
        if (alReadyCityPlayCount.Count - 1 >= _cityid)
        {
            return alReadyCityPlayCount[_cityid];
        }
        else { return -1; }
    }
}
