/// <summary>
/// 预先生成一段范围内浮点数的字符串，显示时不再分配内存
/// </summary>
public static class RamFloatString
{
    private static string[] _strings;
    private static int _decimalMultiplier = 1;

    public static bool Inited { get; private set; }
    public static float MinValue { get; private set; }
    public static float MaxValue { get; private set; }

    public static void Init(float minValue, float maxValue, int decimals)
    {
        MinValue = minValue;
        MaxValue = maxValue;
        _decimalMultiplier = (int)System.Math.Pow(10, decimals);
        // Init(0, 10, 1) gives a multiplier of 10 and 101 strings, "0.0" to "10.0".
        int _count = (int)((maxValue - minValue) * _decimalMultiplier) + 1;
        _strings = new string[_count];
        for (int i = 0; i < _count; i++)
        {
            _strings[i] = (minValue + (float)i / _decimalMultiplier).ToString("F" + decimals);
        }
        Inited = true;
    }

    public static string ToStringNonAlloc(float value, string format)
    {
        // Before Init, or outside the range, this falls back to a normal ToString.
        if (!Inited || value < MinValue || value > MaxValue)
        {
            return value.ToString(format);
        }
        // The index truncates, so 2.35 after Init(0, 10, 1) gives index 23, "2.3". Inside the
        // range, format is not used.
        return _strings[(int)((value - MinValue) * _decimalMultiplier)];
    }
}
