using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>订阅一个以 RaycastHit 为参数的委托</summary>
[Serializable]
public class UnityEventWithRaycastHit : UnityEvent<RaycastHit> { }
