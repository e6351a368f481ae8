/*
 * Shows one item icon in a grid: Init stores the id and lock flag for subclasses, dims the icon
 * and shows the lock overlay while locked, and otherwise draws it in full white.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特产/纪念品格：图标、未获得时变暗并显示锁，点击按钮由子类接
/// </summary>
public class LockIconItem : MonoBehaviour
{
    public Image img_Icon;
    public GameObject obj_Lock;
    public Button btn_Click;

    protected int id;
    protected bool isLock;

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
}
