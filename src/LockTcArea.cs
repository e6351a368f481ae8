/*
 * Holds a lock on the main camera's TouchInputController while this component is enabled: each
 * enable adds one to its lock count and each disable removes one, so several of these can overlap.
 * Awake sets the switch first, and with no controller both do nothing.
 */
using UnityEngine;

/// <summary>
/// 手势锁 脚本
/// </summary>
public class LockTcArea : MonoBehaviour
{
    private TouchInputController touchInputController;
    private bool isFuctionSwitch = true;

    /// <summary>
    /// 获取场景中的手势控制器脚本
    /// </summary>
    public void Awake()
    {
        isFuctionSwitch = true;
        touchInputController = Camera.main.GetComponent<TouchInputController>();
        if (touchInputController == null)
        {
            isFuctionSwitch = false;
        }
    }

    /// <summary>
    /// 当手势的操作开始时，调用该脚本的 Enable 方法，可以执行锁定操作
    /// </summary>
    public void OnEnable()
    {
        if (!isFuctionSwitch)
            return;
        touchInputController.AddLockTcCount();
    }

    /// <summary>
    /// 当手势的操作结束后，调用该脚本的 Disable 方法，可以执行解锁操作
    /// </summary>
    public void OnDisable()
    {
        if (!isFuctionSwitch)
            return;
        touchInputController.RmlLockTcCount();
    }
}
