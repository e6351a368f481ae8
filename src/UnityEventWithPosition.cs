using System;
using UnityEngine.Events;

/// <summary>订阅一个以 Vector3 为参数的委托</summary>
[Serializable]
public class UnityEventWithPosition : UnityEvent<UnityEngine.Vector3> { }
