/*
 * While this component is enabled, the touch controllers on the main camera accept clicks only and
 * have click-locking set, and disabling clears both flags. Awake finds the controllers before the
 * first OnEnable, and a missing TouchElementContentController turns every later call into a no-op.
 */
using UnityEngine;

public class JudgeIsTCOpen : MonoBehaviour
{
    private TouchElementContentController controller;
    private TouchInputController touchInputController;
    private bool isFuctionSwitch = true;

    private void Awake()
    {
        isFuctionSwitch = true;
        controller = Camera.main.GetComponent<TouchElementContentController>();
        if (controller == null)
        {
            isFuctionSwitch = false;
            return;
        }
        touchInputController = controller.GetComponent<TouchInputController>();
        controller.IsLockClick = true;
    }

    public void OnEnable()
    {
        if (!isFuctionSwitch)
            return;
        touchInputController.isOnlyClick = true;
        controller.IsLockClick = true;
    }

    public void OnDisable()
    {
        if (!isFuctionSwitch)
            return;
        touchInputController.isOnlyClick = false;
        controller.IsLockClick = false;
    }
}
