/// <summary>
/// 城市ID（与 LevelNameDic 的键一致）
/// </summary>
public enum LevelArchiveCity
{
    神域 = 1,
}
