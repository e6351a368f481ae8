/// <summary>
/// 城市代购状态，Locked 及之后表示该城市已开启代购
/// </summary>
public enum PurchasingCityState
{
    NotOpen,//未开启
    Locked,//已开启，未派人
    Purchasing,//代购中
    Completed,//代购完成
}
