/// <summary>
/// 引导节点类型（UI / 场景触摸），其后依次为大厅各段引导的 navId
/// </summary>
public enum NewGuideType
{
    UiGuide,
    TouchGuide,
    FIRST_ENTER_HALL,
    SECOND_ENTER_HALL,
    THIRD_ENTER_HALL,
    AT_CHOOSE_AREA_CUSTOM,
    ENTTER_WAREHOURSE_GUIDE,
    SHOW_BOX_AND_GET,
}
