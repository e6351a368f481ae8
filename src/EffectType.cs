/// <summary>
/// 关卡提示光效的种类，按序号取 ATEffect 的特效
/// </summary>
public enum EffectType
{
    yellow,
    blue,
    red,
}
