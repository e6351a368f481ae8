using UnityEngine.UI;

/// <summary>
/// 代购派人面板：确认后该城市开始代购，记下开始时间
/// </summary>
public class PuschasingStaffService : HallWindowBase
{
    public Button _confirmButton;

    private int _cityID;
    private PurchasingWindow _window;

    public void InitData(int _id, PurchasingWindow _purchasingWindow)
    {
        _cityID = _id;
        _window = _purchasingWindow;
        OpenWindow();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _confirmButton.onClick.AddListener(Btn_Confirm);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _confirmButton.onClick.RemoveAllListeners();
    }

    private void Btn_Confirm()
    {
        // Relies on the page build having padded CityPurchasingDatas up to this city ID.
        CityPurchasingData _city = _window._purchasingData.CityPurchasingDatas[_cityID];
        _city.CityState = PurchasingCityState.Purchasing;
        // Purchasing time runs from this stamp; the page build marks the city completed once
        // enough time has passed.
        _city.StartTime = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        BtnClick_CloseWindow();
        // Rebuilds the pages so the module leaves the Locked state and hides its staff button.
        _window.InitPages();
    }
}
