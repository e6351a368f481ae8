/// <summary>
/// 图鉴中的特产格，点击提示特产名称
/// </summary>
public class HandBook_CollectItem : LockIconItem
{
    public void InitBtn()
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() =>
        {
            // The config is looked up on every click with id as its key.
            SpecialtyCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[id];
            // The tip text is the specialty name and its description joined by a full-width colon.
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(cfg.specialtyName + "：" + cfg.specialtyDescription, false);
        });
    }
}
