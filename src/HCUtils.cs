using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 通用工具方法
/// </summary>
public static class HCUtils
{
    //每个城市的纪念品个数与特产个数；绝对ID = 相对ID + 每城个数 * 城市ID
    public const int SouvenirCountPerCity = 15;
    public const int SpecialtyCountPerCity = 8;

    public static bool IsAndroid => Application.platform == RuntimePlatform.Android;
    public static bool IsiOS => Application.platform == RuntimePlatform.IPhonePlayer;

    public static void Show(GameObject _obj)
    {
        if (_obj != null)
        {
            _obj.SetActive(true);
        }
    }

    public static void Hide(GameObject _obj)
    {
        if (_obj != null)
        {
            _obj.SetActive(false);
        }
    }

    /// <summary>
    /// 计时：开始时执行 _start，time 秒后执行 _complete
    /// </summary>
    public static Tween TimeTween(float time, Action _start, Action _complete)
    {
        _start?.Invoke();
        float _value = 0;
        return DOTween.To(() => _value, x => _value = x, 1f, time).SetEase(Ease.Linear).OnComplete(() => _complete?.Invoke());
    }

    public static void DLog(object _msg)
    {
        Debug.Log(_msg);
    }

    public static void ELog(string _msg)
    {
        Debug.LogError(_msg);
    }

    /// <summary>
    /// 字符串转 int，无法转换时返回 0
    /// </summary>
    public static int StringToInt(string _str)
    {
        int _value;
        return int.TryParse(_str, out _value) ? _value : 0;
    }

    /// <summary>
    /// 字符串转 long，无法转换时返回 0
    /// </summary>
    public static long StringTolong(string _str)
    {
        long _value;
        return long.TryParse(_str, out _value) ? _value : 0;
    }

    #region 字典读取（MiniJSON 解析结果）
    public static IDictionary DicToDic(IDictionary _dic, string _key)
    {
        return _dic != null && _dic.Contains(_key) ? _dic[_key] as IDictionary : null;
    }

    public static bool DicToBool(IDictionary _dic, string _key, bool _default)
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToBoolean(_dic[_key]) : _default;
    }

    public static string DicToString(IDictionary _dic, string _key, string _default)
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? _dic[_key].ToString() : _default;
    }

    public static int DicToInt(IDictionary _dic, string _key, int _default)
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToInt32(_dic[_key]) : _default;
    }

    public static long DicToLong(IDictionary _dic, string _key, long _default)
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToInt64(_dic[_key]) : _default;
    }
    #endregion

    #region ID 换算
    /// <summary>
    /// 绝对ID所属的城市ID
    /// </summary>
    public static int BaseRelativeIDGetCityID(int _absoluteID, bool _isSouvenir)
    {
        return _absoluteID / (_isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }

    /// <summary>
    /// 绝对ID换算为城市内的相对ID
    /// </summary>
    public static int ConvertToRelativeID(int _absoluteID, int _cityID, bool _isSouvenir)
    {
        return _absoluteID - _cityID * (_isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }
    #endregion

    public static void SetLocalPositionZ(this Transform _tran, float _z)
    {
        Vector3 _pos = _tran.localPosition;
        _tran.localPosition = new Vector3(_pos.x, _pos.y, _z);
    }
}
