/*
 * Serializable player identity record. The account strings are set through the constructor, and
 * the save timestamp is exposed read-only as Time and changed only through SetTime. The
 * parameterless constructor leaves every field at its default, so Time starts at 0, which the
 * summary defines as never saved.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家基础信息：账号信息与最后一次存档的时间戳（0 表示从未存档）。
/// </summary>
[Serializable]
public class PlayerBasic : BaseLocalData
{
    [InspectorLabelChange("电话号码", true)]
    [SerializeField] private string tel;
    [InspectorLabelChange("设备ID", true)]
    [SerializeField] private string deviceID;
    [InspectorLabelChange("人物ID", true)]
    [SerializeField] private string playerID;
    [InspectorLabelChange("版本号", true)]
    [SerializeField] private string version;
    [InspectorLabelChange("UUID", true)]
    [SerializeField] private string uuid;
    [InspectorLabelChange("存档时间", true)]
    [SerializeField] private long time;

    public long Time => time;

    public PlayerBasic()
    {
    }

    public PlayerBasic(string _tel, string _deviceID, string _playerID, string _version, string _uuid)
    {
        tel = _tel;
        deviceID = _deviceID;
        playerID = _playerID;
        version = _version;
        uuid = _uuid;
    }

    public void SetTime(long _time)
    {
        time = _time;
    }
}
