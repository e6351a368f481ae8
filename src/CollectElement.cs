/// <summary>
/// 关卡中可收集的特产物品，点击后交给结算栏 PassCollectBox
/// </summary>
public class CollectElement : IElmement
{
    [InspectorLabelChange("特产ID（关卡内相对ID）", true)]
    public int collectID;
}
