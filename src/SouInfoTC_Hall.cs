using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅纪念品详情面板
/// </summary>
public class SouInfoTC_Hall : ItemInfoTC_Hall
{
    public Image img_Sou;
    public Text txt_SouName;

    public void OpenWindow(int souID, Sprite sprite, bool isLock)
    {
        SouvenirCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[souID];
        ShowInfo(img_Sou, txt_SouName, sprite, isLock, cfg.souvenirName, cfg.souvenirDescription, "已领取");
    }
}
