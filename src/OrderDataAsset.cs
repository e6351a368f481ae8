/*
 * Serializable save data holding the current order ids. GetOrderIsNeedThisItems looks each id up
 * in the order config and reports whether any of those orders lists the given item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 订单信息：当前持有的订单ID。
/// </summary>
[Serializable]
public class OrderDataAsset : BaseLocalData
{
    [InspectorLabelChange("当前订单IDs", true)]
    [SerializeField] private List<int> ordersIDs = new List<int>();

    public List<int> OrdersIDs => ordersIDs;

    /// <summary>
    /// 当前订单中是否有需要此物品的
    /// </summary>
    public bool GetOrderIsNeedThisItems(int itemID)
    {
        var _orderCfgs = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allOrderCfgs;
        foreach (int _orderID in ordersIDs)
        {
            // Ids with no matching config are skipped rather than causing a failure.
            OrderCFG _order = _orderCfgs.Find(o => o._orderID == _orderID);
            if (_order != null && _order._orderItems.Exists(item => item._orderItemID == itemID))
            {
                return true;
            }
        }
        return false;
    }
}
