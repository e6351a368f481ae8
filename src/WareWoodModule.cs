using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库中的一格物品：图标、数量，点击显示详情
/// </summary>
public class WareWoodModule : MonoBehaviour
{
    public Image _icon;
    public Text _count;
    public Button _button;
    public GameObject _selectObj;

    public int _woodID { get; private set; }

    public void Init(int _id, int _itemCount, WareHourseWindow _window)
    {
        _woodID = _id;
        _icon.sprite = _window._Sprites[_id];
        _count.text = _itemCount.ToString();
        SetSelect(false);
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(() => _window.SetWoodInfo(_woodID, this));
    }

    public void SetSelect(bool _isSelect)
    {
        _selectObj.SetActive(_isSelect);
    }
}
