using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选关界面的特产格，点击打开特产详情
/// </summary>
public class LevelChoose_SpecialCollectItem : MonoBehaviour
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

    public void InitBtn(CollectInfoTC_Hall infoWindow)
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() => infoWindow.OpenWindow(id, img_Icon.sprite, isLock));
    }
}
