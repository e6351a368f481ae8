/// <summary>
/// 代购派人面板
/// </summary>
public class PuschasingStaffService : HallWindowBase
{
}
