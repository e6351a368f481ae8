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
        InitGame();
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
        rewardControl.InitRewardItem();
        btnControl.InitBtns(false);
        // A card's click turns every card off; once it has flipped, its reward goes to a slot and
        // the lit "get" button replaces the "not finished" one.
        foreach (var pocker in paiControl.pockers)
        {
            pocker.OnPockerClick += paiControl.ClickPai;
            pocker.OnPockerClicked += () =>
            {
                rewardControl.GetReward(pocker.rewardType, int.Parse(pocker.txt_Count.text));
                btnControl.ChangeBtnState(true);
            };
        }
        paiControl.InitGamePocker(new System.Collections.Generic.List<int>());
    }
}
