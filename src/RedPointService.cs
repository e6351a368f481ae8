/*
 * Red-dot indicators. Each RedPointServiceBase subclass overrides CheckPoint to test save data or
 * a window, and FlashPointState shows or hides the service's Image based on that result.
 * RedPointControl, a singleton, refreshes every registered service in list order when
 * FlashAllRedPoint is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderRedPointService : RedPointServiceBase
{

    private OrderDataAsset _orderData;
    public override void RedPointInit()
    {
        base.RedPointInit();       
    }

    protected override bool CheckPoint()
    {
        // The order asset is re-read on each check. The first completed order returns true, and an
        // empty list gives false.
        _orderData = DataManager.Instance.localSaveStruct.OrderDataAsset;

        for (int i = 0; i < _orderData.OrdersIDs.Count; i++)
        {

            OrderWindowItemData _data = new OrderWindowItemData(_orderData.OrdersIDs[i], 0, 0);
            if (_data.IsCompleted)
            {
                
                return true;
            }

        }
        return false;
    }

}

public class PurchasingRedPointService : RedPointServiceBase
{
    private PurchasingDataAsset _purchasingData;
    public override void RedPointInit()
    {
        base.RedPointInit();
    }
    protected override bool CheckPoint()
    {
        // Any city in the Completed state lights the dot; an empty list gives false.
        _purchasingData = DataManager.Instance.localSaveStruct.PurchasingDataAsset;
        int _count = _purchasingData.CityPurchasingDatas.Count;
        for (int i = 0; i < _count; i++)
        {
            if (_purchasingData.CityPurchasingDatas[i].CityState == PurchasingCityState.Completed)
            {
                return true;
            }
        }
        return false;
    }

}

public class RecuitmentRedPointService : RedPointServiceBase
{
    protected override bool CheckPoint()
    {
        RecuitmentDataAsset_New _data = DataManager.Instance.localSaveStruct.RecuitmentDataAssetNew;
        RecruitmentWindow_new _waindow = HallRoomBuilder.instance.GetRecruitmentWindow();
        // All three conditions must hold: the window exists, the waiting count has reached the
        // window's maximum, and IsOpenPurchsing is true.
        if (_waindow && _data.ToBeInterviewedPersonCount >= _waindow.GetFaceTestMaxCount&&_waindow.IsOpenPurchsing())
        {
            return true;
        }
        return false;
    }
}

public class RedPointControl : MonoSingleton<RedPointControl>
{
    /// <summary>
    /// Only services assigned to this list are refreshed.
    /// </summary>
    public List<RedPointServiceBase> _redPoints; 
    public void FlashAllRedPoint()
    {
        for (int i = 0; i < _redPoints.Count; i++)
        {
            _redPoints[i].FlashPointState();
        }
    }
}
public class RedPointServiceBase : MonoBehaviour
{
    public int _redPointID { get; set; }


    public Image _redPoint;

    public virtual void RedPointInit()
    {
    }

    public void ShowPoint()
    {
        _redPoint.gameObject.SetActive(true);
    }
    public void HidePoint()
    {
        _redPoint.gameObject.SetActive(false);
    }

    public void FlashPointState()
    {
        if (CheckPoint())
        {
            ShowPoint();
        }
        else
        {
            HidePoint();
        }
    }
    /// <summary>
    /// The base result is false, so a service that does not override it stays hidden after a
    /// refresh.
    /// </summary>
    protected virtual bool CheckPoint()
    {
        return false;
    }


   
}
