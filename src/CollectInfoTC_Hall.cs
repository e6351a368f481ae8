using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅特产详情面板
/// </summary>
public class CollectInfoTC_Hall : ItemInfoTC_Hall
{
    public Image img_Icon;
    public Text txt_Name;

    public void OpenWindow(int specialID, Sprite sprite, bool isLock)
    {
        // specialID indexes the config list directly and must be in range.
        SpecialtyCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[specialID];
        ShowInfo(img_Icon, txt_Name, sprite, isLock, cfg.specialtyName, cfg.specialtyDescription, "已获得");
    }
}
