/// <summary>
/// 特殊纪念品ID（免广告查看提示）
/// </summary>
public enum SouvenirType
{
    forestTJ = 0,
    alibaba = 1,
}
