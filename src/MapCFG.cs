/*
 * Serializable row for one map: ID, name, province name, unlock threshold and max count.
 */
using System;
using UnityEngine;

[Serializable]
public class MapCFG
{
    //地图ID
    public int _mapID;
    //地图名字
    public string _mapName;
    //地图省份
    public string _mapProvinceName;
    //解锁地图需要
    public int _unlockThreshold;
    //解锁最大关卡数
    public int _maxCount;
}
