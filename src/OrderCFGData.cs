/*
 * Order config section: every order in one flat list, plus per-level groups that each split orders
 * across three lists. OrderCFGItem gives an item's ID, name and count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class OrderCFGItem
{
    public int _orderItemID;
    public string _orderItemName;
    public int _orderItemCoutn;
}


[Serializable]
public class OrderCFGDataAsset:BaseCFG
{
   //所有订单配置
    public List<OrderCFG> _allOrderCfgs;
    public List<OrderCFGListItem> _allLevelOrder = new List<OrderCFGListItem>();
}
[Serializable]
public class OrderCFGListItem
{
    //单笔订单配置
    public List<OrderCFG> _levelOrder = new List<OrderCFG>();
    //组合订单配置
    public List<OrderCFG> _singleOrders = new List<OrderCFG>();
    //混合订单配置
    public List<OrderCFG> _mixOrders = new List<OrderCFG>();
}
