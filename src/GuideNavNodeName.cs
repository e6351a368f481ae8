/// <summary>
/// 新手引导节点名：Guide_1000 及以后的节点在 Awake 时自行注册，之前的由代码用 AddNavNodeInDic 注册
/// </summary>
public enum GuideNavNodeName
{
    null_node = 0,
    HALL_CHOOSE_SY,
    NEWSCENE_ENTER,
    LEVEL_BOX_GET,
    Guide_1000 = 1000,
}
