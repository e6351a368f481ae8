/*
 * Pooled image element: InitGhost sets the sprite, tint and size on img_Content, and End returns
 * the element to its pool with zero delay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一个残影：池中取出后设置颜色、图片和大小，结束时回池
/// </summary>
public class GhostEffectModel : PoolCaCheElement
{
    public Image img_Content;

    public void InitGhost(Color color, Sprite sprite, Vector2 size)
    {
        img_Content.sprite = sprite;
        img_Content.color = color;
        img_Content.rectTransform.sizeDelta = size;
    }

    public void End()
    {
        InPool(0);
    }
}
