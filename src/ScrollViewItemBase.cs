using UnityEngine;

/// <summary>
/// 滚动列表中的一项，用数据刷新显示
/// </summary>
public abstract class ScrollViewItemBase : MonoBehaviour
{
    /// <summary>
    /// Called each time the item is given new data to display.
    /// </summary>
    public abstract void UpdateSetDataToItem(IScrollViewItemDataBase data);
}
