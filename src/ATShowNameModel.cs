using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 找到物品时上浮渐隐的名称（对象池）
/// </summary>
public class ATShowNameModel : PoolCaCheElement
{
    public Text txt_Name;
    public float moveY = 1f;
    public float showTime = 1.2f;

    public void Play(string itemName, Vector3 pos, Color color)
    {
        txt_Name.text = itemName;
        txt_Name.color = color;
        transform.position = pos;
        transform.DOMoveY(pos.y + moveY, showTime);
        // The text stays opaque for the first half of showTime, then fades over the second half.
        // For example, 1.2 s means a 0.6 s hold and a 0.6 s fade. The model is recycled when the
        // fade ends.
        txt_Name.DOFade(0, showTime * 0.5f).SetDelay(showTime * 0.5f).OnComplete(() =>
        {
            InPool();
        });
    }
}
