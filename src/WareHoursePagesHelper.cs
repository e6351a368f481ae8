using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库物品列表：每种库存物品一格，格子不够时从第一格复制
/// </summary>
public class WareHoursePagesHelper : MonoBehaviour
{
    public Transform _content;
    public List<WareWoodModule> _modules;
    private WareHourseWindow _window;
    private int _showCount;

    public void InitHelper(WareHourseWindow _wareHourseWindow)
    {
        _window = _wareHourseWindow;
        List<int> _ids = _window._wareHourseData.CurObtainWoodsID;
        List<int> _counts = _window._wareHourseData.CurObtainWoodsCount;
        _showCount = 0;
        for (int i = 0; i < _ids.Count; i++)
        {
            if (_counts[i] <= 0)
                continue;
            if (_showCount >= _modules.Count)
            {
                _modules.Add(Instantiate(_modules[0], _content));
            }
            _modules[_showCount].gameObject.SetActive(true);
            _modules[_showCount].Init(_ids[i], _counts[i], _window);
            _showCount++;
        }
        for (int i = _showCount; i < _modules.Count; i++)
        {
            _modules[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 选中第几格物品并显示详情；没有这一格时不做任何事
    /// </summary>
    public void ClickFingerPageItemModule(int _index)
    {
        if (_index < _showCount)
        {
            _window.SetWoodInfo(_modules[_index]._woodID, _modules[_index]);
        }
    }
}
