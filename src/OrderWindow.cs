/*
 * Order window helpers that edit the saved order id list in place. AddOrderCountOutSide appends
 * random ids drawn from configs at or below the current order level. FlashAllOrdes_Public empties
 * the list, plays a sound and refills it to the same count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 订单界面：持有的订单ID存在存档中，可从外部增加订单或全部刷新
/// </summary>
public class OrderWindow : HallWindowBase
{
    /// <summary>
    /// 增加若干个随机订单，只取订单等级不超过当前解锁城市的订单
    /// </summary>
    public void AddOrderCountOutSide(int _count)
    {
        int _level = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.GetCurOrderLevelID();
        List<OrderCFG> _cfgs = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allOrderCfgs.FindAll(c => c._orderLevel <= _level);
        List<int> _ids = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset.OrdersIDs;
        // Draws are with replacement, so the same order id can be added more than once; if no
        // config qualifies, nothing is added.
        for (int i = 0; i < _count && _cfgs.Count > 0; i++)
        {
            _ids.Add(_cfgs[Random.Range(0, _cfgs.Count)]._orderID);
        }
    }

    /// <summary>
    /// 把当前所有订单换成新的随机订单，数量不变
    /// </summary>
    public void FlashAllOrdes_Public()
    {
        List<int> _ids = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset.OrdersIDs;
        int _count = _ids.Count;
        _ids.Clear();
        Singleton<AudioSourceManager>.Instance.PlayAudioOrderFlash();
        AddOrderCountOutSide(_count);
    }
}
