/// <summary>
/// 选关界面的特产格，点击打开特产详情
/// </summary>
public class LevelChoose_SpecialCollectItem : LockIconItem
{
    public void InitBtn(CollectInfoTC_Hall infoWindow)
    {
        btn_Click.onClick.RemoveAllListeners();
        // The icon and lock state are read at click time, not when the button is bound.
        btn_Click.onClick.AddListener(() => infoWindow.OpenWindow(id, img_Icon.sprite, isLock));
    }
}
