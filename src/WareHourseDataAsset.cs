/*
 * Keeps the player's warehouse stock as two parallel lists, item IDs and their counts at matching
 * indexes, plus a level and a capacity. Each add and deduct method ends in FlashWareHourse, which
 * removes entries whose count fell to zero or below from both lists together. Remaining space is
 * capacity minus the sum of all counts. ReceiptInspection splits incoming goods by that space, and
 * the outputting ForciblyStuffIn splits them by a configured cap, into what is stored and what is
 * handed back. Reading CurObtainWoodsID sorts both lists by ID first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 存储玩家的仓库数据
/// </summary>
[Serializable]
public class WareHourseDataAsset : BaseLocalData
{
    [InspectorLabelChange("仓库等级", true)]
    [SerializeField]
    private int warehourseLevel;    //仓库等级

    [InspectorLabelChange("仓库容量", true)]
    [SerializeField]
    private int warehourseCount;
    //仓库容量(木材)

    [InspectorLabelChange("当前获得的物品ID", true)]
    [SerializeField]
    private List<int> curObtainWoodsID;    //当前获得的木材的ID

    [InspectorLabelChange("当前获取的货物的数量", true)]
    [SerializeField]
    private List<int> curObtainWoodsCount;    //当前获取的piece数量

    private Dictionary<int, int> _tempDic;

    /*排除掉的ID列表*/
    private List<int> _noRequiredIds;

    /// <summary>
    /// 固定仓库容量
    /// </summary>
    public void FlashWareHourseCount()
    {
        // Only a capacity of -1 is filled in from the current level's config entry; the
        // constructor's 30, or any other value, is left as it is.
        if (warehourseCount == -1)
        {
            warehourseCount = MonoSingleton<CFGMananger>.Instance.GetGameCFG<WareHourseCFGDataAsset>()._wareHourseCfgs[warehourseLevel]._warehouseCapacity;
        }
    }

    private int GetAllCount()
    {
        int total = 0;
        for (int i = 0; i < curObtainWoodsCount.Count; i++)
        {
            total += curObtainWoodsCount[i];
        }
        return total;
    }

    /// <summary>
    /// 仓库数据备份
    /// </summary>
    /// <param name="_data"></param>
    public WareHourseDataAsset(WareHourseDataAsset _data)
    {
        // The lists are copied into new lists, so later edits to the backup or the source do not
        // reach the other; the two cache fields start null and are created on demand.
        warehourseLevel = _data.warehourseLevel;
        warehourseCount = _data.warehourseCount;
        curObtainWoodsID = new List<int>();
        curObtainWoodsID.AddRange(_data.curObtainWoodsID);
        curObtainWoodsCount = new List<int>();
        curObtainWoodsCount.AddRange(_data.curObtainWoodsCount);
    }
    /// <summary>
    /// 查询仓库剩余容量
    /// </summary>
    public int WarehourseRemainingCount { get { return warehourseCount - GetAllCount(); } }

    /// <summary>
    /// 返回正在使用多少的库存
    /// </summary>
    /// <returns></returns>
    public int WarehourseUseCount()
    {
        return GetAllCount();
    }
    #region 频繁使用的数据
    public int WarehourseLevel
    {
        get
        {
            return warehourseLevel;
        }

        set
        {
            warehourseLevel = value;
        }
    }

    public int WarehourseCount
    {
        get
        {
            return warehourseCount;
        }

        set
        {
            warehourseCount = value;
        }
    }

    public List<int> CurObtainWoodsCount
    {
        get
        {
            return curObtainWoodsCount;
        }

        set
        {
            curObtainWoodsCount = value;
        }
    }

    /// <summary>
    /// 使用到了刷新机制,会从获取仓库内的货物，并对其进行排序
    /// </summary>
    public List<int> CurObtainWoodsID
    {
        get
        {
            // Each read sorts the stored lists in place, so indexes obtained before a read may no
            // longer match afterwards.
            SortWardHourse();
            return curObtainWoodsID;
        }

        set
        {
            curObtainWoodsID = value;
        }
    }
    #endregion
    public WareHourseDataAsset()
    {
        warehourseLevel = 0;
        warehourseCount = 30;
        curObtainWoodsID = new List<int>();
        curObtainWoodsCount = new List<int>();
    }

    /// <summary>
    /// 按ID对仓库内的货物进行排序
    /// </summary>
    private void SortWardHourse()
    {
        // IDs must be unique, as ADDItemsSingle keeps them, because Dictionary.Add throws on a
        // repeated key. Example: IDs [5,2] with counts [3,7] become IDs [2,5] with counts [7,3].
        _tempDic = _tempDic ?? new Dictionary<int, int>();
        _tempDic.Clear();
        for (int i = 0; i < curObtainWoodsID.Count; i++)
        {
            _tempDic.Add(curObtainWoodsID[i], curObtainWoodsCount[i]);
        }
        curObtainWoodsID.Sort();
        curObtainWoodsCount.Clear();
        for (int i = 0; i < curObtainWoodsID.Count; i++)
        {
            int count;
            if (_tempDic.TryGetValue(curObtainWoodsID[i], out count))
            {
                curObtainWoodsCount.Add(count);
            }
        }
    }
    /// <summary>
    /// 如果有剩余数量为0或者小于0的货物，清楚
    /// </summary>
    private void FlashWareHourse()
    {
        List<int> t_index = new List<int>();
        // Walks backwards so RemoveAt leaves lower indexes untouched, and records the removed
        // indexes in descending order; removing IDs in that same order keeps both lists aligned.
        // Counts [4,0,2,-1] give t_index [3,1].
        for (int i = curObtainWoodsCount.Count - 1; i >= 0; i--)
        {
            if (curObtainWoodsCount[i] <= 0)
            {
                t_index.Add(i);
                curObtainWoodsCount.RemoveAt(i);
            }
        }
        for (int i = 0; i < t_index.Count; i++)
        {
            curObtainWoodsID.RemoveAt(t_index[i]);
        }
        t_index = null;
    }
    /// <summary>
    /// 判断仓库内是否有这个ID的货物
    /// </summary>
    /// <param name="_itemID"></param>
    /// <returns></returns>
    public bool DetermineIsHaveItem(int _itemID)
    {
        return curObtainWoodsID.Contains(_itemID);
    }
    public int GetItemCount(int _itemID)
    {
        // Absent IDs return 0; a held entry never has 0, because every change purges such entries.
        if (curObtainWoodsID.Contains(_itemID))
        {
            return curObtainWoodsCount[curObtainWoodsID.IndexOf(_itemID)];
        }
        else { return 0; }
    }

    /// <summary>
    /// 需要确定物品库存是否够,一便确定是否完全完成订单；
    /// </summary>
    public bool IsSufficientInventory(List<int> _itemids, List<int> _itemcount)
    {
        // IDs and counts are matched by position. Any ID not in stock returns false at once, and a
        // length mismatch returns false after the lookups. A repeated ID is checked against the
        // full stock each time, so its demands are not summed.
        List<int> t_index = new List<int>();
        for (int i = 0; i < _itemids.Count; i++)
        {
            if (!curObtainWoodsID.Contains(_itemids[i]))
            {
                return false;
            }
            else
            {
                t_index.Add(curObtainWoodsID.IndexOf(_itemids[i]));
            }
        }
        if (t_index.Count != _itemcount.Count) { Debug.Log("不相等"); return false; }
        for (int i = 0; i < t_index.Count; i++)
        {
            if (curObtainWoodsCount[t_index[i]] < _itemcount[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 如果库存足够返回-2,库存不够返回出差数量
    /// </summary>
    /// <returns></returns>
    public bool IsareEnoughItems(int _itemid, int _itemcount, out int numberOfDifferences)
    {
        // Example: with 3 in stock and 5 wanted, the result is false with a difference of 2; an ID
        // not in stock gives the whole 5.
        if (curObtainWoodsID.Contains(_itemid))
        {
            int _tempIndex = curObtainWoodsID.IndexOf(_itemid);
            if (curObtainWoodsCount[_tempIndex] >= _itemcount)
            {
                numberOfDifferences = -2;
                return true;
            }
            else { numberOfDifferences = _itemcount - curObtainWoodsCount[_tempIndex]; return false; }
        }
        numberOfDifferences = _itemcount;
        return false;

    }



    /// <summary>
    /// 验收货物,会返回未存入的货物id和货物数量
    /// </summary>
    /// <param name="_ids"></param>
    /// <param name="_counts"></param>
    /// <param name="_newIds"></param>
    /// <param name="_newCounts"></param>
    public void ReceiptInspection(List<int> _ids, List<int> _counts, out List<int> _newIds, out List<int> _newCounts)
    {
        _newIds = new List<int>();
        _newCounts = new List<int>();
        for (int i = 0; i < _ids.Count; i++)
        {
            // WarehourseRemainingCount is recomputed on each pass, so entries stored earlier in
            // the loop shrink the room left for later ones.
            if (WarehourseRemainingCount <= 0)
            {
                //当货物数量不为0时才执行添加
                if (_counts[i] > 0)
                {
                    _newIds.Add(_ids[i]);
                    _newCounts.Add(_counts[i]);
                }
            }
            else
            {
                // An entry that fits whole is stored; zero or negative counts are skipped here and
                // are not returned either.
                if (WarehourseRemainingCount - _counts[i] >= 0)
                {
                    if (_counts[i] > 0)
                    {
                        ADDItemsSingle(_ids[i], _counts[i]);
                    }
                }
                else
                {
                    // Partial fit: with room for 5 and 8 incoming, 5 are stored and 3 are
                    // returned; later entries then see no room and are returned whole.
                    int temStore = WarehourseRemainingCount;
                    ADDItemsSingle(_ids[i], WarehourseRemainingCount);
                    _newIds.Add(_ids[i]);
                    _newCounts.Add(_counts[i] - temStore);
                }
            }
        }
    }



    /// <summary>
    /// 强行验收
    /// </summary>
    /// <param name="_ids"></param>
    /// <param name="_counts"></param>
    /// <param name="_newIds"></param>
    /// <param name="_newCounts"></param>
    public void ForciblyStuffIn(List<int> _ids, List<int> _counts, out List<int> _newIds, out List<int> _newCounts)
    {
        _newIds = new List<int>();
        _newCounts = new List<int>();
        int tempStore = 0;
        // The level is read from the warehouse in DataManager's save struct, which need not be
        // this instance, such as a backup made with the copy constructor.
        int level = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.WarehourseLevel;
        // This cap on stuffed units is separate from capacity; this overload never checks
        // WarehourseRemainingCount.
        int number = MonoSingleton<CFGMananger>.Instance.GetGameCFG<WareHourseCFGDataAsset>()._wareHourseCfgs[level]._numberOfStuffed;
        for (int i = 0; i < _ids.Count; i++)
        {
            // Once tempStore reaches number, this branch still runs, adding 0 and returning the
            // whole count. Example with number 10 and counts [6,7,3]: 6 are stored, then 4 are
            // stored and 3 returned, then 0 are stored and 3 returned.
            if (tempStore <= number)
            {
                if (_counts[i] <= (number - tempStore))
                {
                    ADDItemsSingle(_ids[i], _counts[i]);
                    tempStore += _counts[i];
                }
                else
                {
                    // Adding 0 for an ID not yet in stock creates a zero entry, which
                    // FlashWareHourse removes straight away.
                    ADDItemsSingle(_ids[i], number - tempStore);
                    _newIds.Add(_ids[i]);
                    _newCounts.Add(_counts[i] - (number - tempStore));
                    tempStore = number;
                }
            }
            else
            {
                _newIds.Add(_ids[i]);
                _newCounts.Add(_counts[i]);
            }
        }
    }



    /// <summary>
    /// 强行验收
    /// </summary>
    /// <param name="_ids"></param>
    /// <param name="_counts"></param>
    public void ForciblyStuffIn(List<int> _ids, List<int> _counts)
    {
        // Stores everything regardless of capacity, so the remaining count can go negative.
        for (int i = 0; i < _ids.Count; i++)
        {
            ADDItemsSingle(_ids[i], _counts[i]);
        }
    }


    /// <summary>
    /// 扣掉仓库内一定数量的产品
    /// </summary>
    /// <param name="_itemids"></param>
    /// <param name="_itemcount"></param>
    public void DeductItems(List<int> _itemids, List<int> _itemcount)
    {
        List<int> _indexs = new List<int>();
        List<int> _counts = new List<int>();
        // IDs not in stock are skipped without a message; indexes are all collected before any
        // subtraction, and the purge removes counts that drop to zero or below.
        for (int i = 0; i < _itemids.Count; i++)
        {
            if (curObtainWoodsID.Contains(_itemids[i]))
            {
                _indexs.Add(curObtainWoodsID.IndexOf(_itemids[i]));
                _counts.Add(_itemcount[i]);
            }
        }
        for (int i = 0; i < _indexs.Count; i++)
        {
            curObtainWoodsCount[_indexs[i]] -= _counts[i];
        }
        FlashWareHourse();
    }



    /// <summary>
    /// 单项物品添加
    /// </summary>
    /// <param name="_itemids"></param>
    /// <param name="_itemcount"></param>
    public void ADDItemsSingle(int _itemids, int _itemcount)
    {
        // Keeps IDs unique by merging into the existing entry; a new ID is appended unsorted until
        // CurObtainWoodsID is read.
        if (curObtainWoodsID.Contains(_itemids))
        {
            int index = curObtainWoodsID.IndexOf(_itemids);
            curObtainWoodsCount[index] += _itemcount;
        }
        else
        {
            curObtainWoodsID.Add(_itemids);
            curObtainWoodsCount.Add(_itemcount);
        }
        // The purge also removes the entry when the resulting count is 0 or less, so adding a
        // negative amount can delete an item.
        FlashWareHourse();
    }

    /// <summary>
    /// 单项物品扣除
    /// </summary>
    /// <param name="_itemid"></param>
    /// <param name="_itemcount"></param>
    public void DeductItemsSingle(int _itemid, int _itemcount)
    {
        if (curObtainWoodsID.Contains(_itemid))
        {
            int index = curObtainWoodsID.IndexOf(_itemid);
            curObtainWoodsCount[index] -= _itemcount;
        }
        else { Debug.LogError("你想移除的物品ID不存在"); }
        // Deducting more than is held removes the entry instead of leaving a negative count.
        FlashWareHourse();
    }
    /// <summary>
    /// 单项物品扣除（全部）
    /// </summary>
    /// <param name="_itemid"></param>
    /// <param name="_itemCount"></param>
    public void DeductItemsSingleAllCount(int _itemid, out int _itemCount)
    {
        int index = -1;
        if (curObtainWoodsID.Contains(_itemid))
        {
            index = curObtainWoodsID.IndexOf(_itemid);

            // Reports the whole count through the out value, then zeroes it so that the purge
            // removes the entry.
            _itemCount = curObtainWoodsCount[index];
            curObtainWoodsCount[index] = 0;

        }
        else
        {
            Debug.LogError("你想移除的物品ID不存在");
            _itemCount = 0;
        }
        FlashWareHourse();
    }

    /// <summary>
    /// 获取本库存中没有在订单中出现的ID
    /// </summary>
    /// <returns></returns>
    public List<int> GetOrderNotRequiredIDs()
    {
        // Returns the same cached list on every call, and the next call replaces its contents, so
        // a caller that keeps the result must copy it.
        _noRequiredIds = _noRequiredIds ?? new List<int>();
        _noRequiredIds.Clear();
        var _orderCFG = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>();
        var _orderDataAsset = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        var _specialCFG = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();

        // Walks the raw field, so unlike the CurObtainWoodsID getter it does not sort the lists.
        for (int i = 0; i < curObtainWoodsID.Count; i++)
        {
            if (!_orderDataAsset.GetOrderIsNeedThisItems(curObtainWoodsID[i]))
            {
                _noRequiredIds.Add(curObtainWoodsID[i]);
            }

        }
        return _noRequiredIds;
    }

}
