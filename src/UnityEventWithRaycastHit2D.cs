using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>订阅一个以 RaycastHit2D 为参数的委托</summary>
[Serializable]
public class UnityEventWithRaycastHit2D : UnityEvent<RaycastHit2D> { }
