/*
 * Static helpers shared across the game: show and hide extensions that tolerate null, a DOTween
 * timer, parsers and dictionary readers that fall back to defaults, city-relative ID conversion,
 * number formatting, list helpers, and small transform and color setters. The ID helpers all rely
 * on the fixed per-city counts declared at the top, so changing either constant shifts every
 * stored absolute ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
    public static bool IsEditor => Application.isEditor;

    public static readonly Color alpha0Color = new Color(1, 1, 1, 0);
    public static readonly Color alpha1Color = new Color(1, 1, 1, 1);

    /// <summary>
    /// Unity's overloaded null check also skips destroyed objects, so calling this on torn-down UI
    /// does nothing instead of throwing.
    /// </summary>
    public static void Show(this GameObject _obj)
    {
        if (_obj != null)
        {
            _obj.SetActive(true);
        }
    }

    public static void Hide(this GameObject _obj)
    {
        if (_obj != null)
        {
            _obj.SetActive(false);
        }
    }

    public static void Show(this Component _com)
    {
        if (_com != null)
        {
            _com.gameObject.SetActive(true);
        }
    }

    public static void Hide(this Component _com)
    {
        if (_com != null)
        {
            _com.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 计时：开始时执行 _start，time 秒后执行 _complete
    /// </summary>
    public static Tween TimeTween(float time, Action _start, Action _complete)
    {
        // _start runs synchronously before the tween exists. The tween only animates a local dummy
        // value from 0 to 1 linearly, so that OnComplete fires after time seconds. Killing the
        // returned tween skips _complete.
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
        // Null, empty, non-numeric or out-of-range text all fail TryParse and yield 0, so the
        // result cannot be told apart from a real zero.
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
        // Returns null both when the key is missing and when its value is not a dictionary.
        return _dic != null && _dic.Contains(_key) ? _dic[_key] as IDictionary : null;
    }

    public static bool DicToBool(IDictionary _dic, string _key, bool _default = false)
    {
        // A missing key or a null value gives _default, but a present value that Convert cannot
        // turn into the target type throws instead of falling back.
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToBoolean(_dic[_key]) : _default;
    }

    public static string DicToString(IDictionary _dic, string _key, string _default = "")
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? _dic[_key].ToString() : _default;
    }

    public static int DicToInt(IDictionary _dic, string _key, int _default = 0)
    {
        // Convert.ToInt32 rounds a fractional value to the nearest even integer; for example, 2.5
        // becomes 2 and 3.5 becomes 4.
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToInt32(_dic[_key]) : _default;
    }

    public static long DicToLong(IDictionary _dic, string _key, long _default)
    {
        return _dic != null && _dic.Contains(_key) && _dic[_key] != null ? Convert.ToInt64(_dic[_key]) : _default;
    }

    /// <summary>
    /// 读取列表，没有此键时返回 null
    /// </summary>
    public static IList DicToList(IDictionary _dic, object _key)
    {
        return _dic != null && _dic.Contains(_key) ? _dic[_key] as IList : null;
    }
    #endregion

    #region ID 换算
    /// <summary>
    /// 城市内的相对ID换算为绝对ID（纪念品每城15个，特产每城8个）
    /// </summary>
    public static int ConvertToAbsoluteID(int _relativeID, int _cityID, bool _isSouvenir = false)
    {
        // With souvenirs (15 per city), relative 3 in city 2 gives 3 + 2 * 15 = 33; specialties
        // use 8 per city, which gives 19.
        return _relativeID + _cityID * (_isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }

    /// <summary>
    /// 绝对ID所属的城市ID
    /// </summary>
    public static int BaseRelativeIDGetCityID(int _absoluteID, bool _isSouvenir)
    {
        // Integer division: 33 as a souvenir gives city 2. The round trip holds only while the
        // relative ID stays below the per-city count.
        return _absoluteID / (_isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }

    /// <summary>
    /// 绝对ID换算为城市内的相对ID
    /// </summary>
    public static int ConvertToRelativeID(int _absoluteID, int _cityID, bool _isSouvenir)
    {
        // Inverse of ConvertToAbsoluteID: 33 in city 2 as a souvenir gives 33 - 30 = 3.
        return _absoluteID - _cityID * (_isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }
    #endregion

    #region 文本
    /// <summary>
    /// 富文本着色，_color 为不带 # 的十六进制色值
    /// </summary>
    public static string AddRichColor(string _str, string _color)
    {
        return "<color=#" + _color + ">" + _str + "</color>";
    }

    /// <summary>
    /// 数值以 K 为单位显示（保留两位小数），不足 1000 原样显示
    /// </summary>
    public static string ConventUnits_K(int _value)
    {
        return ConventUnits(_value, 1000, "K", 2);
    }

    /// <summary>
    /// 数值以 K 为单位显示（保留一位小数）
    /// </summary>
    public static string ConventUnits_K_1(int _value)
    {
        return ConventUnits(_value, 1000, "K", 1);
    }

    /// <summary>
    /// 数值以 W（万）为单位显示（保留两位小数），不足一万原样显示
    /// </summary>
    public static string ConventUnits_W(int _value)
    {
        return ConventUnits(_value, 10000, "W", 2);
    }

    private static string ConventUnits(int _value, int _unit, string _unitName, int _decimals)
    {
        // Values whose magnitude is below the unit are returned unchanged; for example, 999 stays
        // "999".
        if (Math.Abs(_value) < _unit)
        {
            return _value.ToString();
        }
        double _scale = Math.Pow(10, _decimals);
        // Truncates toward zero rather than rounding. With unit 1000 and 2 decimals, 12345 gives
        // 1234.5, then 1234, then 12.34, so "12.34K". The '#' format drops trailing zeros, so
        // -1500 gives "-1.5K" and 20000 gives "20K".
        double _show = Math.Truncate((double)_value / _unit * _scale) / _scale;
        return _show.ToString("0." + new string('#', _decimals)) + _unitName;
    }

    private static readonly string[] chineseNums = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary>
    /// 阿拉伯数字转中文数字（0-99），如 "12" → "十二"
    /// </summary>
    public static string ChineseCapital(string _num)
    {
        // Non-numeric input parses to 0 and returns "零".
        int _value = StringToInt(_num);
        if (_value < 10)
        {
            return chineseNums[_value];
        }
        // A tens digit of 1 is written as "十" alone: 12 gives "十二", 20 gives "二十" and 35 gives
        // "三十五".
        string _tens = _value / 10 == 1 ? "十" : chineseNums[_value / 10] + "十";
        return _value % 10 == 0 ? _tens : _tens + chineseNums[_value % 10];
    }
    #endregion

    #region 列表
    /// <summary>
    /// 列表中第一个等于 _num 的下标，没有时返回 -1
    /// </summary>
    public static int GetFirstNumIndexInList(List<int> _list, int _num)
    {
        return _list.IndexOf(_num);
    }

    /// <summary>
    /// 打乱列表顺序
    /// </summary>
    public static void ShuffleList<T>(List<T> _list)
    {
        // Fisher–Yates shuffle: Random.Range with int arguments excludes the upper bound, so j is
        // drawn from 0..i inclusive. Lists with zero or one item are left as they are.
        for (int i = _list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T _temp = _list[i];
            _list[i] = _list[j];
            _list[j] = _temp;
        }
    }
    #endregion

    #region 组件设置
    public static void SetSizeDeltaX(RectTransform _rect, float _x)
    {
        _rect.sizeDelta = new Vector2(_x, _rect.sizeDelta.y);
    }

    public static void SetSizeDeltaY(RectTransform _rect, float _y)
    {
        _rect.sizeDelta = new Vector2(_rect.sizeDelta.x, _y);
    }

    public static void SetAlpha(Graphic _graphic, float _alpha)
    {
        // Color is a struct, so the copy must be assigned back for the change to reach the
        // graphic.
        Color _color = _graphic.color;
        _color.a = _alpha;
        _graphic.color = _color;
    }

    public static void Alpha(this SpriteRenderer _sr, float _alpha)
    {
        Color _color = _sr.color;
        _color.a = _alpha;
        _sr.color = _color;
    }

    public static void SetLocalRotateZ(this Transform _tran, float _z)
    {
        Vector3 _angles = _tran.localEulerAngles;
        _tran.localEulerAngles = new Vector3(_angles.x, _angles.y, _z);
    }
    #endregion

    public static void SetLocalPositionZ(this Transform _tran, float _z)
    {
        Vector3 _pos = _tran.localPosition;
        _tran.localPosition = new Vector3(_pos.x, _pos.y, _z);
    }
}
