/*
 * Uses the same pop-in as the other collect element, but does nothing until isInit is set and
 * starts the content at a fifth of its size. It adds glow layers scaled by size_guang only when
 * glow sprites are set.
 */
using UnityEngine;
using DG.Tweening;
public class AT_CollectElement_JGSL_DH : AT_CollectElement
{
    public override void Show()
    {
        if (!isInit)
            return;
        MainObj.transform.localScale = Vector3.zero;
        ElementContent.transform.localScale = Vector3.one * 0.2f;
        HCUtils.Show(MainObj);
        MainObj.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        // An empty sprite array means no glow, and the element keeps only the pop-in.
        if (sprites_guang.Length == 0)
        {
            return;
        }
        // Needs at least two sprites and a child named content with a SpriteRenderer; otherwise
        // the exception is logged and any glow object already created stays.
        try
        {
            var guang = new GameObject("guang");
            guang.transform.parent = MainObj.transform;
            guang.transform.localPosition = Vector3.zero;
            guang.transform.localScale = Vector3.one * size_guang;
            var _guang = guang.AddComponent<SpriteRenderer>();
            _guang.sprite = sprites_guang[0];
            _guang.sortingLayerName = "Game";
            _guang.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 1;
            // Loops forever, restarting each turn at 1.5 seconds per 360 degrees, and the handle
            // is kept in tween.
            tween = guang.transform.DORotate(Vector3.forward * 360, 1.5f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            var guang_bg = new GameObject("guang_bg");
            guang_bg.transform.parent = MainObj.transform;
            guang_bg.transform.localPosition = Vector3.zero;
            guang_bg.transform.localScale = Vector3.one * size_guang;
            var _guang_bg = guang_bg.AddComponent<SpriteRenderer>();
            _guang_bg.sprite = sprites_guang[1];
            _guang_bg.sortingLayerName = "Game";
            _guang_bg.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 2;
        }
        catch
        {
            Debug.Log("不需要光背景");
        }
    }
}
