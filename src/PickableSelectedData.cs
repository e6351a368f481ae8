/*
 * Carries the selected transform plus double-click and long-tap flags to event subscribers.
 */
using UnityEngine;

public class PickableSelectedData
{
    public Transform SelectedTransform { get; set; }

    public bool IsDoubleClick { get; set; }

    public bool IsLongTap { get; set; }
}
