using UnityEngine;

/// <summary>
/// Plain field holder for one pinch update. Nothing here enforces the ranges stated on its fields.
/// </summary>
public class PinchUpdateData
{
    public Vector3 pinchCenter;

    public float pinchDistance;

    public float pinchStartDistance;

    public float pinchAngleDelta;

    /// <summary>
    /// Angle normalized to be in the range -90 - +90 degrees
    ///
    /// 以 -90-+90 度为范围的角度归一化计算
    /// </summary>
    public float pinchAngleDeltaNormalized;

    /// <summary>
    /// How the fingers are aligned relative to the X axis
    ///
    /// 表示手指用亲对 X 轴的对齐方式
    /// </summary>
    public float pinchTiltDelta;

    /// <summary>
    /// 双指手势，指头移动总距离
    /// </summary>
    public float pinchTotalFingerMovement;
}
