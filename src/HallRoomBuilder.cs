using UnityEngine;

/// <summary>
/// 大厅窗口注册表：场景中的各个窗口在此登记，按类型取用。
/// </summary>
public class HallRoomBuilder : MonoBehaviour
{
    public static HallRoomBuilder instance;

    public HallWindowBase _orderWindow;
    public HallWindowBase _purchasingWindow;
    public HallWindowBase _recruitmentWindow;

    private void Awake()
    {
        instance = this;
    }

    public HallWindowBase GetOrderWindow(bool _isInit)
    {
        return _orderWindow;
    }

    public HallWindowBase GetPurchasingWindow()
    {
        return _purchasingWindow;
    }

    public HallWindowBase GetRecruitmentWindow()
    {
        return _recruitmentWindow;
    }
}
