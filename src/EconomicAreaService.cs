/*
 * Wires the studio area's four buttons to their windows. The order, purchasing and recruitment
 * windows come from the HallRoomBuilder registry, and the warehouse window comes from this
 * component's own field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工作室区域：订单、代购、招聘、仓库入口
/// </summary>
public class EconomicAreaService : MonoBehaviour
{
    public Button _orderButton;
    public Button _purchasingButton;
    public Button _recruitmentButton;
    public Button _wareHourseButton;
    public WareHourseWindow _wareHourseWindow;

    public void Init()
    {
        // Needs HallRoomBuilder.instance to be set already, which happens in that component's
        // Awake.
        BindWindow(_orderButton, HallRoomBuilder.instance.GetOrderWindow(true));
        BindWindow(_purchasingButton, HallRoomBuilder.instance.GetPurchasingWindow());
        BindWindow(_recruitmentButton, HallRoomBuilder.instance.GetRecruitmentWindow());
        BindWindow(_wareHourseButton, _wareHourseWindow);
    }

    private void BindWindow(Button _button, HallWindowBase _window)
    {
        // RemoveAllListeners drops runtime listeners only, so calling Init again does not stack
        // duplicate open handlers.
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(_window.BtnCLick_OpenWindow);
    }
}
