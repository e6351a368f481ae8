using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选关界面的纪念品格，点击打开纪念品详情
/// </summary>
public class LevelChoose_SouvenirItem : MonoBehaviour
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

    public void InitBtn(SouInfoTC_Hall souWindow)
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() => souWindow.OpenWindow(id, img_Icon.sprite, isLock));
    }
}
