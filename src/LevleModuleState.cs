/// <summary>
/// 城市模块状态
/// </summary>
public enum LevleModuleState
{
    Lock,//未解锁
    Unlock,//已解锁
    NoOpne,//未开放
}
