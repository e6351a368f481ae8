/*
 * Singleton that finds the level's shared popups among its children on first request and caches
 * each one in its own field; every getter goes through FindTC.
 */
using UnityEngine;

/// <summary>
/// 关卡内公用弹窗的持有者（挑战失败/再来一次/挑战成功/倒计时/结算/图鉴），弹窗为其子物体
/// </summary>
public class LevelCommonEffectMgr : MonoSingleton<LevelCommonEffectMgr>
{
    private ChallangeFailTC_YJTc challangeFailTC;
    private GameAgainTC_YJTc gameAgainTC;
    private ChallangeSucTC_YJTc challangeSucTC;
    private CountTimeStartTC_YJTc countTimeStartTC;
    private SettlementResultTC_YJTc settlementResultTC;
    private HandBookTC_Level handBookTC;

    private T FindTC<T>(ref T tc) where T : Component
    {
        if (tc == null)
            tc = GetComponentInChildren<T>(true);
        return tc;
    }

    public ChallangeFailTC_YJTc GetChallangeFailTC_YJTc()
    {
        return FindTC(ref challangeFailTC);
    }

    public GameAgainTC_YJTc GetGameAgainTC_YJTc()
    {
        return FindTC(ref gameAgainTC);
    }

    public ChallangeSucTC_YJTc GetChallangeSucTC_YJTc()
    {
        return FindTC(ref challangeSucTC);
    }

    public CountTimeStartTC_YJTc GetCountTimeStartTC_YJTc()
    {
        return FindTC(ref countTimeStartTC);
    }

    public SettlementResultTC_YJTc GetSettlementResultTC_YJTc()
    {
        return FindTC(ref settlementResultTC);
    }

    public HandBookTC_Level GetHandBookTC_LevelTC()
    {
        return FindTC(ref handBookTC);
    }
}
