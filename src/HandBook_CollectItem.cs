using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴中的特产格，点击提示特产名称
/// </summary>
public class HandBook_CollectItem : MonoBehaviour
{
    public Image img_Icon;
    public GameObject obj_Lock;
    public Button btn_Click;

    private int id;
    private bool isLock;

    public void Init(Sprite sprite, bool _isLock, int _id)
    {
        id = _id;
        isLock = _isLock;
        img_Icon.sprite = sprite;
        img_Icon.color = isLock ? new Color(0.2f, 0.2f, 0.2f, 0.2f) : Color.white;
        if (isLock)
            HCUtils.Show(obj_Lock);
        else
            HCUtils.Hide(obj_Lock);
    }

    public void InitBtn()
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() =>
        {
            SpecialtyCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[id];
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(cfg.specialtyName + "：" + cfg.specialtyDescription, false);
        });
    }
}
