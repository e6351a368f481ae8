// Stand-in for the touch-camera package (BitBenderGames Mobile Touch Camera, as the project changed
// it): TouchInputController turns the stand-in's Input.touches into finger, tap and drag events,
// honouring the project's lock flags; MobileTouchCamera moves and zooms its camera.
using System;
using DG.Tweening;
using UnityEngine;

public class TouchInputController : MonoBehaviour
{
    public delegate void Input1PositionDelegate(Vector3 pos);
    public delegate void InputClickDelegate(Vector3 clickPosition, bool isDoubleClick, bool isLongTap);
    public delegate void DragStartDelegate(Vector3 pos, bool isLongTap);
    public delegate void DragUpdateDelegate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset);
    public delegate void DragStopDelegate(Vector3 dragStopPos, Vector3 dragFinalMomentum);

    public event InputClickDelegate OnInputClick;
    public event Input1PositionDelegate OnFingerDown;
    public event Action OnFingerUp;
    public event DragStartDelegate OnDragStart;
    public event DragUpdateDelegate OnDragUpdate;
    public event DragStopDelegate OnDragStop;

    /// <summary>Set by UI under the finger; each holds for the current touch and clears once no finger is down.</summary>
    public bool IsInputOnLockedArea { get; set; }
    public bool IsInputLockClick { get; set; }
    public bool IsInputLockDrag { get; set; }
    public bool IsInputLockPinch { get; set; }
    /// <summary>Taps only: no drag or pinch.</summary>
    public bool isOnlyClick;
    public float dragStartDistanceThresholdRelative = 0.05f;
    public float doubleclickDurationThreshold = 0.5f;
    public float longTapDuration = 1f;

    private int lockTcCount;
    private bool down, dragging;
    private Vector3 downPos;
    private float downTime, lastClickTime = float.MinValue;

    /// <summary>Panels that lock all touch input while open count themselves in and out.</summary>
    public void AddLockTcCount() { lockTcCount++; }
    public void RmlLockTcCount() { lockTcCount = Math.Max(0, lockTcCount - 1); }

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            IsInputOnLockedArea = IsInputLockClick = IsInputLockDrag = IsInputLockPinch = false;
            return;
        }
        var touch = Input.GetTouch(0);
        Vector3 pos = touch.position;
        bool locked = IsInputOnLockedArea || lockTcCount > 0;
        if (touch.phase == TouchPhase.Began)
        {
            down = !locked;
            dragging = false;
            downPos = pos;
            downTime = Time.realtimeSinceStartup;
            if (down) OnFingerDown?.Invoke(pos);
            return;
        }
        if (!down) return;
        bool longTap = Time.realtimeSinceStartup - downTime >= longTapDuration;
        bool mayDrag = !locked && !isOnlyClick && !IsInputLockDrag;
        if (!dragging && mayDrag && (pos - downPos).magnitude > dragStartDistanceThresholdRelative * Screen.width)
        {
            dragging = true;
            OnDragStart?.Invoke(downPos, longTap);
        }
        if (dragging) OnDragUpdate?.Invoke(downPos, pos, Vector3.zero);
        if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) return;
        down = false;
        if (dragging) OnDragStop?.Invoke(pos, Vector3.zero);
        else if (!locked && !IsInputLockClick && touch.phase == TouchPhase.Ended)
        {
            bool isDouble = Time.realtimeSinceStartup - lastClickTime < doubleclickDurationThreshold;
            lastClickTime = isDouble ? float.MinValue : Time.realtimeSinceStartup;
            OnInputClick?.Invoke(pos, isDouble, longTap);
        }
        OnFingerUp?.Invoke();
    }
}

[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(TouchInputController))]
public class MobileTouchCamera : MonoBehaviour
{
    public float CamZoomMin = 4f;
    public float CamZoomMax = 12f;
    private Tween zoomTween;

    public Camera Cam { get { return GetComponent<Camera>(); } }

    /// <summary>Centres the camera on the point at once (its own z kept).</summary>
    public void MoveCamTo(Vector3 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    /// <summary>Zooms over the time to a point between CamZoomMin (0) and CamZoomMax (1).</summary>
    public void ScaleCameTo(float zoom, float time)
    {
        zoomTween?.Kill();
        var cam = Cam;
        zoomTween = DOTween.To(() => cam.orthographicSize, v => cam.orthographicSize = v, Mathf.Lerp(CamZoomMin, CamZoomMax, zoom), time);
    }
}
