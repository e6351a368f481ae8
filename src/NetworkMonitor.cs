/*
 * Polls Application.internetReachability every frame and calls the listener only when the value
 * differs from the last one seen; the first value is read in Start.
 */
using UnityEngine;

/// <summary>
/// 每帧检查网络可达性，变化时通知 listener
/// </summary>
public class NetworkMonitor : MonoBehaviour
{
    private NetworkReachability _reachability;

    public INetworkMonitorListener listener { get; set; }

    private void Start()
    {
        _reachability = Application.internetReachability;
    }

    private void Update()
    {
        if (_reachability != Application.internetReachability)
        {
            _reachability = Application.internetReachability;
            listener?.OnReachablityChanged(_reachability);
        }
    }
}
