/*
 * Serializable row per warehouse level: level, capacity, upgrade cost and _numberOfStuffed.
 */
using System;
using UnityEngine;
[Serializable]
public class WareHourseCFG
{
    //仓库等级
    public int _wareHourseLevel;
    //初始仓库容量大小
    public int _warehouseCapacity;
    //仓库升级需要花费
    public int _UpgradeCost;
    //可放数量
    public int _numberOfStuffed;
 
}
