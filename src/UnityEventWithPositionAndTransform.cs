using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>订阅一个以 Vector3 和 Transform 为参数的委托</summary>
[Serializable]
public class UnityEventWithPositionAndTransform : UnityEvent<UnityEngine.Vector3, UnityEngine.Transform> { }
