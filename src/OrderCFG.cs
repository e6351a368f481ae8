/*
 * Serializable order row: ID, level, a _minRemuneration to _maxRemuneration range, a type code and
 * the items that make up the order.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OrderCFG
{
   //订单ID
   public int _orderID;
   //订单等级
   public int _orderLevel;
   //报酬最小值
   public int _minRemuneration;
   //报酬最大值
   public int _maxRemuneration;
   //订单类型
   public int _orderType;
    //组合订单物品id1
   public List<OrderCFGItem> _orderItems = new List<OrderCFGItem>();


}
