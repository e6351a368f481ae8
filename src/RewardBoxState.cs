/// <summary>
/// 城市宝箱状态；Receive 排在 Unaccalimed 之前，只有未领取的宝箱满足 >= Unaccalimed
/// </summary>
public enum RewardBoxState
{
    ConditionsNotMet,//条件未达成
    AchievePurchasing,//达成代购
    Receive,//已领取
    Unaccalimed,//未领取
}
