using DG.Tweening;
using UnityEngine;

/// <summary>
/// 找到物品时物品背后的光效（对象池）
/// </summary>
public class ATFoundEffect : PoolCaCheElement
{
    public SpriteRenderer sr_Effect;
    public float showTime = 1f;

    public void Play(Vector2 size, int sortingOrder)
    {
        transform.localPosition = Vector3.zero;
        sr_Effect.size = size;
        sr_Effect.sortingOrder = sortingOrder;
        // Pooled instances keep the faded colour from their last play, so full alpha is restored
        // here.
        sr_Effect.color = Color.white;
        // The effect is recycled when the fade ends.
        sr_Effect.DOFade(0, showTime).OnComplete(() =>
        {
            InPool();
        });
    }
}
