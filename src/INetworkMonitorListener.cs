/*
 * Contract for objects notified when Unity's NetworkReachability state changes.
 */
using UnityEngine;

/// <summary>
/// 网络状态变化的接收者
/// </summary>
public interface INetworkMonitorListener
{
    void OnReachablityChanged(NetworkReachability reachability);
}
