/// <summary>
/// 广告位类型
/// </summary>
public enum ADType
{
    DakaQuestionMarkAdNumber,//打卡问号提示
    DakaTombstoneAdNumber,//打卡完成提示
}
