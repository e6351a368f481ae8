/*
 * Wraps one order config found by id. IsCompleted asks the warehouse whether its inventory is
 * sufficient for the config's item ids and counts, and returns false when no config matched.
 */
using System.Collections.Generic;

/// <summary>
/// 订单数据：按订单ID取配置，仓库里的货物足够时订单即完成
/// </summary>
public class OrderWindowItemData
{
    private readonly OrderCFG _cfg;

    public OrderWindowItemData(int _orderID, int _index, int _remuneration)
    {
        _cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allOrderCfgs.Find(o => o._orderID == _orderID);
    }

    public bool IsCompleted
    {
        get
        {
            if (_cfg == null)
                return false;
            List<int> _ids = _cfg._orderItems.ConvertAll(item => item._orderItemID);
            List<int> _counts = _cfg._orderItems.ConvertAll(item => item._orderItemCoutn);
            return MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.IsSufficientInventory(_ids, _counts);
        }
    }
}
