/// <summary>
/// 选关界面的纪念品格，点击打开纪念品详情
/// </summary>
public class LevelChoose_SouvenirItem : LockIconItem
{
    public void InitBtn(SouInfoTC_Hall souWindow)
    {
        btn_Click.onClick.RemoveAllListeners();
        // The lambda reads img_Icon.sprite and isLock when clicked, so later changes to either are
        // passed on.
        btn_Click.onClick.AddListener(() => souWindow.OpenWindow(id, img_Icon.sprite, isLock));
    }
}
