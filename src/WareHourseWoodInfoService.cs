using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库物品详情：显示选中物品的说明
/// </summary>
public class WareHourseWoodInfoService : MonoBehaviour
{
    public Text _info;

    public void SetInfo(WareWoodModule _module, WareHourseWindow _window, string _content)
    {
        if (_window._tempModule != null)
        {
            _window._tempModule.SetSelect(false);
        }
        _window._tempModule = _module;
        _module.SetSelect(true);
        _info.text = _content;
    }

    public void ClearContent()
    {
        _info.text = "";
    }
}
