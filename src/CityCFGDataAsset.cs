/*
 * Holds the city rows and picks the _incentiveGameMultiple of the city the player is currently on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CityCFGDataAsset:BaseCFG
{
    public List<CityCFG> _cityCfgs;

    public float GetIncentiveGameMultiple()
    {
        int _cityID = -1;
        _cityID = DataManager.Instance.localSaveStruct.HallDataAsset.GetCurOrderLevelID();
        // The current city ID is used as a list index; with unlocked IDs {0, 2} it reads
        // _cityCfgs[2], while -1 or an index past the end gives 1.
        if (_cityID == -1 || _cityID>=_cityCfgs.Count)
        {
           Debug.LogError("当前关卡ID有误或不存在！");
           return 1.0f;
        }
        else
        {
            return _cityCfgs[_cityID]._incentiveGameMultiple;
        }
    }

}
