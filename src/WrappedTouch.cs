/*
 * Copies position and finger id from a Unity Touch, and FingerId stays -1 when it is never set.
 */
using UnityEngine;

public class WrappedTouch
{
    public Vector3 Position { get; set; }

    public int FingerId { get; set; } = -1;


    public static WrappedTouch FromTouch(Touch touch)
    {
        return new WrappedTouch
        {
            Position = touch.position,
            FingerId = touch.fingerId
        };
    }
}
