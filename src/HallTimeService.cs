using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 游戏大厅的时间工具类，方便转化
/// 1，时间戳转为具体时间
/// 2，时间戳相差多少天
/// </summary>
public class HallTimeService : Singleton<HallTimeService>
{
    private long startTime;//手机启动的时间

    /// <summary>
    /// 设置游戏开始的时间
    /// </summary>
    public void SetStartTime(long time)
    {
        startTime = time;
        Debug.Log($"设置游戏时间 时间戳:{time},实际时间:{ConvertLong2Datetime(time)} ");
    }

    /// <summary>
    /// 当前的时间戳 是否大于了需要比较的时间
    /// </summary>
    /// <returns><c>true</c>, if comparetimestamp was ised, <c>false</c> otherwise.</returns>
    public bool Comparetimestamp(long _curtimestamp, long _pointtimestamp)
    {
        // Equal timestamps count as reached.
        if (_curtimestamp >= _pointtimestamp)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 获得当前的时间戳 单位/秒
    /// </summary>
    /// <returns>The current timestamp.</returns>
    public long GetCurTimeStamp()
    {
        return GetNowTimeLong();
    }

    /// <summary>
    /// 获得当前的时间
    /// </summary>
    /// <returns>The current time.</returns>
    public DateTime GetCurDataTime()
    {
        return ConvertLong2Datetime(GetNowTimeLong());
    }

    /// <summary>
    /// 时间戳转为DateTime
    /// </summary>
    /// <returns>The datetime.</returns>
    /// <param name="_timestamp">Timestamp.</param>
    public DateTime ConvertLong2Datetime(long _timestamp)
    {
        // Starting the epoch at 08:00 gives the wall-clock time in UTC+8. The returned DateTime
        // has Kind Unspecified.
        DateTime datetimeStart = new DateTime(1970, 1, 1, 8, 0, 0);//Unix时间戳从1970年1月1日00:00:00开始 时区+8
        return datetimeStart.AddSeconds(_timestamp);
    }

    /// <summary>
    /// 时间转时间戳
    /// </summary>
    /// <returns>The time stamp.</returns>
    /// <param name="dt">Dt.</param>
    public long ConvertDateTime2Long(DateTime dt)
    {
        // dt is measured against the epoch at 00:00 with no offset. A value produced by
        // ConvertLong2Datetime therefore comes back 28800 larger.
        TimeSpan span = dt - new DateTime(1970, 1, 1, 0, 0, 0);
        return Convert.ToInt64(span.TotalSeconds);
    }


    /// <summary>
    /// 计算两个时间戳对应的时间相差多少天
    /// </summary>
    /// <returns>The two timestamp time.</returns>
    public TimeSpan GetTwoTimestampTime(long _curtimestamp, long _pointtimestamp)
    {
        DateTime start = ConvertLong2Datetime(_pointtimestamp);
        DateTime end = ConvertLong2Datetime(_curtimestamp);

        // This is the point time minus the current time, so the span is positive while
        // _pointtimestamp lies ahead of _curtimestamp.
        TimeSpan time = start - end;

        return time;
    }


    /// <summary>
    /// 是否间隔第二天
    /// </summary>
    /// <param name="lastDay">Last day.</param>
    /// <param name="toDay">To day.</param>
    public bool JudgeIsIntervalOneDay(long lastDay, long toDay)
    {
        // 28800 is eight hours and 86400 one day in seconds, so this rounds lastDay down to
        // midnight in UTC+8. For example, lastDay 86400 gives (86400+28800)%86400 = 28800, so the
        // midnight is 57600.
        var _lasrDayDZero = lastDay - (lastDay + 28800) % 86400;//上一次登陆的零点
        Debug.Log("lastDay的零点是 " + ConvertLong2Datetime(_lasrDayDZero));
        Debug.Log("toDay是 " + ConvertLong2Datetime(toDay));
        // Midnight of lastDay plus 48 hours. The result is true only when toDay is at or after
        // that instant, which is two calendar days later in UTC+8.
        var _lastTwoday = _lasrDayDZero + 48 * 60 * 60;
        if (toDay < _lastTwoday)
        {
            Debug.Log("间隔两天以内！");
            return false;
        }
        Debug.Log("间隔超过两天！");
        return true;
    }

    /// <summary>
    /// 根据传入的 时间 换算为 时分秒
    /// </summary>
    public string GetTimeForSencend_H(int _sen)
    {
        // The integer divisions already truncate, and hours are not wrapped at 24. For example,
        // 3725 gives "01:02:05".
        string _timeH = Mathf.CeilToInt(_sen / (60 * 60)).ToString().PadLeft(2, '0');//去掉整小时 剩下还有多少秒
        string _timeM = Mathf.CeilToInt((_sen % 3600) / 60).ToString().PadLeft(2, '0');//去掉整分钟 剩下还有多少秒
        string _timeS = Mathf.CeilToInt((_sen % 3600) % 60).ToString().PadLeft(2, '0');//剩下还有多少秒
        string _dTime = _timeH + ":" + _timeM + ":" + _timeS;
        return _dTime;
    }

    /// <summary>
    /// 根据传入的 时间 换算为 分秒 00:00
    /// </summary>
    public string GetTimeForSencend_M(int _sen)
    {
        // Minutes are not wrapped at 60. For example, 125 gives "02:05".
        string _timeM = Mathf.CeilToInt(_sen / 60).ToString().PadLeft(2, '0');//去掉整分钟 剩下还有多少秒
        string _timeS = Mathf.CeilToInt(_sen % 60).ToString().PadLeft(2, '0');//剩下还有多少秒
        string _dTime = _timeM + ":" + _timeS;
        return _dTime;
    }

    /// <summary>
    /// 根据传入的 时间 换算为 秒
    /// </summary>
    public string GetTimeForSencend_S(int _sen)
    {
        string _dTime = _sen + "秒";
        return _dTime;
    }

    /// <summary>
    /// 用于计算游戏开启的时间善
    /// </summary>
    private long GetStartTime()
    {
        // Zero means unset, so the first call seeds startTime from the current UTC seconds.
        if (startTime == 0)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
            String time = Convert.ToInt64(ts.TotalSeconds).ToString();
            SetStartTime(HCUtils.StringTolong(time));
        }
        return startTime;
    }


    /// <summary>
    /// 用于计算游戏当前的时间
    /// </summary>
    private long GetNowTimeLong()
    {

        DateTime t1 = new DateTime(1970, 1, 1, 0, 0, 0);
        // The round trip through DateTime yields startTime again. Convert.ToUInt32 throws
        // OverflowException for values outside the uint range.
        uint t2 = Convert.ToUInt32((t1.AddSeconds(GetStartTime()) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);

        // The current time is the start time plus whole seconds of Time.fixedUnscaledTime. Device
        // clock changes after the start are not seen, and the value advances in fixed-step
        // increments.
        return t2 + (long)Time.fixedUnscaledTime;
    }

}
