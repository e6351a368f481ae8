/// <summary>
/// 大厅当前所在的页面
/// </summary>
public enum HallRoomCurPage
{
    EconomicArea,
    ChooseArea
}
