/*
 * Singleton that stores SystemInfo.deviceUniqueIdentifier in ssids and keeps its object alive
 * across scene loads.
 */
using UnityEngine;

/// <summary>
/// 启动对象：记录设备ID，跨场景保留
/// </summary>
public class GameInit : MonoSingleton<GameInit>
{
    public string ssids;

    protected override void Awake()
    {
        base.Awake();
        ssids = SystemInfo.deviceUniqueIdentifier;
        DontDestroyOnLoad(this);
    }
}
