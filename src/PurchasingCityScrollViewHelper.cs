using UnityEngine;

/// <summary>
/// 代购城市列表的滚动区域
/// </summary>
public class PurchasingCityScrollViewHelper : MonoBehaviour
{
}
