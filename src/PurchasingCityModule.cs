/*
 * One city entry on the purchasing page. Init shows the name and rebinds both buttons so repeated
 * calls don't stack listeners. It shows the staff button only in the Locked state and activates
 * the state object whose index equals the state's enum value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 代购界面中的一个城市：显示城市名和代购状态，已开启未派人时可派人代购
/// </summary>
public class PurchasingCityModule : MonoBehaviour
{
    public int _cityID;
    public Text _cityName;
    [Header("按 PurchasingCityState 顺序的状态物体")]
    public List<GameObject> _stateObjs;
    [Header("代购完成后的收货按钮")]
    public Button _getButton;
    [Header("已开启未派人时的派人按钮")]
    public Button _staffButton;

    public void Init(string _name, PurchasingCityState _state, PurchasingWindow _window)
    {
        _cityName.text = _name;
        _getButton.onClick.RemoveAllListeners();
        _getButton.onClick.AddListener(() => _window.SingleGetWoods(_cityID));
        _staffButton.onClick.RemoveAllListeners();
        _staffButton.onClick.AddListener(() => _window._puschasingStaffService.InitData(_cityID, _window));
        _staffButton.gameObject.SetActive(_state == PurchasingCityState.Locked);
        for (int i = 0; i < _stateObjs.Count; i++)
        {
            // Relies on _stateObjs being ordered like PurchasingCityState, e.g. Purchasing
            // activates element 2.
            _stateObjs[i].SetActive(i == (int)_state);
        }
    }
}
