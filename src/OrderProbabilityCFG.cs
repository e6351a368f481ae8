/*
 * Serializable row per order level, listing items that each pair a probability with an int
 * multiple and an int time.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OrderProbabilityCFG
{
    /// <summary>
    /// 订单等级
    /// </summary>
    public int _orderLevle;
    public List<OrderProbilityItem> _probilityItems = new List<OrderProbilityItem>();
}

[Serializable]
public class OrderProbilityItem
{
    //概率
    public float _OrderProbability;
    //倍数
    public int _OrderMultiple;
    //刷新时间
    public int _OrderTime;
}
