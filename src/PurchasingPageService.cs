/*
 * One page of city modules on the purchasing window. For each city, InitPage first advances the
 * saved state, opening the city at the souvenir threshold or completing it once its purchasing
 * time has passed, and then initialises the module with its map name and state. The other methods
 * read the saved states to report completed cities or register completed modules in the window's
 * shared _allConpleteModule list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 代购界面的一页城市
/// </summary>
public class PurchasingPageService : MonoBehaviour
{
    public List<PurchasingCityModule> _modules;
    private PurchasingWindow _window;
    private PurchasingDataAsset _data;

    public void InitPage(PurchasingWindow _purchasingWindow, PurchasingDataAsset _purchasingData)
    {
        _window = _purchasingWindow;
        _data = _purchasingData;
        for (int i = 0; i < _modules.Count; i++)
        {
            OpenCityIfReached(_modules[i]._cityID);
            _modules[i].Init(_window._MapCfgDataAsset._mapCfgs[_modules[i]._cityID]._mapName, GetState(_modules[i]._cityID), _window);
        }
    }

    /// <summary>
    /// 城市收集的纪念品达到代购门槛后开启代购（收集n个纪念品可招人代购）；代购中的城市到了代购总时间即完成
    /// </summary>
    private void OpenCityIfReached(int _cityID)
    {
        // Pads the save list with default entries so _cityID is a valid index; e.g. with 2 entries
        // and city 4, three entries are added.
        while (_data.CityPurchasingDatas.Count <= _cityID)
        {
            _data.CityPurchasingDatas.Add(new CityPurchasingData());
        }
        CityPurchasingData _city = _data.CityPurchasingDatas[_cityID];
        if (_city.CityState == PurchasingCityState.NotOpen && MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(_cityID).GetAlreadyGetSouvenirCount() >= _window._MapCfgDataAsset._mapCfgs[_cityID]._unlockThreshold)
        {
            _city.CityState = PurchasingCityState.Locked;
        }
        // A city opened by the step above is Locked, not Purchasing, so one call moves a city's
        // state by at most one step.
        if (_city.CityState == PurchasingCityState.Purchasing && Singleton<HallTimeService>.Instance.GetCurTimeStamp() - _city.StartTime >= _window._purchasingCfgData._purchasingCitys[_cityID]._purchasingTime)
        {
            _city.CityState = PurchasingCityState.Completed;
        }
    }

    private PurchasingCityState GetState(int _cityID)
    {
        // A city beyond the end of the saved list reads as NotOpen.
        return _cityID < _data.CityPurchasingDatas.Count ? _data.CityPurchasingDatas[_cityID].CityState : PurchasingCityState.NotOpen;
    }

    /// <summary>
    /// 本页代购完成的城市ID
    /// </summary>
    public List<int> GetCompletedCity()
    {
        List<int> _ids = new List<int>();
        for (int i = 0; i < _modules.Count; i++)
        {
            if (GetState(_modules[i]._cityID) == PurchasingCityState.Completed)
            {
                _ids.Add(_modules[i]._cityID);
            }
        }
        return _ids;
    }

    public List<int> GetCompletedCitySingle(int _cityID)
    {
        // Returns a list holding the id once if that city is completed on this page, and an empty
        // list otherwise.
        return GetCompletedCity().FindAll(id => id == _cityID);
    }

    /// <summary>
    /// 把本页代购完成的城市模块登记到界面的完成列表
    /// </summary>
    public void CompletedCityModuel()
    {
        for (int i = 0; i < _modules.Count; i++)
        {
            if (GetState(_modules[i]._cityID) == PurchasingCityState.Completed && !_window._allConpleteModule.Contains(_modules[i]))
            {
                _window._allConpleteModule.Add(_modules[i]);
            }
        }
    }
}
