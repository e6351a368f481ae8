/// <summary>
/// 滚动列表中一项的数据
/// </summary>
public interface IScrollViewItemDataBase
{
    int GetItemID();
}
