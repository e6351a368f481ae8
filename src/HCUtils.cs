using System;
using UnityEngine;

/// <summary>
/// 通用工具方法
/// </summary>
public static class HCUtils
{
    /// <summary>
    /// 字符串转 long，无法转换时返回 0
    /// </summary>
    public static long StringTolong(string _str)
    {
        long _value;
        return long.TryParse(_str, out _value) ? _value : 0;
    }
}
