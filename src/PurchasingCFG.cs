/*
 * Serializable row per purchasing map: ID, name, total time and a list of int growth values.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PurchasingCFG
{
    //代购地图ID
    public int _purMapID;
    //代购地图名字
    public string _purMapName;
    //代购总时间
    public int _purchasingTime;
    //代购增幅
    public List<int> _prchasingAbilityGrowth = new List<int>();
}
