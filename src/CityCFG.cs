using System;

/// <summary>
/// GetIncentiveGameMultiple uses the city ID as this list's index, so list order must follow the
/// IDs.
/// </summary>
[Serializable]
public class CityCFG
{
    //城市ID
    public  int _cityID;
    //城市名字
    public  string _cityName;
    //解锁城市需要的积分
    public  int _unlockCost;
    //获得体力数
    public  int _getPhysicalStrengthCount;
    //获得金币数
    public  int _getGoldCount;
    //获得抽卡数
    public  int _getRecuritmentCount;
    //增加订单数
    public  int _getOrderCount;
    //激励视频奖励倍率
    public  float _incentiveGameMultiple;
}
