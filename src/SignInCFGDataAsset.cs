/*
 * Sign-in config section: two lists of day entries, each an int list, and per-turn rows of reward
 * types and counts, read through GetTurnInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class SignInDayInfo
{
    public List<int> dayInfo = new List<int>();
}

[Serializable]
public class SignInTurnData
{
    public List<int> rewardType = new List<int>();
    public List<int> rewardCount = new List<int>();
}

[Serializable]
public class SignInCFGDataAsset:BaseCFG
{
    public List<SignInDayInfo> day6List = new List<SignInDayInfo>();
    public List<SignInDayInfo> day7List = new List<SignInDayInfo>();
    public List<SignInTurnData> turnInfo = new List<SignInTurnData>();
    
    
    public SignInTurnData GetTurnInfo(int id)
    {
        // An out-of-range id falls back to the last row, so turns past the table repeat its final
        // row; with 3 rows, id 5 returns turnInfo[2]. Only an empty or null list logs and returns
        // null.
        try
        {
            return turnInfo[id];
        }
        catch 
        {
            try
            {
                return turnInfo[turnInfo.Count - 1];
            }
            catch 
            {
                Debug.LogError("CFGMISS!!!");
                return null;
            }
        }
    }
}
