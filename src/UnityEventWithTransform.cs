using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>订阅一个以 Transform 为参数的委托</summary>
[Serializable]
public class UnityEventWithTransform : UnityEvent<Transform> { }
