using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>订阅一个以 PickableSelected 脚本中的类为参数的委托</summary>
[Serializable]
public class UnityEventWithPickableSelected : UnityEvent<PickableSelectedData> { }
