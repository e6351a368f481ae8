using UnityEngine;

//单局游戏的流程控制类
public class RewardGameTC : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("当前游戏轮次", "")]
    public int nowTurn=0;
    [InspectorAddTileAndStyleAttribute("牌控制类", "")]
    public RewardGamePaiControl paiControl;
    [InspectorAddTileAndStyleAttribute("奖励显示控制类", "")]
    public RewardGameRewardInfoControl rewardControl;
    [InspectorAddTileAndStyleAttribute("下方按钮控制类", "")]
    public RewardGameBtns btnControl;

    [InspectorAddTileAndStyleAttribute("此次游戏的倍率-解锁关卡数相关", "")]
    public float nowLevelBet = 1;//此次游戏的倍率

    private void Start()
    {
        GetGameCFG();
    }
    //请求配置表
    void GetGameCFG()
    {
        // The multiplier comes from the config asset and overrides the inspector value when the
        // scene starts.
        nowLevelBet = MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>().GetIncentiveGameMultiple();
    }

    void InitGame()
    {
        nowTurn = 0;//重置 当前轮数
    }
}
