/// <summary>
/// 鬼手加成订单的方式（配置表字段类型）
/// </summary>
public enum GoodFingerAddType
{
}
